/*
 * Popup that shows a body temperature gain. SetData fixes the start value and computes the target,
 * and StartLayer shows the layer and starts a coroutine that animates the gauge after half a
 * second. SetData must run before StartLayer, because the coroutine reads _newValue.
 */
using UnityEngine;
using System;
using System.Collections;

public class LayerBodyTempUp : BCLayer {
    public Animation    Anim;
    public UILabel      LabelNumber;
    public UILabel      LabelDesc;
    public UISpinGage   SpinBodyTemp;

    DateTime    TimeDelay;
    float       _newValue;

    public void SetData (float oldValue, float addValue)
    {
        SpinBodyTemp.Max = Integers.MAX_BODY_TEMP;
        SpinBodyTemp.LabelText.FormatChar = "{0:F1}℃";
        SpinBodyTemp.SetData(oldValue);
        // For oldValue 36.5 and addValue 0.3 the gauge animates to 36.8 and the label reads +0.3℃.
        _newValue = oldValue + addValue;
        LabelNumber.text    = string.Format("+{0:F1}℃", addValue);
        LabelDesc.text      = string.Format(Localization.Get("LABEL_TEMP_1"), addValue);
    }

    public override void StartLayer ()
    {
        base.StartLayer();
        Anim.Play("LayerScaleUp");
        gameObject.SetActive(true);
        TimeDelay   = DateTime.Now.AddSeconds(1.5f);
        StartCoroutine(BodyTempUp());
        Singleton<AudioManager>.Instance.Play("effect_3");
    }

    IEnumerator BodyTempUp ()
    {
        yield return new WaitForSeconds(0.5f);
        SpinBodyTemp.SetDataWidthAnimation(_newValue);
    }

    public override void EndLayer ()
    {
        // Closing is ignored until 1.5 seconds after StartLayer: Compare is negative only once
        // TimeDelay lies in the past.
        if (DateTime.Compare(TimeDelay, DateTime.Now) < 0) {
            base.EndLayer();
            gameObject.SetActive(false);
        }
    }

    public void OnClose ()
    {
        Singleton<AudioManager>.Instance.Play("effect_1");
        EndLayer();
    }
}
