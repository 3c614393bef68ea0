/*
 * Builds the Android-side popup event manager through Unity's Java bridge: the constructor fetches
 * the current activity from UnityPlayer and hands it, with an AJPLiveOpsPopupUnityEventListener
 * wrapping the given listener, to the Java class.
 */
using UnityEngine;

namespace IgaworksUnityAOS {
	namespace IgaworksUnityAOS.IgawLiveOpsPopupEventManager {
		//
		// LiveOpsPopupEventManagerPlugin class
		//
		class LiveOpsPopupEventManagerPlugin {
			AndroidJavaObject popupEventMgrAndroidObject;
			
			public LiveOpsPopupEventManagerPlugin(IgawLiveOpsPopupUnityEventListener listener) {
				AndroidJavaClass jc = new AndroidJavaClass ("com.unity3d.player.UnityPlayer");
				AndroidJavaObject currentActivity = jc.GetStatic<AndroidJavaObject>("currentActivity");
				popupEventMgrAndroidObject = new AndroidJavaObject("com.igaworks.unity.plugin.IgawLiveOpsPopupEventManager", currentActivity, new AJPLiveOpsPopupUnityEventListener(listener));
			}
		}
	}
}
