/// <summary>
/// Become settings.
/// 기본 스트립터블에 대해 멤버 변수 가져옴.
/// </summary>

using UnityEngine;

public class BecomeSettings : MonoBehaviour {
	public static BecomeDataSettings Instance
    {
        get
        {
			#if UNITY_EDITOR
			return BecomeAOSSettings.Instance;
			#endif
			
#if UNITY_ANDROID
		return BecomeAOSSettings.Instance;

	#elif UNITY_IPHONE 
		return BecomeIOSSettings.Instance;
	#else
		return null;
	#endif
        }
    }	
}
