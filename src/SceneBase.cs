/*
 * The base scene that starts the app and holds the shared popups. Awake sets the localization
 * language and frame rate. Start loads fonts for that language, publishes itself as Instance,
 * hooks scene-change, exit, purchase and offerwall events, initialises the ad libraries, then runs
 * IntroAnimation. IntroAnimation plays the brand and policy intros, loads user data and either
 * shows the asset download layer or goes straight to Main. Scene changes fade to black before the
 * switch and back afterwards, with music and banners chosen per scene. Purchases and offerwall
 * rewards add gold and notify listeners through EventManager actions.
 */
using System.Collections.Generic;
using System.Collections;

using UnityEngine;
using BecomeAds;
using BecomeInapp;

public class SceneBase : BCScene
{
    // 씬 이동시 FadeInOut 사용
    public GameObject FadeInOut;
    public GameObject Start_Black_Img;
    /// <summary>
    /// The fade tween length in seconds. FadeIn and FadeOut then wait 0.35 s, which is longer than
    /// the tween, so each wait covers the whole fade.
    /// </summary>
    const float FADE_DURATION = 0.25f;

    // 패스워드, 쿠폰 등으로 획득한 아이템 구매 메시지 레이어
    public LayerItemBuy ItemBuy;
    // 좌상단 하트 개수 보여주는 레이어
    public LayerGoldAndEvent GoldAndEvent;
    // 메시지 박스
    public LayerMessageBox MessageBox;
    public LayerCouponReward MessageBoxCouponReward;
    // 에셋번들
    public LayerAssetDownload AssetDownload;
    // 트위터 공유멘트
    public LayerTwitterShare TwitterShare;
    public LayerIllust Illust;
    // 좋감도 로직
    public LayerManLoveUp ManLoveUp;
    // 냉감도 로직
    public LayerBodyTempUp BodyTempUp;
    // 레이어 부모
    public GameObject Layers;
    // 게임 시작 인트로
    public Brand7Day IntroBrand7Day;
    public Policy IntroPolicy;

    public UIFont mFont_BM_JUA;
    public UIFont mFont_JejuGothic_low;
    

    /// <summary>
    /// 2020년 3월 하트지원 확대 업데이트 변수
    /// </summary>
    public static bool ISACTION_MID_AD = false;

    public bool IsFirst = true;

    //=====================================================================//

    void Awake()
    {
        // Only traditional Chinese maps to TW. Every other system language, Korean included, uses
        // EN.
        switch ( Application.systemLanguage )
        {
            case SystemLanguage.ChineseTraditional:
                Localization.language = "TW";
                break;
            default:
                Localization.language = "EN";
                break;
        }

        // vSync is turned off because targetFrameRate has no effect while vSyncCount is non-zero.
        QualitySettings.vSyncCount = 0;
        Application.targetFrameRate = 60;
    }

    void Start ()
    {
        // Any language other than EN, which here can only be TW, swaps both fonts to the same CJK
        // font. EN loads each font's own file.
        if ( Localization.language.Equals("EN") == false )
        {
            mFont_BM_JUA.dynamicFont = Resources.Load("Font/NotoSansCJKtc-Medium", typeof(Font)) as Font;
            mFont_JejuGothic_low.dynamicFont = Resources.Load("Font/NotoSansCJKtc-Medium", typeof(Font)) as Font;
        }
        else
        {
            mFont_BM_JUA.dynamicFont = Resources.Load("Font/BM-JUA", typeof(Font)) as Font;
            mFont_JejuGothic_low.dynamicFont = Resources.Load("Font/JejuGothic_low", typeof(Font)) as Font;
        }

        // Instance is assigned in Start rather than Awake, so SceneBase.Instance is null for any
        // code that reads it earlier.
        Instance = this;
        BCSceneManager.Instance.SceneChageStart += SceneChangeStart;
        BCSceneManager.Instance.SceneChageEnd += SceneChangeEnd;
        BCSceneManager.Instance.Exit += Exit;
        BCSceneManager.Instance.resourceAutoUnLoad = true; // 에셋번들

        // Korean and other unlisted languages fall to the default branch. It sets the language to
        // EN again and initialises both ad libraries for English.
        switch ( Application.systemLanguage )
        {
            case SystemLanguage.English:
                BC21ADLib.Init(
                    BC21ADLib.Domain._7DAY,
                    BC21ADLib.Orientation.portrait,
                    new Vector2(Integers.GAME_WIDTH, Integers.GAME_HEIGHT),
                    true,
                    true,
                    SystemLanguage.English
               );

                SA.Common.Pattern.Singleton<BecomeAdPlugin>.Instance.initAd(BecomeAdPlugin.DOMAIN_7DAY, SystemLanguage.English);
                break;
            case SystemLanguage.ChineseTraditional:

                BC21ADLib.Init(
                    BC21ADLib.Domain._7DAY,
                    BC21ADLib.Orientation.portrait,
                    new Vector2(Integers.GAME_WIDTH, Integers.GAME_HEIGHT),
                    true,
                    true,
                    SystemLanguage.ChineseTraditional
               );

                SA.Common.Pattern.Singleton<BecomeAdPlugin>.Instance.initAd(BecomeAdPlugin.DOMAIN_7DAY, SystemLanguage.ChineseTraditional);
                break;


            default:
                Localization.language = "EN";

                BC21ADLib.Init(
                    BC21ADLib.Domain._7DAY, 
                    BC21ADLib.Orientation.portrait, 
                    new Vector2(Integers.GAME_WIDTH, Integers.GAME_HEIGHT), 
                    true, 
                    true, 
                    SystemLanguage.English
               );

                SA.Common.Pattern.Singleton<BecomeAdPlugin>.Instance.initAd(BecomeAdPlugin.DOMAIN_7DAY, SystemLanguage.English);
                break;
        }

        // The purchase handler is added with +=. The offerwall handler is assigned with =, which
        // replaces any earlier handler.
        BecomeInappManager.PurchaseSucceedEvent += InappPurchaseSucceedEvent;
        BecomeOfferwallAds.Event_OfferwallSuccess = OfferwallSuccess;
        
        Singleton<TwitterManager>.Instance.IOS_TwitterInit();

        Singleton<JsonDataManager>.Instance.GetItemHeroinDatas();
     

        // The intro sequence starts only after all hooks and plugins above are set up.
        StartCoroutine(IntroAnimation());
    }

    void OfferwallSuccess(int point)
    {
        // The offerwall points are added directly as gold and the use is counted. For example, 50
        // points gives 50 gold and a message containing 50.
        Singleton<UserInfoManager>.Instance.AddGold(point);
        Singleton<UserInfoManager>.Instance.AddOfferwallUseCount();

        Singleton<AudioManager>.Instance.Play("effect_2");

        // Each EventManager action is null when nothing is subscribed, so it is checked before
        // being invoked.
        if (Singleton<EventManager>.Instance.ActionGoldRefresh != null)
        {
            Singleton<EventManager>.Instance.ActionGoldRefresh();
        }

        if (Singleton<EventManager>.Instance.ActionItemBuy != null)
        {
            Singleton<EventManager>.Instance.ActionItemBuy();
        }

        string message = string.Format(Localization.Get("LABEL_OFFERWALL_POINT"), point);

        MessageBox.SetMessage( message );
        MessageBox.ShowOneButton("확인");
        BCSceneManager.Instance.AddLayerForCurrentScene(MessageBox);
    }

    // 구매 성공
    void InappPurchaseSucceedEvent(BecomeInappManager.Product product)
    {
        // Only one product id triggers the package branch. It takes the second-to-last heroine
        // item, for example index 8 in a list of 10. That item's hair and body are bought,
        // equipped and added, and isPremium is set.
        bool isPremium = false;
        // 재진 맞춤형 패키지
        if ("robot_re_premiumpck_en_10000".Equals(product.product_id))
        {
            ArrayList itemHairDatas = Singleton<JsonDataManager>.Instance.GetItemHeroinDatas();
            DataItemHeroin item = (DataItemHeroin)itemHairDatas[itemHairDatas.Count - 2];

            Singleton<UserInfoManager>.Instance.AddBuyItem(item.hair.item_code);
            Singleton<UserInfoManager>.Instance.AddBuyItem(item.body.item_code);

            Singleton<UserInfoManager>.Instance.SetHeroinEquipHair(item.hair.item_code);
            Singleton<UserInfoManager>.Instance.SetHeroinEquipDress(item.body.item_code);

            Singleton<UserInfoManager>.Instance.AddHeroinDataForItem(item.hair);
            Singleton<UserInfoManager>.Instance.AddHeroinDataForItem(item.body);

            isPremium = true;
        }

        // Every purchase, package or not, calls setAdFree, records the product id as bought, adds
        // the product's cash amount as gold and reports the purchase to the offerwall.
        SA.Common.Pattern.Singleton<BecomeAdPlugin>.Instance.setAdFree();
        Singleton<UserInfoManager>.Instance.SetBuyInappId(product.product_id, true);
        Singleton<UserInfoManager>.Instance.AddGold(product.product_give_cash);
        BecomeOfferwallAds.Instance.SendBuy(product);
        
        StartCoroutine( InappUIUpdate(isPremium) );    
    }

    IEnumerator InappUIUpdate(bool isPremium)
    {
        // Waits one frame, so the sound, events and share popup all run on the frame after the
        // purchase event.
        yield return null;
        Singleton<AudioManager>.Instance.Play("effect_2");

        if (isPremium)
        {
            ArrayList itemPackageHeroinDatas = Singleton<JsonDataManager>.Instance.GetItemHeroinDatas();
            // This has to select the same Count - 2 entry as InappPurchaseSucceedEvent. The two
            // match only while the list is unchanged between the calls.
            DataItemHeroin item = (DataItemHeroin)itemPackageHeroinDatas[itemPackageHeroinDatas.Count - 2];

            // 업데이트 전송
            if (Singleton<EventManager>.Instance.ActionHeroinChangeDress != null)
            {
                Singleton<EventManager>.Instance.ActionHeroinChangeDress();
            }

            if (Singleton<EventManager>.Instance.ActionBuyHeroinItem != null)
            {
                Singleton<EventManager>.Instance.ActionBuyHeroinItem();
            }

            // Opens the share popup for the package's body item with the character code g1. It is
            // added through AddWaitLayerForCurrentScene, unlike the other popups here.
            TwitterShare.SetData("g1", item.body.item_code, item.name, item.body.name, item.body.desc);
            BCSceneManager.Instance.AddWaitLayerForCurrentScene(TwitterShare);
            
        }
       

        if (Singleton<EventManager>.Instance.ActionGoldRefresh != null)
        {
            Singleton<EventManager>.Instance.ActionGoldRefresh();
        }

        if (Singleton<EventManager>.Instance.ActionItemBuy != null)
        {
            Singleton<EventManager>.Instance.ActionItemBuy();
        }

    }

    IEnumerator IntroAnimation()
    {
        // Each intro object is active only while its coroutine runs. User data and purchases are
        // initialised only after the policy step finishes.
        IntroBrand7Day.gameObject.SetActive(true);
        yield return StartCoroutine(IntroBrand7Day.BrandAnimation());
        IntroBrand7Day.gameObject.SetActive(false);

        IntroPolicy.gameObject.SetActive(true);
        yield return StartCoroutine(IntroPolicy.StartPolicyCheck());
        IntroPolicy.gameObject.SetActive(false);

        Singleton<UserInfoManager>.Instance.InitUserData();

        SA.Common.Pattern.Singleton<BecomeInappManager>.Instance.Init();

        // 에셋번들 체크
        string[] downloadFiles = Strings.getAssetBundleFiles();
        // If any file is not cached at ASSETBUNDLE_VERSION, the download layer is added, and
        // RemoveLayer pushes Main once that layer is removed. Otherwise AssetBundleDownload still
        // runs and Main is pushed right away.
        if (Singleton<AssetBundleManager>.Instance.isCashedFileArray(downloadFiles, Integers.ASSETBUNDLE_VERSION) == false)
        {
            AddLayer(AssetDownload);
            AssetDownload.AssetBundleDownload(downloadFiles);
        }
        else
        {
            AssetDownload.AssetBundleDownload(downloadFiles);
            BCSceneManager.Instance.Action(BCSceneManager.ACTION.ACTION_PUSH, "Main", null);
        }
    }

    public override void RemoveLayer(BCLayer layer)
    {
        // Removing the download layer is the signal to go on to Main. Every other layer only goes
        // through the base removal.
        base.RemoveLayer(layer);

        // 에셋번들
        if (System.Object.Equals(layer, AssetDownload) == true)
        {
            BCSceneManager.Instance.Action(BCSceneManager.ACTION.ACTION_PUSH, "Main", null);
        }
    }

    void SceneChangeStart(string sceneName)
    {
        // All audio stops before the fade starts, so nothing from the old scene plays into the new
        // one.
        Singleton<AudioManager>.Instance.StopAll();
        // The same FADE_DURATION, so the scene switches only once the screen has gone dark.
        BCSceneManager.Instance.sceneChageStartDelay = FADE_DURATION;

        StartCoroutine(FadeIn());
    }

    
    void SceneChangeEnd(string sceneName)
    {
        // Sets the music and banner for each scene. Contest and Epilogue play a one-shot effect
        // instead of music. Talk and Prologue stop the music, and Prologue hides the banner.
        // Unlisted scene names change neither the music nor the banner, but FadeOut still runs for
        // every scene.
        switch (sceneName)
        {
            case "Main":
                {
                    Singleton<AudioManager>.Instance.PlayMusic("bgm_IntroMain");
                    SA.Common.Pattern.Singleton<BecomeAdPlugin>.Instance.showBannerMain(BC21ADLib.IsClosedADFront, BC21ADLib.IsActiveADMid);
                    break;
                }
            case "Room":
                {
                    Singleton<AudioManager>.Instance.PlayMusic("bgm_Room");
                    SA.Common.Pattern.Singleton<BecomeAdPlugin>.Instance.showBannerInGame(BC21ADLib.IsClosedADFront, BC21ADLib.IsActiveADMid);
                    break;
                }
            case "Album":
                {
                    Singleton<AudioManager>.Instance.PlayMusic("bgm_TurnoffGallery");
                    SA.Common.Pattern.Singleton<BecomeAdPlugin>.Instance.showBannerInGame(BC21ADLib.IsClosedADFront, BC21ADLib.IsActiveADMid);
                    break;
                }
            case "Ending":
                {
                    Singleton<AudioManager>.Instance.PlayMusic("bgm_TurnoffGallery");
                    SA.Common.Pattern.Singleton<BecomeAdPlugin>.Instance.showBannerInGame(BC21ADLib.IsClosedADFront, BC21ADLib.IsActiveADMid);
                    break;
                }
            case "PowerOff":
                {
                    Singleton<AudioManager>.Instance.PlayMusic("bgm_TurnoffGallery");
                    SA.Common.Pattern.Singleton<BecomeAdPlugin>.Instance.showBannerInGame(BC21ADLib.IsClosedADFront, BC21ADLib.IsActiveADMid);
                    break;
                }
            case "Contest":
                {
                    Singleton<AudioManager>.Instance.Play("effect_12");
                    SA.Common.Pattern.Singleton<BecomeAdPlugin>.Instance.showBannerInGame(BC21ADLib.IsClosedADFront, BC21ADLib.IsActiveADMid);
                    break;
                }
            case "Epilogue":
                {
                    Singleton<AudioManager>.Instance.Play("effect_14");
                    SA.Common.Pattern.Singleton<BecomeAdPlugin>.Instance.showBannerInGame(BC21ADLib.IsClosedADFront, BC21ADLib.IsActiveADMid);
                    break;
                }
            case "Talk":
                {
                    Singleton<AudioManager>.Instance.StopMusic();
                    SA.Common.Pattern.Singleton<BecomeAdPlugin>.Instance.showBannerInGame(BC21ADLib.IsClosedADFront, BC21ADLib.IsActiveADMid);
                    break;
                }
            case "Prologue":
                {
                    Singleton<AudioManager>.Instance.StopMusic();
                    SA.Common.Pattern.Singleton<BecomeAdPlugin>.Instance.hideBanner();
                    break;
                }
        }

        StartCoroutine(FadeOut());

    }

    public IEnumerator FadeIn()
    {
        // The tween is skipped when the overlay is already active, so a fade that is already
        // showing does not restart from transparent. The 0.35 s wait runs either way.
        if (false == FadeInOut.activeSelf)
        {
            TweenAlpha FadeInOutPanel = TweenAlpha.Begin(FadeInOut, SceneBase.FADE_DURATION, 1f);
            FadeInOutPanel.from = 0f;
            yield return new WaitForEndOfFrame();
            FadeInOut.SetActive(true);
        }
        yield return new WaitForSeconds(0.35f);
    }

    public IEnumerator FadeOut()
    {
        TweenAlpha FadeInOutPanel = TweenAlpha.Begin(FadeInOut, SceneBase.FADE_DURATION, 0f);
        FadeInOutPanel.from = 1f;
        yield return new WaitForSeconds(0.35f);
        // The overlay is deactivated after the fade. That inactive state is what lets the next
        // FadeIn start its tween.
        FadeInOut.SetActive(false);
    }

    /// <summary>
    /// Assigned in Start and null until then.
    /// </summary>
    static SceneBase sm_Instance;
    public static SceneBase Instance { get { return sm_Instance; } set { sm_Instance = value; } }


    #region 게임 종료시

    void Exit()
    {
        BC21ADLib.ReqADEnd();
    }
    #endregion ========================

    #region 게임 리셋

    public void GameReset()
    {
        // Loads the prefab on every call and places a fresh copy under Layers at unit scale. The
        // prefab must have a BCLayer component for it to be added as a layer.
        GameObject resource = Resources.Load("Prefab/GameReset") as GameObject;
        GameObject obj = GameObject.Instantiate(resource);
        obj.transform.parent = Layers.transform;
        obj.transform.localScale = new Vector3(1f, 1f, 1f);

        BCSceneManager.Instance.AddLayerForCurrentScene(obj.GetComponent<BCLayer>());
    }

    #endregion ================
    
    //=====================================================================//
    #region 베큠 애드 브릿지 함수


    public void showToast(string message)
    {
        // Calls the Android plugin method by its name string, passing the message.
        BecomeAdPlugin.Android.Call("showToast", message);
    }

    void dismissAlert()
    {
        IOSNativePopUpManager.dismissCurrentAlert();
    }

    // 쿠폰 보상 팝업창
    public void openPopup_CouponReward(string message)
    {
        // Each call creates a new copy of the coupon popup template under Layers, centred at unit
        // scale. The copy is added to the current scene's SceneBase before its text and button are
        // set.
        LayerCouponReward obj = Instantiate(MessageBoxCouponReward);
        obj.transform.SetParent(Layers.transform);
        obj.transform.localScale = new Vector3(1f, 1f, 1f);
        obj.transform.localPosition = new Vector3(0f, 0f, 0f);
        obj.gameObject.SetActive(true);
        BCSceneManager.Instance.CurrentScene().scene.GetComponent<SceneBase>().AddLayer(obj);
        obj.SetMessage(message);
        obj.ShowOneButton("확인");
    }
    #endregion ================
}
