/*
 * Runs a countdown screen where a stored power-off end time drives a timer label, a 0–100 power
 * gauge and randomly chosen dialogue. StartWithData loads sprites and a dialogue list, then starts
 * the timer and dialogue coroutines. Each finished video ad banks five minutes, which are applied
 * when the ad closes by moving the stored end time earlier and restarting both coroutines. OnPower
 * opens one of two layers depending on the stored power.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class ScenePowerOff : BCScene
{
    public LayerPowerOn Layer_PowerOn;
    public LayerPowerCharge Layer_PowerCharge;

    public UILabel LabelTime;
    public UISpinGage SpinPower;
    public UIPowerOffMinicut[] Minicuts;
    public Animation HeroinAnim;
    public UILabel LabelHeroinText;

    public UI2DSprite SpriteTextBg;
    public UI2DSprite SpriteHeroin;
    public UI2DSprite SpriteHeroinBg;

    public UIButton BtnPower;
    /// <summary>
    /// Dialogue entries of type DataTextImage, chosen by story day in StartWithData and sampled
    /// randomly by MinicutAnimation.
    /// </summary>
    ArrayList _datas;
    /// <summary>
    /// Minutes earned from finished ads and not yet applied; cleared once VideoCompleteUI applies
    /// them.
    /// </summary>
    int _videoMinutes;

    public override void StartWithData (Dictionary<string, object> datas)
    {
        base.StartWithData (datas);

        SpriteTextBg.sprite2D = Singleton <AssetBundleManager>.Instance.getObject ("dialogbox_p5_1", typeof(Sprite)) as Sprite;
        SpriteHeroin.sprite2D = Singleton <AssetBundleManager>.Instance.getObject ("p5_character1", typeof(Sprite)) as Sprite;
        SpriteHeroinBg.sprite2D = Singleton <AssetBundleManager>.Instance.getObject ("p5_character1_animation", typeof(Sprite)) as Sprite;

        // The gauge maximum matches the 0–100 percent scale that TimeCheck computes.
        SpinPower.Max = 100;
        SpinPower.LabelText.FormatChar = "{0:F0}%";

        int day = Singleton<UserInfoManager>.Instance.GetStoryDay();
        if (day == 6)
        {
            _datas = Singleton<JsonDataManager>.Instance.GetPowerOffDatas1();
        }
        else
        {
            _datas = Singleton<JsonDataManager>.Instance.GetPowerOffDatas2();
        }

        StartCoroutine(TimeCheck());
        StartCoroutine(MinicutAnimation());
    }

    public void OnPower()
    {
        Singleton<AudioManager>.Instance.Play("effect_1");

        // Reads the stored power value that TimeCheck keeps updated, so the choice reflects the
        // last tick.
        if (Singleton<UserInfoManager>.Instance.GetHeroinPower() >= 100)
        {
            AddLayer(Layer_PowerOn);
        }
        else
        {
            AddLayer(Layer_PowerCharge);
        }
    }

    IEnumerator TimeCheck()
    {
        yield return null;

        string powerOffTime = Singleton<UserInfoManager>.Instance.GetPowerOffTime();
        DateTime endTime = DateTime.Parse(powerOffTime);

        // Percent assumes a 600-second full charge: with 150 seconds left, (600 - 150) / 600 * 100
        // = 75.
        int totalSecond = 600;
        // Polls every 0.1 seconds until the end time passes, then pins power at 100, swaps the
        // button sprite and exits.
        while (true)
        {
            TimeSpan resultTime = endTime - DateTime.Now;

            if (resultTime.TotalSeconds > 0)
            {
                LabelTime.text = string.Format("{0:D2}:{1:D2}", resultTime.Minutes, resultTime.Seconds);

                float percent = (totalSecond - (float)resultTime.TotalSeconds) / totalSecond * 100;
                Singleton<UserInfoManager>.Instance.SetHeroinPower((int)percent);
                SpinPower.SetData(percent);
            }
            else
            {         
                LabelTime.text = "00:00";
                Singleton<UserInfoManager>.Instance.SetHeroinPower(100);
                SpinPower.SetData(100);
                BtnPower.normalSprite = "btn_p5_2";
                break;
            }

            yield return new WaitForSeconds(0.1f);
        }
    }

    IEnumerator MinicutAnimation()
    {
        yield return new WaitForEndOfFrame();

        string heroinName = Singleton<UserInfoManager>.Instance.GetHeroinName();
        int count = 0;
        while (true)
        {
            // Each entry without an image drives the main heroine animation and label; each entry
            // with an image goes to a minicut slot.
            DataTextImage data = (DataTextImage)_datas[UnityEngine.Random.Range(0, _datas.Count)];

            if (string.IsNullOrEmpty(data.image))
            {
                HeroinAnim.Play();
                // "###" in the text is a placeholder that is replaced by the stored heroine name.
                LabelHeroinText.text = data.text.Replace("###", heroinName);
            }
            else
            {
                // Cycles through the minicut slots in turn, so successive image entries land on
                // different slots.
                int index = count % Minicuts.Length;
                Minicuts[index].StartAnimation(data.text.Replace("###", heroinName), data.image);
                count++;
            }

            yield return new WaitForSeconds(UnityEngine.Random.Range(6f, 8f));
        }
    }

    IEnumerator PowerCharge(int minusMinute)
    {
        yield return new WaitForSeconds(0.5f);

        string powerOffTime = Singleton<UserInfoManager>.Instance.GetPowerOffTime();
        DateTime endTime = DateTime.Parse(powerOffTime);

        // Moving the stored end time earlier shortens the countdown; TimeCheck re-reads the stored
        // value when it restarts.
        DateTime newTime = endTime.Subtract(TimeSpan.FromMinutes(minusMinute));
        Singleton<UserInfoManager>.Instance.SetPowerOffTime(newTime.ToString());

        yield return new WaitForEndOfFrame();
        StartCoroutine(TimeCheck());

        yield return new WaitForSeconds(5);
        // The dialogue loop resumes five seconds after the timer.
        StartCoroutine(MinicutAnimation());
    }

    void OnPowerCharge(object sender)
    {
        int minutes = (int)sender;
        // Stops the running TimeCheck, which holds the old end time, and the dialogue loop, so
        // neither runs twice once PowerCharge restarts them.
        StopAllCoroutines();
        StartCoroutine(PowerCharge(minutes));
    }

    void VideoCompleteData()
    {
        _videoMinutes += 5;
    }

    void VideoCompleteUI()
    {
        // Zero means the ad closed without a finish event, so nothing is applied.
        if (_videoMinutes > 0)
        {
            this.OnPowerCharge(_videoMinutes);
            SceneBase.Instance.MessageBox.SetMessage(Localization.Get("POWEROFF_LABEL_8"));
            SceneBase.Instance.MessageBox.ShowOneButton("확인");
            BCSceneManager.Instance.AddWaitLayerForCurrentScene(SceneBase.Instance.MessageBox);
            _videoMinutes = 0;
        }
    }

    void OnEnable()
    {
        BecomeVideoAds.VideoAdsFinished += VideoCompleteData;
        BecomeVideoAds.VideoAdsClosed += VideoCompleteUI;
    }

    void OnDisable()
    {
        BecomeVideoAds.VideoAdsFinished -= VideoCompleteData;
        BecomeVideoAds.VideoAdsClosed -= VideoCompleteUI;
    }
}
