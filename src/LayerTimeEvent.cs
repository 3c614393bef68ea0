/*
 * Popup for a gold reward. When StartLayer runs, it records the current date as today's check,
 * adds the daily gold, re-enables the premium auto popup, resets the video count and refreshes
 * gold displays. SetLayerTodayCheck only changes the label, for example showing "+ 500" for "500".
 */
using UnityEngine;

public class LayerTimeEvent : BCLayer
{
    public Animation Anim;
    public UILabel LabelText;

    public void SetLayerTodayCheck(string gold)
    {
        LabelText.text = string.Format("+ {0}", gold);
    }

    public override void StartLayer()
    {
        base.StartLayer();
        Anim.Play("LayerScaleUp");
        gameObject.SetActive(true);

        // SceneMain.Start reads this value back with DateTime.Parse, so it must stay in a format
        // that parses.
        Singleton<UserInfoManager>.Instance.SetTodayCheck(Singleton<TimeManager>.Instance.Date.ToString());
        Singleton<UserInfoManager>.Instance.AddGold(Integers.GOLD_TODAY);
        Singleton<AudioManager>.Instance.Play("effect_2");
        Singleton<UserInfoManager>.Instance.SetPremiumAutoPopup(true);
        Singleton<UserInfoManager>.Instance.SetVideoCount(0);
        if (Singleton<EventManager>.Instance.ActionGoldRefresh != null)
        {
            Singleton<EventManager>.Instance.ActionGoldRefresh();
        }
    }

    public override void EndLayer()
    {
        base.EndLayer();
        gameObject.SetActive(false);
    }

    public void OnClose()
    {
        EndLayer();
    }
}
