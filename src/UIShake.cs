/*
 * The Shake coroutine moves the object by a random offset of up to 4 units per axis every 0.2
 * seconds, for two seconds by the system clock. The offsets add up, and the position saved at
 * OnEnable is restored before and after.
 */
using UnityEngine;
using System.Collections;

public class UIShake : MonoBehaviour 
{
	Vector3 BackupPos;

	void OnEnable()
	{
		BackupPos = this.gameObject.transform.localPosition;
	}
	
	public IEnumerator Shake()
	{
		yield return null;
		
		this.gameObject.transform.localPosition = BackupPos;
		float shakeTime = Random.Range(2.0f, 2.0f);
		System.DateTime endTime = System.DateTime.Now.AddSeconds(shakeTime);
		float shakeSense = 4.0f;
		
		while (System.DateTime.Compare(System.DateTime.Now, endTime) < 0)
		{
			Vector3 pos = Vector3.zero;
			pos.x = Random.Range(-shakeSense, shakeSense);
			pos.y = Random.Range(-shakeSense, shakeSense);
			pos.z = Random.Range(-shakeSense, shakeSense);
			this.gameObject.transform.localPosition += pos;
			
			yield return new WaitForSeconds(0.2f);
		}

		this.gameObject.transform.localPosition = BackupPos;
	}
}
