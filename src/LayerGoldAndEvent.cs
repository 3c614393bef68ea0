/*
 * Gold and event shop layer: it shows the gold balance, a video reward counter, social event
 * items, and a tab whose tip text follows the Type field. While enabled it listens for gold
 * refresh requests and for video ads finishing and closing. A finished video raises the count and
 * adds gold, and the close event redraws the UI. StartLayer shows the layer and delays the layout
 * by one frame.
 */
using UnityEngine;
using System.Collections;

public class LayerGoldAndEvent : BCLayer 
{
    public enum TYPE {
        GOLD,
        EVENT,
    }

    public TYPE         Type;
    public Animation    Anim;
    public UILabel      LabelGold;
    public UIToggle[]   Tabs;
    public UIInappItem[] InappItems;
    public UISocialEventItem[] SocialEventItems;
    public UILabel      LabelVideoCount;
    public UIProgressBar ProgressBarVideo;
    public GameObject   ObjectVideoButton;
    public GameObject   ObjectVideoComplete;
    public UILabel      LabelTip;

    public GameObject   ObjectOfferwalls;
    public GameObject   ObjectVideo;

    IEnumerator UpdateLayout ()
    {
        // Waits one frame after activation before refreshing labels and checking a tab.
        yield return null;
        GoldRefresh();
        VideoRefresh();

        switch (Type) 
        {
        case TYPE.GOLD:
            // Type selects which tab starts checked and which tip is shown.
            Tabs[0].Set(true,  true);
            LabelTip.text = Localization.Get("GOLDANDEVENT_LABEL_1");
            break;
        case TYPE.EVENT:
            Tabs[1].Set(true,  true);
            LabelTip.text = Localization.Get("GOLDANDEVENT_LABEL_2");
            break;
        }
    }

    void OnEnable()
    {
        Singleton<EventManager>.Instance.ActionGoldRefresh += GoldRefresh;
        // Each += here has a matching -= in OnDisable, so repeated enable cycles do not stack
        // handlers.
        BecomeVideoAds.VideoAdsFinished += VideoCompleteData;
        BecomeVideoAds.VideoAdsClosed   += VideoCompleteUI;
    }

    void OnDisable ()
    {
        Singleton<EventManager>.Instance.ActionGoldRefresh -= GoldRefresh;
        BecomeVideoAds.VideoAdsFinished -= VideoCompleteData;
        BecomeVideoAds.VideoAdsClosed   -= VideoCompleteUI;
    }

    void GoldRefresh ()
    {
        LabelGold.text = Singleton<UserInfoManager>.Instance.GetGold().ToString();
    }

    /// <summary>
    /// Handles the finished event: it stores the raised video count and grants GOLD_VIDEO; the
    /// labels are redrawn only later, in VideoCompleteUI.
    /// </summary>
    void VideoCompleteData ()
    {
        Singleton<UserInfoManager>.Instance.SetVideoCount(Singleton<UserInfoManager>.Instance.GetVideoCount() + 1);
        Singleton<UserInfoManager>.Instance.AddGold(Integers.GOLD_VIDEO);
    }

    void VideoCompleteUI ()
    {
        if (Singleton<EventManager>.Instance.ActionGoldRefresh != null)
        {
            Singleton<EventManager>.Instance.ActionGoldRefresh();
        }
        
        VideoRefresh();
    }

    void VideoRefresh ()
    {
        // Kept as float so the bar gets a fractional value: a count of 3 with a MAX_VIDEO of 5
        // gives 0.6, and the label reads 3/5.
        float count = Singleton<UserInfoManager>.Instance.GetVideoCount();
        LabelVideoCount.text    = string.Format("{0}/{1}", count, Integers.MAX_VIDEO);
        ProgressBarVideo.value  = count / Integers.MAX_VIDEO;

        // At or above the maximum, the watch button is replaced by the completed marker.
        if (count >= Integers.MAX_VIDEO)
        {
            ObjectVideoButton.SetActive(false);
            ObjectVideoComplete.SetActive(true);
        }
        else
        {
            ObjectVideoButton.SetActive(true);
            ObjectVideoComplete.SetActive(false);
        }
    }

    void Start ()
    {
        ArrayList dataSocial = Singleton<JsonDataManager>.Instance.GetSocialEventDatas();
        // Indexes the social data list by item position, so the list needs at least as many
        // entries as SocialEventItems, each of type UISocialEventItem.Data.
        for (int i = 0; i < SocialEventItems.Length; i++)
        {
            SocialEventItems[i].SetData((UISocialEventItem.Data)dataSocial[i]);
        }
    }

    public override void StartLayer ()
    {
        base.StartLayer();
        Anim.Play("LayerScaleUp");
        gameObject.SetActive(true);
        StartCoroutine(UpdateLayout());
    }

    public override void EndLayer ()
    {
        base.EndLayer();
        gameObject.SetActive(false);
    }

    public void OnClose ()
    {
        Singleton<AudioManager>.Instance.Play("effect_1");
        EndLayer();
    }

    public void OnVideoView ()
    {
        Singleton<AudioManager>.Instance.Play("effect_1");
        BecomeVideoAds.Instance.ShowAdmobVideo();
    }

    public void OnGoldFree1 ()
    {
    }

    public void OnGoldFree2 ()
    {
    }

    public void OnGoldFree3 ()
    {
    }

    public void OnGoldFree4 ()
    {
        Singleton<AudioManager>.Instance.Play("effect_1");
        BecomeOfferwallAds.Instance.ShowOfferwall4();
    }

    public void OnTab()
    {
        Singleton<AudioManager>.Instance.Play("effect_1");
        // The tip follows the Type field, not the tab just pressed; for GOLD this shows LABEL_3
        // rather than the LABEL_1 used on opening.
        switch (Type) 
        {
        case TYPE.GOLD:
            LabelTip.text = Localization.Get("GOLDANDEVENT_LABEL_3");
            break;
        case TYPE.EVENT:
            LabelTip.text = Localization.Get("GOLDANDEVENT_LABEL_2");
            break;
        }
    }
}
