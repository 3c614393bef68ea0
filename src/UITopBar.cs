/*
 * Top bar that shows the gold count, kept current through the EventManager gold-refresh event
 * while enabled, and forwards the back, gold-shop and four offerwall buttons.
 */
using UnityEngine;

public class UITopBar : MonoBehaviour
{
    public UILabel LabelGold;

    public UIButton BtnOfferwall1;
    public UIButton BtnOfferwall2;
    public UIButton BtnOfferwall3;
    public UIButton BtnOfferwall4;
    public UILabel  Label_Ad_Free;

    void OnEnable()
    {
        // update ui
        Singleton<EventManager>.Instance.ActionGoldRefresh += GoldRefresh;
        // Called once on enable so the label is right before any refresh event fires.
        GoldRefresh();
    }

    void OnDisable()
    {
        Singleton<EventManager>.Instance.ActionGoldRefresh -= GoldRefresh;
    }

    void GoldRefresh()
    {
        // Null-checked so bars without a gold label still work.
        if (LabelGold != null)
        {
            LabelGold.text = Singleton<UserInfoManager>.Instance.GetGold().ToString();
        }
    }

    public void OnBack()
    {
        Singleton<AudioManager>.Instance.Play("effect_1");
        BCSceneManager.Instance.Action(BCSceneManager.ACTION.ACTION_POP);
    }

    #region GoldFree Button
    public void OnGold()
    {
        Singleton<AudioManager>.Instance.Play("effect_1");
        // The layer is a shared instance, so its type is set before each add.
        SceneBase.Instance.GoldAndEvent.Type = LayerGoldAndEvent.TYPE.GOLD;
        GetComponentInParent<BCScene>().AddLayer(SceneBase.Instance.GoldAndEvent);
    }

    public void OnGoldFree1()
    {
        // Each OnGoldFreeN only calls the matching ShowOfferwallN.
        BecomeOfferwallAds.Instance.ShowOfferwall1 ();
    }

    public void OnGoldFree2()
    {
        BecomeOfferwallAds.Instance.ShowOfferwall2 ();
    }

    public void OnGoldFree3()
    {
        BecomeOfferwallAds.Instance.ShowOfferwall3 ();
    }

    public void OnGoldFree4()
    {
        BecomeOfferwallAds.Instance.ShowOfferwall4 ();
    }
    #endregion GoldFree Button
    
}
