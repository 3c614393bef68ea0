/*
 * Runs the main menu. Start hides the start cover, picks the title art and decoration by system
 * language, waits one frame, then shows the offerwall popup, requests ads and adds the daily-check
 * layer when one is due. The AddLayer and RemoveLayer overrides hide the ad icon while any layer
 * is open and request it again when the last one closes. OnEnable and OnDisable pair the ad icon
 * with the time-event subscription. Menu buttons play a click and either push scenes or open
 * layers, and the coupon popup is created fresh each time.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;
using BC64;

public class SceneMain : BCScene
{
    public LayerSetting Setting;
    public GameObject Parent_Layer;
    public LayerPromoCode_Global PromoCode_Global;
    public LayerPromoCode_Global PromoCode_Global_Prefab;
    public LayerTodayCheck TodayCheck;
    public LayerTimeEvent TimeEvent_;
    public LayerEdit Edit;
    public UIGrid Grid;
    public GameObject ObjectPromoCode;

    private object add;

    public UI2DSprite Sprite_Title;

    public GameObject Object_Edit;

    public GameObject Object_Circle;

    public GameObject Sprite_Bg;

    private void Awake()
    {
    }

    // Use this for initialization
    IEnumerator Start()
    {
        SceneBase.Instance.Start_Black_Img.SetActive(false);

        if(Application.systemLanguage.Equals(SystemLanguage.ChineseTraditional))
        {
            Object_Circle.SetActive(false);
            Sprite_Title.sprite2D = Resources.Load<Sprite>("Background/main_title_tw");
        }
        else
        {
            Object_Circle.SetActive(true);
            Sprite_Title.sprite2D = Resources.Load<Sprite>("Background/main_title_en");
        }

        // The offerwall and ad requests run only after the first frame has finished rendering.
        yield return new WaitForEndOfFrame();

        BecomeOfferwallAds.Instance.ShowPopup("YOUR_OFFERWALL_APP_ID");

        if (BecomeAdPlugin.Instance.isInitSuccess)
        {
            // The first launch just sets the flag and shows no front ad; from later launches on a
            // front ad is requested with an empty callback.
            if(Singleton<UserInfoManager>.Instance.GetFirStart()){
                BC21ADLib.ReqADFront(() =>
                {
                });
            }
            else {
                Singleton<UserInfoManager>.Instance.SetFirStart(true);
            }
            BC21ADLib.ReqADIcon(true);
        }
        string lastCheckDate = Singleton<UserInfoManager>.Instance.GetTodayCheck();

        // An empty stored date always shows the daily check. Otherwise, TotalDays is fractional,
        // so any positive gap qualifies, while an equal value skips it. A stored string that
        // DateTime.Parse cannot read throws FormatException here.
        if (string.Empty.Equals(lastCheckDate) || Singleton<TimeManager>.Instance.Date.Subtract(DateTime.Parse(lastCheckDate)).TotalDays > 0)
        {
            AddLayer(TodayCheck);
        }

        Singleton<UserInfoManager>.Instance.CheckManFive();
    }

    public override void AddLayer(BCLayer layer)
    {
        base.AddLayer(layer);
        // The icon is hidden on every added layer and comes back only through RemoveLayer.
        BC21ADLib.HideADIcon();
    }

    public override void RemoveLayer(BCLayer layer)
    {
        base.RemoveLayer(layer);
        // The icon is requested again only when the last open layer closes.
        if (GetLayerCount() == 0)
        {
            BC21ADLib.ReqADIcon(true);
        }
    }

    private void OnEnable()
    {
        SceneBase.Instance.Start_Black_Img.SetActive(false);
        BC21ADLib.ReqADIcon(true);
        // This subscription is paired with the removal in OnDisable, so time events are handled
        // only while the menu is enabled.
        Singleton<TimeEventManager>.Instance.OnHasEvent += onTimeEvent;
    }

    private void OnDisable()
    {
        BC21ADLib.HideADIcon();
        Singleton<TimeEventManager>.Instance.OnHasEvent -= onTimeEvent;
    }

    public void OnSettings()
    {
        Singleton<AudioManager>.Instance.Play("effect_1");
        AddLayer(Setting);
    }

    public void OnEdit()
    {
        Singleton<AudioManager>.Instance.Play("effect_1");
        AddLayer(Edit);
    }

    public void OnPromoCode()
    {
        Singleton<AudioManager>.Instance.Play("effect_1");
        openPopup_Coupon();
    }

    public void OnEvent()
    {
        Singleton<AudioManager>.Instance.Play("effect_1");
        SceneBase.Instance.GoldAndEvent.Type = LayerGoldAndEvent.TYPE.EVENT;
        AddLayer(SceneBase.Instance.GoldAndEvent);
    }

    public void OnGameStart()
    {
        Singleton<AudioManager>.Instance.Play("effect_1");
        // Once the prologue has been seen, Start pushes Room; otherwise it pushes Prologue.
        if (Singleton<UserInfoManager>.Instance.GetPrologue())
        {
            BCSceneManager.Instance.Action(BCSceneManager.ACTION.ACTION_PUSH, "Room");
        }
        else
        {
            BCSceneManager.Instance.Action(BCSceneManager.ACTION.ACTION_PUSH, "Prologue");
        }
    }
    public void OnAlbum()
    {
        Singleton<AudioManager>.Instance.Play("effect_1");
        BCSceneManager.Instance.Action(BCSceneManager.ACTION.ACTION_PUSH, "Album");
    }

    public void onTimeEvent(DataServerEvent Event)
    {
        // Only components with index 0 (gold) are acted on, and other indices are skipped. Each
        // gold entry saves the time event for the current user ID, adds its amount, opens
        // TimeEvent_ and sets its label.
        for (int i = 0, count = Event.compList.Length; i < count; ++i)
        {
            int compIdx = Event.compList[i].compIdx;
            if (compIdx == 0)   //0번이면 골드입니다.
            {
                int compCnt = Event.compList[i].compCnt;
                string uid = Singleton<CouponID>.Instance.UserID;
                Singleton<UserInfoManager>.Instance.setSaveTimeEvent(uid);

                Singleton<UserInfoManager>.Instance.AddGold(Event.compList[i].compCnt);
                // The layer is added before its label is set, so SetLayerTodayCheck overwrites
                // whatever text the layer started with.
                AddLayer(TimeEvent_);
                TimeEvent_.SetLayerTodayCheck(compCnt.ToString());

                if (Singleton<EventManager>.Instance.ActionGoldRefresh != null)
                {
                    Singleton<EventManager>.Instance.ActionGoldRefresh();
                }
            }
        }   //반복문 종료
    }

    public void openPopup_Coupon()
    {
        // A new prefab instance is made on every call; because the popup destroys itself in
        // EndLayer, no coupon state carries over between openings.
        LayerPromoCode_Global popup = Instantiate(PromoCode_Global_Prefab);
        popup.transform.SetParent(Parent_Layer.transform);
        popup.transform.localScale = new Vector3(1, 1, 1);
        popup.transform.localPosition = new Vector3(0, 0, 0);
        // The popup is parented, scaled to 1 and centred locally before it is activated, which
        // also runs its OnEnable subscriptions.
        popup.gameObject.SetActive(true);

        BCSceneManager.Instance.CurrentScene().scene.GetComponent<SceneMain>().AddLayer(popup); // 팝업의 경우 빈 레이어 상단에 존재해야 하므로 AddWaitLayerForCurrentScene를 호출해주지 않고 AddLayer 처리
    }

}
