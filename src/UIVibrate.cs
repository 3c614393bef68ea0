/*
 * While enabled, the object jitters without end. Each round restores the saved position, then adds
 * random offsets of up to 1 unit per axis each frame for 1 to 2 seconds; OnDisable stops the
 * coroutine.
 */
using UnityEngine;
using System.Collections;

public class UIVibrate : MonoBehaviour 
{
	Vector3 BackupPos;

	void Start()
	{
		BackupPos = this.gameObject.transform.localPosition;
	}

	void OnEnable()
	{
		StartCoroutine(Vibrate());
	}

	void OnDisable()
	{
		StopAllCoroutines();
	}
	
	IEnumerator Vibrate()
	{
		// OnEnable runs before Start on the first enable, so waiting one frame lets Start save the
		// position before the loop first restores it.
		yield return null;

		while (true)
		{
			this.gameObject.transform.localPosition = BackupPos;
			
			float shakeTime = Random.Range(1.0f, 2.0f);
			float deltaTime = 0.0f;
			
			float shakeSense = 1.0f;
			
			while (deltaTime < shakeTime)
			{
				deltaTime += Time.deltaTime;
				Vector3 pos = Vector3.zero;
				pos.x = Random.Range(-shakeSense, shakeSense);
				pos.y = Random.Range(-shakeSense, shakeSense);
				pos.z = Random.Range(-shakeSense, shakeSense);
				this.gameObject.transform.localPosition += pos;
				
				yield return new WaitForEndOfFrame();
			}
		}
	}
}
