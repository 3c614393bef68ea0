/*
 * Talk-scene top bar showing the day, the heroine's power on a 0 to 100 gauge and a skip toggle
 * that is reported to the parent scene.
 */
using UnityEngine;

public class UITalkTopBar : MonoBehaviour
{
    public UILabel LabelDay;
    public UISpinGage SpinGage;
    public UIButton BtnSkip;

    private bool _skip;

    void Start()
    {
        SpinGage.Max = 100.0f;
        // Shows whole percents: 42.6 renders as "43%".
        SpinGage.LabelText.FormatChar = "{0:F0}%";

        int day = Singleton<UserInfoManager>.Instance.GetStoryDay();
        // The stored day is zero-based: 0 shows DAY1.
        LabelDay.text = string.Format("DAY{0}", day + 1);

        if (BtnSkip != null)
        {
            // The skip button appears only when GetClearEnding() is above 0.
            if (Singleton<UserInfoManager>.Instance.GetClearEnding() > 0)
            {
                BtnSkip.gameObject.SetActive(true);
            }
            else
            {
                BtnSkip.gameObject.SetActive(false);
            }
        }
    }

    public void InitEnegy()
    {
        int heroinPower = Singleton<UserInfoManager>.Instance.GetHeroinPower();
        // Animated here, while SetEnegy sets the gauge at once; both log an error and do nothing
        // if Max is still 0.
        SpinGage.SetDataWidthAnimation(heroinPower);
    }

    public void SetEnegy()
    {
        int heroinPower = Singleton<UserInfoManager>.Instance.GetHeroinPower();
        SpinGage.SetData(heroinPower);
    }

    public void OnBack()
    {
        Singleton<AudioManager>.Instance.Play("effect_1");
        BCSceneManager.Instance.Action(BCSceneManager.ACTION.ACTION_POP);
    }

    public void SetSkip(bool skip)
    {
        _skip = skip;

        if (_skip)
        {
            BtnSkip.normalSprite = "btn_p0_2";
        }
        else
        {
            BtnSkip.normalSprite = "btn_p0_3";
        }
    }

    public void OnSkip()
    {
        Singleton<AudioManager>.Instance.Play("effect_1");
        SetSkip(!_skip);
        // The state is flipped first, so the scene gets the new value.
        GetComponentInParent<BCScene>().SendMessage("Skip", _skip);
    }
}
