/*
 * Refreshes the story button label each time it is enabled. The stored story day is zero-based, so
 * day 0 shows DAY1, and from MAX_DAY onward the label shows Ending.
 */
using UnityEngine;

public class UIStoryButton : MonoBehaviour {
	
	public UILabel LabelText;

	void OnEnable() {
		
		int storyDay = Singleton<UserInfoManager>.Instance.GetStoryDay();
		
		if(storyDay < Integers.MAX_DAY) {
			
			LabelText.text = string.Format("DAY{0}", storyDay + 1);
			
		} else {
			
			LabelText.text = "Ending";
		}
	}
}
