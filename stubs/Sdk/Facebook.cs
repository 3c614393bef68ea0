// Stand-in for the Facebook SDK for Unity (Facebook.Unity): Init succeeds at once, app events are only logged.
using System;
using UnityEngine;

namespace Facebook.MiniJSON
{
	// Nothing from MiniJSON is used; the namespace only has to exist for the game's using.
	internal class NamespaceMarker { }
}

namespace Facebook.Unity
{
	public static class FB
	{
		public static bool IsInitialized { get; private set; }

		public static void Init(Action onInitComplete, Action<bool> onHideUnity)
		{
			IsInitialized = true;
			Debug.Log("facebook: init");
			if (onInitComplete != null)
				onInitComplete();
		}

		public static void ActivateApp()
		{
			Debug.Log("facebook: activate app");
		}
	}
}
