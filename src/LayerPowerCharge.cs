/*
 * Restores power either for a fixed gold price or through a rewarded video, and closes once either
 * path succeeds. StartLayer scales the popup in and shows the price. OnFastCharge checks and
 * deducts that same price, notifies the parent scene, closes, and refreshes gold displays; when
 * gold is short it queues a message box instead. OnShowVideo closes only when the ad plugin
 * reports that it can be used, and otherwise explains why in a message box.
 */
using UnityEngine;


public class LayerPowerCharge : BCLayer
{
    public Animation Anim;
    public UILabel LabelPrice;

    public override void StartLayer()
    {
        base.StartLayer();
        Anim.Play("LayerScaleUp");
        gameObject.SetActive(true);

        // The label shows the same constant that OnFastCharge compares and deducts, so the
        // displayed price matches the charge.
        LabelPrice.text = Integers.GOLD_POWER.ToString();
    }

    public override void EndLayer()
    {
        base.EndLayer();
        gameObject.SetActive(false);
    }

    public void OnFastCharge()
    {
        Singleton<AudioManager>.Instance.Play("effect_1");
        if (Singleton<UserInfoManager>.Instance.GetGold() >= Integers.GOLD_POWER)
        {
            Singleton<UserInfoManager>.Instance.MinusGold(Integers.GOLD_POWER);
            Singleton<AudioManager>.Instance.Play("effect_2");
            // SendMessage looks up OnPowerCharge by name on the parent BCScene with the argument
            // 10, so renaming that handler only shows up as a runtime error, not a compile error.
            GetComponentInParent<BCScene>().SendMessage("OnPowerCharge", 10);
            
            EndLayer();
            if (Singleton<EventManager>.Instance.ActionGoldRefresh != null)
            {
                Singleton<EventManager>.Instance.ActionGoldRefresh();
            }
        }
        else
        {
            SceneBase.Instance.MessageBox.SetMessage(Strings.STRING_ROW_GOLD);
            SceneBase.Instance.MessageBox.ShowOneButton("확인");
            // The message box is queued as a waiting layer for the current scene, and this popup
            // stays open.
            BCSceneManager.Instance.AddWaitLayerForCurrentScene(SceneBase.Instance.MessageBox);
        }

        // This retention event is sent on both branches, whether or not the gold was enough.
        BecomeOfferwallAds.Instance.SendRetention("전력충전_1");
    }

    public void OnShowVideo()
    {
        Singleton<AudioManager>.Instance.Play("effect_1");
        
        if (BecomeAdPlugin.Instance.isUseBecomeAd())
        {
            BecomeVideoAds.Instance.ShowAdmobVideo();
            EndLayer();

            BecomeOfferwallAds.Instance.SendRetention("전력충전_2");
        }
        else
        {
            SceneBase.Instance.MessageBox.SetMessage(Localization.Get("GOLDANDEVENT_LABEL_4"));
            SceneBase.Instance.MessageBox.ShowOneButton("확인");
            BCSceneManager.Instance.AddWaitLayerForCurrentScene(SceneBase.Instance.MessageBox);
        }
    }

    public void OnClose()
    {
        Singleton<AudioManager>.Instance.Play("effect_1");
        EndLayer();
    }
}
