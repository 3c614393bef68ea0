/*
 * Message dialog with an optional title and either one button or two buttons that run caller
 * callbacks. Callers choose a SetMessage overload and a Show method before adding it as a layer.
 * Closing destroys the object, so each instance serves one showing.
 */
using UnityEngine;
using System;

public class LayerCouponReward : BCLayer {
    public Animation    Anim;
    public UILabel      LabelTitle;
    public UILabel      LabelText;

    public GameObject   ObjectTitle;
    public GameObject   ObjectOneButton;
    public GameObject   ObjectTwoButton;

    public UILabel      LabelOneButton;
    public UILabel      LabelTwoButtonNo;
    public UILabel      LabelTwoButtonYes;

    Action              _noCallback;
    Action              _yesCallback;

    public override void StartLayer ()
    {
        base.StartLayer();
        Anim.Play("LayerScaleUp");
        gameObject.SetActive(true);
    }

    public override void EndLayer ()
    {
        base.EndLayer();
        Destroy(gameObject);
    }

    public void OnClose ()
    {
        Singleton<AudioManager>.Instance.Play("effect_1");
        EndLayer();
    }

    public void OnNo ()
    {
        Singleton<AudioManager>.Instance.Play("effect_1");
        EndLayer();
        // EndLayer runs first, but Unity delays Destroy until after the current update, so the
        // callback still runs.
        if (_noCallback != null) {
            _noCallback();
        }
    }

    public void OnYes ()
    {
        Singleton<AudioManager>.Instance.Play("effect_1");
        EndLayer();
        if (_yesCallback != null) {
            _yesCallback();
        }
    }

    public void SetMessage (string message)
    {
        ObjectTitle.SetActive(false);
        LabelText.text      = message;
    }

    public void SetMessage (string title, string message)
    {
        ObjectTitle.SetActive(true);
        LabelTitle.text     = title;
        LabelText.text      = message;
    }

    /// <summary>
    /// Leaves any callbacks from an earlier ShowTwoButton in place; they can only be reached
    /// through OnNo and OnYes.
    /// </summary>
    public void ShowOneButton (string okText = "확인")
    {
        ObjectOneButton.SetActive(true);
        ObjectTwoButton.SetActive(false);
        LabelOneButton.text = okText;
    }

    public void ShowTwoButton (string noText = "취소", string yesText = "확인", Action noCallback = null, Action yesCallback = null)
    {
        ObjectOneButton.SetActive(false);
        ObjectTwoButton.SetActive(true);
        LabelTwoButtonNo.text   = noText;
        LabelTwoButtonYes.text  = yesText;
        // Null callbacks are allowed, because OnNo and OnYes check before invoking.
        _noCallback             = noCallback;
        _yesCallback            = yesCallback;
    }
}
