/*
 * Dialogue speaker that adds a message box and slide animations to Character. SetTalkData compares
 * the new line's speaker with the previous one. The same speaker only changes face and shows the
 * text at once. A new or first speaker gets a full Init and a slide-in, with the text shown at the
 * end. A null line slides the previous speaker out. ShowMessageBox enables the touch button and
 * subscribes OnTouchBox. The first touch disables it, unsubscribes and sends OnTouchUI to the
 * parent scene, so each line takes exactly one touch.
 */
using UnityEngine;
using System;

public class TalkCharacter : Character
{
	public GameObject ObjectMessageBox;

	public UILabel LabelText;
	public UILabel LabelName;

	public Animation Anim;

	private TalkData _data;

	private bool _noMessage;

    public UIButton BtnTouch;

	/// <summary>
	/// True only for a non-null line whose speaker equals code; code must be non-null.
	/// </summary>
	private bool EqualCh(string code)
	{
		if (_data != null && code.Equals(_data.character))
		{
			return true;
		}
		return false;
	}

	/// <summary>
	/// Shows the text immediately with no slide. It takes the face folder from chCode, not
	/// data.character, and shows the text whatever noMessage says.
	/// </summary>
	public void SetPrologueTalkData(TalkData data, string chCode, bool noMessage = false)
	{
		_data = data;
		_noMessage = noMessage;

		UpdateFace(chCode, _data.face);

		ShowMessageBox(_data.name, _data.message);
	}

	public void SetTalkData(TalkData data, bool noMessage = false, bool isRoom = false)
    {
        // Kept so a null line can slide out the speaker at the previous line's position.
        var prevData = _data;

        _data = data;
		_noMessage = noMessage;
		
		if (_data == null)
		{
			if(prevData != null)OutAnimation(prevData.position);
			return;
		}

		// Any exception is only logged, and _data already holds the new line, so the next call
		// compares against it.
		try{
			// 말하는 인물이 같지만 표정이 바뀐 경우.
			if (prevData != null &&
			    !String.IsNullOrEmpty(prevData.character) &&
			    !String.IsNullOrEmpty(_data.character) &&
			    prevData.character.Equals(_data.character))
			{
				UpdateFace(_data.character, _data.face);
				AnimationEnd();
			}
			// 다른캐릭터이거나, 처음 등장 
			else
			{
				// isRoom reaches Init, but blink animation stays off for dialogue.
				Init(_data.character, _data.face, isRoom);
				InAnimation(_data.position);
			}
		}
		catch(Exception e)
		{
			Debug.Log(e.ToString());
		}
    }

	/// <summary>
	/// Swaps only the face sprite without resizing or repositioning, so the face keeps the old
	/// sprite's size and place.
	/// </summary>
	public void UpdateFace(string chCode, int faceIndex)
	{
		SpriteFace.sprite2D = Resources.Load(string.Format("Charecter/{0}/face/{0}_face_{1}", chCode, faceIndex), typeof(Sprite)) as Sprite;
	}

	private void InAnimation(int position)
	{
		// Position values outside the three handled cases play no animation.
		switch ((TalkManager.POSITION)position)
		{
			case TalkManager.POSITION.CENTER:
				Anim.Play("ChCenter_In");
				break;

			case TalkManager.POSITION.LEFT:
				Anim.Play("ChLeft_RightMove");
				break;

			case TalkManager.POSITION.RIGHT:
				Anim.Play("ChRight_LeftMove");
				break;
		}
	}

	/// <summary>
	/// Called when the slide-in ends, and for a same-speaker line; shows the pending text unless the
	/// line was set with no message.
	/// </summary>
	public void AnimationEnd()
	{
		if (_data != null && !string.IsNullOrEmpty(_data.message))
		{
			if (!_noMessage)
			{
				ShowMessageBox(_data.name, _data.message);
			}
		}
	}

	private void OutAnimation(int position)
	{
		// The box is hidden before sliding out so no text stays behind the leaving speaker.
		if (ObjectMessageBox.activeSelf)
		{
			HideMessageBox();
		}

		switch ((TalkManager.POSITION)position)
		{
			case TalkManager.POSITION.CENTER:
				Anim.Play("ChCenter_Out");
				break;

			case TalkManager.POSITION.LEFT:
				Anim.Play("ChLeft_LeftMove");
				break;

			case TalkManager.POSITION.RIGHT:
				Anim.Play("ChRight_RightMove");
				break;
		}
	}

	public void ShowMessageBox(string name, string message)
	{
		if (!ObjectMessageBox.activeSelf)
		{
            var heroinName = Singleton<UserInfoManager>.Instance.GetHeroinName();

            // "###" in both name and text is replaced by the heroine's name.
            LabelName.text = name.Replace("###", heroinName);
            LabelText.text = message.Replace("###", heroinName);
			ObjectMessageBox.SetActive(true);
		}
		else
		{
            var heroinName = Singleton<UserInfoManager>.Instance.GetHeroinName();

            LabelName.text = name.Replace("###", heroinName);
            LabelText.text = message.Replace("###", heroinName);
		}

        //screenTouch를 Enable시킨다
        BtnTouch.enabled = true;
        // Subscribes once however often it is called; OnTouchBox unsubscribes while the button is
        // still enabled.
        Singleton<EventManager>.Instance.ActionTalkTouch -= OnTouchBox;
        Singleton<EventManager>.Instance.ActionTalkTouch += OnTouchBox;
	}

	public void HideMessageBox()
	{
		if (ObjectMessageBox.activeSelf)
		{
			ObjectMessageBox.SetActive(false);
		}
	}

    public void OnTouchBox()
    {
        // The enabled flag makes repeated touches within one line no-ops.
        if (BtnTouch.enabled)
        {
            BtnTouch.enabled = false;
            GetComponentInParent<BCScene>().SendMessage("OnTouchUI");

            Singleton<EventManager>.Instance.ActionTalkTouch -= OnTouchBox;
        }
    }
}
