/*
 * A UILabel that shows a number and can animate it toward a new value over DURING_TIME seconds,
 * passing each value it shows to UpdateNumber subscribers. SetNumber jumps at once, while
 * SetRollingNumber restarts the animation coroutine, which counts from _currentNumber toward
 * _nextNumber and finishes by making the target the current number.
 */
using System;
using System.Collections;
using UnityEngine;

public class NRollingLabel : UILabel
{
    public float DURING_TIME = 1f;
    public event Action<float> UpdateNumber;
    public string FormatChar;

    private float _currentNumber;
    private float _nextNumber;

    private void SetText(float value)
    {
        if (string.IsNullOrEmpty(FormatChar))
        {
            text = value.ToString();
        }
        else
        {
            // FormatChar is a composite format string such as "{0:N0}", applied to the float
            // value.
            text = string.Format(FormatChar, value);
        }
    }
    public void SetNumber(float value)
    {
        _currentNumber = value;
        _nextNumber = value;
        SetText(value);
    }
    public void SetRollingNumber(float value)
    {
        _nextNumber = value;

        if (gameObject.activeSelf)
        {
            // Cancelling a running roll leaves _currentNumber at that roll's start value, so the
            // new roll starts from there, not from the text shown.
            StopAllCoroutines();
            StartCoroutine(UpdateMoveToTime());
        }
        else
        {
            // An inactive object cannot run coroutines, so the number jumps straight to the value.
            SetNumber(value);

            if (UpdateNumber != null)
            {
                UpdateNumber(value);
            }
        }
    }

    IEnumerator UpdateMoveToTime()
    {
        float distance = Mathf.Abs(_nextNumber - _currentNumber);

        float elapsedTime = 0;
        while(true)
        {
            yield return null;

            elapsedTime += Time.deltaTime;

            // dis grows linearly with elapsed time; with DURING_TIME 1 and a distance of 50, half
            // a second gives 25.
            float dis = distance * (elapsedTime / DURING_TIME);

            if (elapsedTime >= DURING_TIME || dis >= distance) break;

            SetText(_currentNumber + dis);

            if (UpdateNumber != null)
            {
                UpdateNumber(_currentNumber + dis);
            }
        }

        SetText(_nextNumber);
        _currentNumber = _nextNumber;

        if(UpdateNumber != null)
        {
            UpdateNumber(_nextNumber);
        }
    }
}
