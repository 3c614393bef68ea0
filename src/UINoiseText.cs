using UnityEngine;
using System.Collections;

public class UINoiseText : MonoBehaviour 
{
	Vector3 BackupPos;

	void OnEnable()
	{
		BackupPos = this.gameObject.transform.localPosition;
	}
	
	/// <summary>
	/// Fades the label in over 0.5 s while jittering it for `time` seconds, timed by wall clock
	/// rather than game time. The offsets accumulate, and the position is reset to the OnEnable
	/// value before the loop and after it.
	/// </summary>
	public IEnumerator Play(float time = 1.5f)
	{
		yield return null;
		TweenAlpha tweenAlpha = this.GetComponent<TweenAlpha>();
		tweenAlpha.from = 0.0f;
		tweenAlpha.to = 1.0f;
		tweenAlpha.duration = 0.5f;
		tweenAlpha.ResetToBeginning();
		tweenAlpha.PlayForward();
		
		this.gameObject.transform.localPosition = BackupPos;
		System.DateTime endTime = System.DateTime.Now.AddSeconds(time);
		float shakeSense = 2.0f;
		
		// Each frame adds a fresh offset in [-2, 2] on every axis to the current position, so the
		// label can drift further than 2 units.
		while (System.DateTime.Compare(System.DateTime.Now, endTime) < 0)
		{
			Vector3 pos = Vector3.zero;
			pos.x = Random.Range(-shakeSense, shakeSense);
			pos.y = Random.Range(-shakeSense, shakeSense);
			pos.z = Random.Range(-shakeSense, shakeSense);
			this.gameObject.transform.localPosition += pos;
			
			yield return new WaitForEndOfFrame();
		}
		this.gameObject.transform.localPosition = BackupPos;
	}
}
