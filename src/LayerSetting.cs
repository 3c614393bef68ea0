/*
 * Settings popup for music and effect volume that also handles purchase-restore results.
 * StartLayer subscribes to PaymentManager.OnRestoreComplete and loads the saved volumes into the
 * sliders and percentage labels; EndLayer unsubscribes, so restore results are handled only while
 * the popup is open. The slider callbacks snap tiny values to zero, update the label and save the
 * value, and the music slider also refreshes playback. A successful restore grants a package only
 * when it is not already owned.
 */
using UnityEngine;
using System.Collections;
using SA.IOSNative.StoreKit;

public class LayerSetting : BCLayer
{
    public Animation Anim;
    public UISlider SliderBgm;
    public UISlider SliderSound;
    public UILabel LabelBgm;
    public UILabel LabelSound;

    public GameObject Btn_Restore;
    
    private void OnEnable()
    {

    }

    private void OnDisable()
    {

    }

    public override void StartLayer()
    {
        base.StartLayer();
        // This subscription must stay paired with the removal in EndLayer, or the handler would be
        // added again on every opening.
        PaymentManager.OnRestoreComplete += OnRestoreComplete;
        Anim.Play("LayerScaleUp");
        gameObject.SetActive(true);
        SliderBgm.value = Singleton<UserInfoManager>.Instance.GetBgmVolume();
        SliderSound.value = Singleton<UserInfoManager>.Instance.GetSoundVolume();
        // The percentage is truncated, not rounded: 0.456 becomes 45.6, which is shown as "45%".
        LabelBgm.text = string.Format("{0}%", (int)(SliderBgm.value * 100));
        LabelSound.text = string.Format("{0}%", (int)(SliderSound.value * 100));
        RestoreBtnSet();
    }

    public override void EndLayer()
    {
        base.EndLayer();
        PaymentManager.OnRestoreComplete -= OnRestoreComplete;
        gameObject.SetActive(false);
    }


    public void OnBgmValueChange()
    {
        // Values below 0.05 snap to zero, so 0.03 is saved and shown as "0%".
        if (SliderBgm.value < 0.05f)
        {
            SliderBgm.value = 0;
        }
        LabelBgm.text = string.Format("{0}%", (int)(SliderBgm.value * 100));
        Singleton<UserInfoManager>.Instance.SetBgmVolume(SliderBgm.value);
        // Only music is pushed to the AudioManager here; the effect handler below just saves its
        // value.
        Singleton<AudioManager>.Instance.UpdateMusic();
    }

    public void OnSoundValueChange()
    {
        if (SliderSound.value < 0.05f)
        {
            SliderSound.value = 0;
        }
        LabelSound.text = string.Format("{0}%", (int)(SliderSound.value * 100));
        Singleton<UserInfoManager>.Instance.SetSoundVolume(SliderSound.value);
    }

    public void onClickRestore()
    {
    }
    
    private void OnRestoreComplete(SA.IOSNative.StoreKit.RestoreResult res)
    {
        Debug.LogError("OnRestoreComplete res : " + res);
        if (res.IsSucceeded)
        {
            // A restore that succeeds for a package not yet flagged marks it as owned, turns on
            // ad-free, and grants and equips the second-to-last heroine's hair and body if they
            // are missing. It then records that a restore was saved and shows a success popup.
            if (!Singleton<UserInfoManager>.Instance.GetBuyInappId("robot_re_premiumpck_en_10000"))
            {
                Singleton<UserInfoManager>.Instance.SetBuyInappId("robot_re_premiumpck_en_10000", true);
                BecomeAdPlugin.Instance.setAdFree();
                ArrayList items = Singleton<JsonDataManager>.Instance.GetItemHeroinDatas();
                DataItemHeroin Heroin_data = (DataItemHeroin)items[items.Count - 2];
                if (!Singleton<UserInfoManager>.Instance.IsBuyItem(Heroin_data.hair.item_code))
                {
                    Singleton<UserInfoManager>.Instance.AddBuyItem(Heroin_data.hair.item_code);
                    Singleton<UserInfoManager>.Instance.SetHeroinEquipHair(Heroin_data.hair.item_code);
                    Singleton<UserInfoManager>.Instance.AddHeroinDataForItem(Heroin_data.hair);
                }
                if (!Singleton<UserInfoManager>.Instance.IsBuyItem(Heroin_data.body.item_code))
                {
                    Singleton<UserInfoManager>.Instance.AddBuyItem(Heroin_data.body.item_code);
                    Singleton<UserInfoManager>.Instance.SetHeroinEquipDress(Heroin_data.body.item_code);
                    Singleton<UserInfoManager>.Instance.AddHeroinDataForItem(Heroin_data.body);
                }
                Singleton<UserInfoManager>.Instance.SetSaveRestore(true);
                IOSNativePopUpManager.showMessage("Success", Localization.Get("LABEL_REWARD_SUC"));
            }
            else
            {
                // When the package is already flagged, the popup is built from res.Error exactly
                // as in the failure branch, with code 6 mapped to localized failure text and other
                // codes shown raw.
                if(res.Error.Code == 6)
                    IOSNativePopUpManager.showMessage("Fail", Localization.Get("LABEL_REWARD_FAIL"));
                else
                {
                    IOSNativePopUpManager.showMessage("Error: " + res.Error.Code, res.Error.Message);
                }
            }
        }
        else
        {
            if (res.Error.Code == 6)
                IOSNativePopUpManager.showMessage("Fail", Localization.Get("LABEL_REWARD_FAIL"));
            else
            {
                IOSNativePopUpManager.showMessage("Error: " + res.Error.Code, res.Error.Message);
            }
        }
        // The restore button is hidden after every result, whichever branch ran.
        RestoreBtnSet();
    }

    void RestoreBtnSet()
    {
        // Deactivates the button unconditionally, both when the popup opens and after each restore
        // result.
        Btn_Restore.SetActive(false);
    }
    
    public void OnClose()
    {
        Singleton<AudioManager>.Instance.Play("effect_1");
        EndLayer();
    }
    
}
