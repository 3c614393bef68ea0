/*
 * Test component that logs its enable and disable calls and draws one top-centred button.
 */
using UnityEngine;

public class VideoAdsSample : MonoBehaviour {

	#region BASIC

	void OnEnable() 
	{
		Debug.Log ("OnEnable");
	}

	void OnDisable() 
	{
		Debug.Log ("OnDisable");
	}

	private void BecomeVideoAdsFinished()
	{
		Debug.Log ("BecomeVideoAdsFinished");
	}

	private void OnGUI() 
	{
		float buttonWidth = Screen.width/2;
		float buttonHeight = Screen.height/10;
		// Offsetting by half the button width centres it; on an 800-pixel-wide screen the button
		// is 400 wide at x 200.
		if (GUI.Button (new Rect (0 + buttonWidth/2 , 0, buttonWidth, buttonHeight), "Show VideoAds")) 
		{
		
		}
	}
	#endregion
}
