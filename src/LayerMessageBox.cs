/*
 * A reusable modal that is shared through SceneBase.Instance.MessageBox. Callers set the text with
 * one of the SetMessage overloads, choose the one-button or two-button layout, and then add the
 * box as a layer. OnNo and OnYes end the layer first and then invoke the callback stored by
 * ShowTwoButton.
 */
using UnityEngine;
using System;

public class LayerMessageBox : BCLayer
{
    public Animation Anim;
    public UILabel LabelTitle;
    public UILabel LabelText;
    public GameObject ObjectTitle;
    public GameObject ObjectOneButton;
    public GameObject ObjectTwoButton;
    public UILabel LabelOneButton;
    public UILabel LabelTwoButtonNo;
    public UILabel LabelTwoButtonYes;

    /// <summary>
    /// Only ShowTwoButton assigns these, so ShowOneButton leaves any earlier callbacks in place.
    /// </summary>
    Action _noCallback;
    Action _yesCallback;

    public override void StartLayer()
    {
        base.StartLayer();

        Anim.Play("LayerScaleUp");
        gameObject.SetActive(true);
    }

    public override void EndLayer()
    {
        base.EndLayer(); 
        gameObject.SetActive(false);
    }

    public void OnClose()
    {
        Singleton<AudioManager>.Instance.Play("effect_1");
        EndLayer();
    }

    public void OnNo()
    {
        Singleton<AudioManager>.Instance.Play("effect_1");
        // The box is ended before the callback runs, so a callback can reconfigure this same box
        // and add it again.
        EndLayer();
        if (_noCallback != null)
        {
            _noCallback();
        }
    }

    public void OnYes()
    {
        Singleton<AudioManager>.Instance.Play("effect_1");
        EndLayer();
        if (_yesCallback != null)
        {
            _yesCallback();
        }
    }

    /// <summary>
    /// Hides the title row but leaves the title label's old text in place.
    /// </summary>
    public void SetMessage(string message)
    {
        ObjectTitle.SetActive(false);
        LabelText.text = message;
    }

    public void SetMessage(string title, string message)
    {
        ObjectTitle.SetActive(true);
        LabelTitle.text = title;
        LabelText.text = message;
    }

    // 결과 확인창 셋업
    public void ShowOneButton(string okText = "확인")
    {
        ObjectOneButton.SetActive(true);
        ObjectTwoButton.SetActive(false);
        LabelOneButton.text = okText;
    }

    /// <summary>
    /// Both callbacks default to null, and then the two buttons only close the box.
    /// </summary>
    public void ShowTwoButton(string noText = "취소", string yesText = "확인", Action noCallback = null, Action yesCallback = null)
    {
        ObjectOneButton.SetActive(false);
        ObjectTwoButton.SetActive(true);
        LabelTwoButtonNo.text = noText;
        LabelTwoButtonYes.text = yesText;
        _noCallback = noCallback;
        _yesCallback = yesCallback;
    }
}
