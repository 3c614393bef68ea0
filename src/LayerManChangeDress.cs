/*
 * Shows the character set up by SetData, plays its dress-change animation, and closes itself when
 * OnAnimationEnd is called.
 */
using UnityEngine;

public class LayerManChangeDress : BCLayer
{
	public Animation Anim;
	public TalkCharacter Character;

	public void SetData(string chCode)
	{
		Character.Init(chCode, 1, false, false);
	}
	
	public override void StartLayer()
	{
		base.StartLayer();

		Anim.Play ("ManChangeDress");

		gameObject.SetActive(true);
	}
	
	public override void EndLayer()
	{
		base.EndLayer();
	
		gameObject.SetActive(false);
	}
		
	void OnAnimationEnd()
	{
		EndLayer();
	}
}
