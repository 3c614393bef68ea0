// Stand-in for the SDKs' native side (no Java or Objective-C here): answers on a later frame and notices the app coming back.
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>A hidden object the SDK stand-ins use to answer after the game's call has returned.</summary>
internal class SdkRunner : MonoBehaviour
{
	static SdkRunner runner;
	readonly List<Action> onResume = new List<Action>();

	static SdkRunner Runner
	{
		get
		{
			if (runner == null)
			{
				GameObject go = new GameObject("SdkRunner");
				DontDestroyOnLoad(go);
				runner = go.AddComponent<SdkRunner>();
			}
			return runner;
		}
	}

	/// <summary>Runs answer on the next frame, as a native SDK answers after the call has returned.</summary>
	public static void Later(Action answer)
	{
		Runner.StartCoroutine(NextFrame(answer));
	}

	static IEnumerator NextFrame(Action answer)
	{
		yield return null;
		answer();
	}

	/// <summary>Runs action when the app next comes back to the foreground (an SDK's own screen has closed).</summary>
	public static void OnResume(Action action)
	{
		Runner.onResume.Add(action);
	}

	void OnApplicationPause(bool paused)
	{
		if (paused)
			return;
		Action[] due = onResume.ToArray();
		onResume.Clear();
		foreach (Action action in due)
			action();
	}
}
