/*
 * Shows a confirmation layer for one man before a special date: SetData loads his data and the man
 * and heroine items at the same index, then locks or unlocks the next button. OnNext saves the
 * choice, advances the story and refreshes into the Talk scene; Skip and OnClose only close the
 * layer.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class LayerSpecialDateConfirm : BCLayer
{
    public Animation Anim;

    public UIRepairManItem ManItem;
    public UIRepairCostumeItem CostumeItem;

    public UIButton BtnNext;
    public UILabel LabelName;

    public GameObject ObjectLock;

    private int _manIndex;

    /// <summary>
    /// The man data, the man item list and the heroine item list are all read at the same index, so
    /// they must line up one-to-one; an index past any list's end throws.
    /// </summary>
    public void SetData(int manIndex)
    {
        _manIndex = manIndex;

        DataMan dataMan = Singleton<JsonDataManager>.Instance.GetManData(_manIndex);
        ArrayList manItems = Singleton<JsonDataManager>.Instance.GetItemManDatas();
        DataItemMan manItem = (DataItemMan)manItems[_manIndex];

        ArrayList heroinItems = Singleton<JsonDataManager>.Instance.GetItemHeroinDatas();
        DataItemHeroin heroinItem = (DataItemHeroin)heroinItems[_manIndex];

        ManItem.SetData(manItem);
        CostumeItem.SetData(heroinItem);

        LabelName.text = string.Format("< {0} >", dataMan.info.name);

        // Runs last so the lock check reads the _manIndex just stored.
        OnChangeItem();
    }

    public override void StartLayer()
    {
        base.StartLayer();

        Anim.Play("LayerScaleUp");
        gameObject.SetActive(true);
    }

    public override void EndLayer()
    {
        base.EndLayer();
        
        gameObject.SetActive(false);
    }

    public void Skip()
    {
        Singleton<AudioManager>.Instance.Play("effect_1");
        EndLayer();
    }

    /// <summary>
    /// Does not recheck the lock; it relies on OnChangeItem having disabled BtnNext and on SetData
    /// having set _manIndex.
    /// </summary>
    public void OnNext()
    {
        Singleton<AudioManager>.Instance.Play("effect_1");

        // Save
        Singleton<UserInfoManager>.Instance.SetChoiceMan(_manIndex);

        // Set
        Singleton<UserInfoManager>.Instance.SetStoryData(Singleton<UserInfoManager>.Instance.GetStoryDay(), Singleton<UserInfoManager>.Instance.GetStoryStep() + 1, 0);
        // The day stays the same and the step moves on by one, with 0 passed as the third value.
        Singleton<UserInfoManager>.Instance.SetManMemoryClear(_manIndex, Integers.Memory.SPECIAL_DATE_ILLUST, true);

        // Move
        Dictionary<string, object> json = new Dictionary<string, object>();
        // The Talk scene is refreshed without its cover.
        json.Add("isShowCover", false);

        BCSceneManager.Instance.Action(BCSceneManager.ACTION.ACTION_REFRESH, "Talk", json);
    }

    public void OnClose()
    {
        Singleton<AudioManager>.Instance.Play("effect_1");
        EndLayer();
    }

    private void OnChangeItem()
    {
        ArrayList manItems = Singleton<JsonDataManager>.Instance.GetItemManDatas();
        DataItemMan manItem = (DataItemMan)manItems[_manIndex];

        // Both conditions are needed, the man's item bought and the man unlocked; either failing
        // shows the lock overlay.
        if (Singleton<UserInfoManager>.Instance.IsBuyItem(manItem.item_code) && !Singleton<UserInfoManager>.Instance.GetManLocked(_manIndex))
        {
            BtnNext.enabled = true;
            ObjectLock.SetActive(false);
        }
        else
        {
            BtnNext.enabled = false;
            ObjectLock.SetActive(true);
        }
    }
}
