// Stand-in for the NAsoft HTE typing label: types its text into the UILabel on its object over game time.
using System;
using UnityEngine;

namespace NAsoft_HTE
{
	// Begin_Typing empties the label and calls ActionTypingStart; Update adds charsPerSecond letters a
	// second; when all shows (or on Skip) IsProcess turns false and ActionTypingEnd is called.
	// Without Set_String, Begin_Typing types the label's current text.
	public class HTE_forInspector : MonoBehaviour
	{
		public float charsPerSecond = 20f;
		public Action ActionTypingStart;
		public Action ActionTypingEnd;

		string mText;
		float mShown;
		bool mProcess;

		public bool IsProcess { get { return mProcess; } }

		public void Set_String(string text)
		{
			mText = text ?? "";
		}

		public void Begin_Typing()
		{
			UILabel label = GetComponent<UILabel>();
			if (mText == null)
				mText = label.text;
			label.text = "";
			mShown = 0f;
			mProcess = true;
			if (ActionTypingStart != null)
				ActionTypingStart();
		}

		public void Skip()
		{
			if (!mProcess)
				return;
			mProcess = false;
			GetComponent<UILabel>().text = mText;
			if (ActionTypingEnd != null)
				ActionTypingEnd();
		}

		void Update()
		{
			if (!mProcess)
				return;
			mShown += charsPerSecond * Time.deltaTime;
			if (mShown >= mText.Length)
				Skip();
			else
				GetComponent<UILabel>().text = mText.Substring(0, (int)mShown);
		}
	}
}
