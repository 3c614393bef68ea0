/*
 * Stat gauge made of a rolling number label and a progress bar scaled by Max. SetData sets both at
 * once. SetDataWidthAnimation only rolls the label, and the bar follows through the UpdateNumber
 * callback, which is hooked up only while enabled.
 */
using UnityEngine;

public class UIRepairLeftItem : MonoBehaviour 
{
	public UILabel LabelName;
	public NRollingLabel LabelParam;
	
	public UIProgressBar ProgressParam;
	public float Max;

	void Start()
	{
		LabelParam.SetNumber(0);
		ProgressParam.value = 0;
	}
	
	void OnEnable()
	{
		LabelParam.UpdateNumber += UpdateNumber;
	}

	void OnDisable()
	{
		LabelParam.UpdateNumber -= UpdateNumber;
	}
	
	void UpdateNumber(float value)
	{
		ProgressParam.value = value / Max;
	}

	public void SetName(string name)
	{
		LabelName.text = name;
	}
	
	public void SetData(float value)
	{
		// A Max of 0 would divide by zero, so the call is refused. Example: Max 100 and value 40
		// give a bar of 0.4.
		if (Max == 0.0f)
		{
			Debug.LogError("please enter a value. [UIRepairLeftItem -> Max]");
			return;
		}
		
		LabelParam.SetNumber(value);
		ProgressParam.value = value / Max;
	}
	
	public void SetDataWidthAnimation(float value)
	{
		if (Max == 0.0f)
		{
			Debug.LogError("please enter a value. [UIRepairLeftItem -> Max]");
			return;
		}

		LabelParam.SetRollingNumber(value);
	}
}
