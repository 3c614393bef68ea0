/*
 * Redeems coupon codes for rewards. OnCouponUse normalizes the typed code into four-character dash
 * groups, and checkCoupon sends it to CouponManager only when the network is reachable and a user
 * ID exists. CouponManager answers through its OnReward or OnFailed events, which are subscribed
 * only while the object is enabled. Rewards are granted entry by entry and close the popup, while
 * failures show a toast. The isActionCoupon flag blocks repeat submissions until an early exit, a
 * failure or a reward clears it. EndLayer shows any stored reward message and destroys the object.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;
using SA.IOSNative.StoreKit;

public class LayerPromoCode_Global : BCLayer
{
    public Animation Anim;

    string _userId = "";
    public UILabel LabelCoupon;
    public UIButton BtnUse;
    public GameObject Coupon;
    public GameObject Reward;
    
    string mStr_Coupon = string.Empty;
    /// <summary>
    /// Set by the reward branches and shown as a toast by EndLayer only when not empty. StartLayer
    /// clears it so a message is never carried into a new session.
    /// </summary>
    string reward_msg = "";

    /// <summary>
    /// Maps coupon_idx strings to display names. Reward code looks entries up with rIdx.ToString(),
    /// so a missing key throws inside the reward try block.
    /// </summary>
    private Dictionary<string, string> mDicCoupon;
    private List<xmlCouponData> mListCoupon;

    /// <summary>
    /// True while a code is being checked. OnCouponUse ignores taps until this is reset.
    /// </summary>
    bool isActionCoupon = false;
    
    private void OnEnable()
    {
        // These subscriptions are paired with the removals in OnDisable, so a disabled or
        // destroyed popup stops receiving coupon results.
        Singleton<CouponManager>.Instance.OnReward += getReward;
        Singleton<CouponManager>.Instance.OnFailed += Onfailed;
    }

    private void OnDisable()
    {
        Singleton<CouponManager>.Instance.OnReward -= getReward;
        Singleton<CouponManager>.Instance.OnFailed -= Onfailed;
    }

    //사용
    public void OnCouponUse()
    {
        mStr_Coupon = LabelCoupon.GetComponent<UILabel>().text;
        
        // Empty input returns at once and leaves isActionCoupon untouched.
        if (mStr_Coupon.Equals(string.Empty))
        {
            return;
        }
        if (!isActionCoupon)
        {
            isActionCoupon = true;
            // Dashes are stripped and then reinserted after the fourth and eighth characters, with
            // the third group taking the rest. For example, "ABCDEFGHIJKL" becomes
            // "ABCD-EFGH-IJKL", "AB-CDEF" becomes "ABCD-EF", and "ABC" stays "ABC".
            string raw = mStr_Coupon.Replace("-", string.Empty);
            string format = string.Empty;
            if (raw.Length > 8)
            {
                format = raw.Substring(0, 4) + "-" + raw.Substring(4, 4) + "-" + raw.Substring(8, raw.Length - 8);
            }
            else if (raw.Length > 4)
            {
                format = raw.Substring(0, 4) + "-" + raw.Substring(4, raw.Length - 4);
            }
            else
            {
                format = raw;
            }
            Debug.Log("쿠폰 값 : "+ mStr_Coupon);
            // isActionCoupon stays set from here until checkCoupon exits early or OnReward or
            // OnFailed reports back.
            checkCoupon(format);
        }

    }

    public override void StartLayer()
    {
        base.StartLayer();
        reward_msg = string.Empty;
        Anim.Play("LayerScaleUp");
        Coupon.SetActive(true);
        Reward.SetActive(false);
        gameObject.SetActive(true);
        // The table is built only on this instance's first StartLayer. SceneMain creates a fresh
        // instance for each opening, so the table is loaded once per popup.
        if (mListCoupon == null)
        {
            mListCoupon = new List<xmlCouponData>();
            // Traditional Chinese reads the TW file, and every other language reads the EN file.
            if (Application.systemLanguage.Equals(SystemLanguage.Korean))
            {
                mListCoupon = XmlParser.Read<xmlCouponData>("Xml/EN/coupon_reward");
            }
            else if (Application.systemLanguage.Equals(SystemLanguage.English))
            {
                mListCoupon = XmlParser.Read<xmlCouponData>("Xml/EN/coupon_reward");
            }
            else if (Application.systemLanguage.Equals(SystemLanguage.ChineseTraditional))
            {
                mListCoupon = XmlParser.Read<xmlCouponData>("Xml/TW/coupon_reward");
            }
            else
            {
                mListCoupon = XmlParser.Read<xmlCouponData>("Xml/EN/coupon_reward");
            }
            mDicCoupon = new Dictionary<string, string>();
            for(int i = 0; i < mListCoupon.Count; ++i)
            {
                // Dictionary.Add throws ArgumentException if two rows share a coupon_idx.
                mDicCoupon.Add(mListCoupon[i].coupon_idx, mListCoupon[i].coupon_name);
            }
        }
    }

    //쿠폰 사용(검증)
    public void checkCoupon(string code)
    {
        // With no network, the flag is cleared and a toast is shown without sending any request.
        if (Application.internetReachability == NetworkReachability.NotReachable)
        {
            isActionCoupon = false;
            SceneBase.Instance.showToast(Localization.Get("LABEL_COU_2"));
        }
        else
        {
            if (Singleton<CouponID>.Instance.UserID == "")
            {
                isActionCoupon = false;
                // An empty user ID blocks the request, and the flag is cleared so the user can try
                // again.
                SceneBase.Instance.showToast(Localization.Get("LABEL_COU_1"));
                return;
            }
            Debug.Log("CouponID.Instance.UserID : " + Singleton<CouponID>.Instance.UserID);
            // The result is reported through the OnReward or OnFailed handlers subscribed in
            // OnEnable.
            Singleton<CouponManager>.Instance.CouponCheck(code);
        }
    }

    private void getReward(CouponServerData.Reward[] rewards)
    {
        // Grants each reward in array order through the single-reward overload below.
        for(int i = 0, count = rewards.Length; i < count; ++i)
        {
            getReward(rewards[i]);
        }
    }
    //보상지급
    private void getReward(CouponServerData.Reward reward)
    {
        int rIdx = reward.compIdx;//아이템 인덱스
        // The count is kept as a string so it can go straight into messages, and it is parsed back
        // to int wherever gold is added.
        string rCnt = reward.compCnt.ToString();//보상갯수
        Debug.Log("rIdx : " + rIdx);
        try
        {
            // Index 0 adds compCnt gold, and the message shows that amount.
            if (rIdx == 0)   //0번이면 골드입니다.
            {
                Singleton<UserInfoManager>.Instance.AddGold(int.Parse(rCnt));
                reward_msg = string.Format(Localization.Get("LABEL_COU_6"), rCnt);
                if (Singleton<EventManager>.Instance.ActionGoldRefresh != null)
                {
                    Singleton<EventManager>.Instance.ActionGoldRefresh();
                }
            }
            else if (rIdx == 1000)
            {
                // Index 1000 marks an in-app purchase as owned, turns on ad-free, adds gold and
                // shows a toast immediately as well as storing reward_msg. If the dictionary has
                // no "1000" key, the throw comes after the purchase flag is already set.
                Singleton<UserInfoManager>.Instance.SetBuyInappId("robot_re_doublepck_en_5000", true);
                SceneBase.Instance.showToast(string.Format(Localization.Get("LABEL_COU_6"), mDicCoupon[rIdx.ToString()]));
                BecomeAdPlugin.Instance.setAdFree();
                Singleton<UserInfoManager>.Instance.AddGold(int.Parse(rCnt));
                reward_msg = string.Format(Localization.Get("LABEL_COU_6"), mDicCoupon[rIdx.ToString()]);
                if (Singleton<EventManager>.Instance.ActionGoldRefresh != null)
                {
                    Singleton<EventManager>.Instance.ActionGoldRefresh();
                }
            }
            else if (rIdx == 1001)  //프리미엄패키지
            {
                ArrayList items = Singleton<JsonDataManager>.Instance.GetItemHeroinDatas();
                // Index 1001 uses the second-to-last heroine entry, granting its hair and body
                // only if they are not yet owned, then adds gold, turns on ad-free and marks a
                // premium in-app purchase as owned.
                DataItemHeroin Heroin_data = (DataItemHeroin)items[items.Count - 2];
                if (!Singleton<UserInfoManager>.Instance.IsBuyItem(Heroin_data.hair.item_code))
                {
                    Singleton<UserInfoManager>.Instance.AddBuyItem(Heroin_data.hair.item_code);
                    Singleton<UserInfoManager>.Instance.AddHeroinDataForItem(Heroin_data.hair);
                }
                if (!Singleton<UserInfoManager>.Instance.IsBuyItem(Heroin_data.body.item_code))
                {
                    Singleton<UserInfoManager>.Instance.AddBuyItem(Heroin_data.body.item_code);
                    Singleton<UserInfoManager>.Instance.AddHeroinDataForItem(Heroin_data.body);
                }
                Singleton<UserInfoManager>.Instance.AddGold(int.Parse(rCnt));
                BecomeAdPlugin.Instance.setAdFree();

                Singleton<UserInfoManager>.Instance.SetBuyInappId("robot_re_premiumpck_en_10000", true);
                reward_msg = string.Format(Localization.Get("LABEL_COU_7"), mDicCoupon[rIdx.ToString()]);
                if (Singleton<EventManager>.Instance.ActionGoldRefresh != null)
                {
                    Singleton<EventManager>.Instance.ActionGoldRefresh();
                }
            }
            else if (rIdx == 1002)
            {
                // Indices 1002 through 1005 each add gold, turn on ad-free and show the reward's
                // table name.
                Singleton<UserInfoManager>.Instance.AddGold(int.Parse(rCnt));
                BecomeAdPlugin.Instance.setAdFree();
                reward_msg = string.Format(Localization.Get("LABEL_COU_7"), mDicCoupon[rIdx.ToString()]);
                if (Singleton<EventManager>.Instance.ActionGoldRefresh != null)
                {
                    Singleton<EventManager>.Instance.ActionGoldRefresh();
                }
            }
            else if (rIdx == 1003)
            {
                Singleton<UserInfoManager>.Instance.AddGold(int.Parse(rCnt));
                BecomeAdPlugin.Instance.setAdFree();
                reward_msg = string.Format(Localization.Get("LABEL_COU_7"), mDicCoupon[rIdx.ToString()]);
                if (Singleton<EventManager>.Instance.ActionGoldRefresh != null)
                {
                    Singleton<EventManager>.Instance.ActionGoldRefresh();
                }
            }
            else if (rIdx == 1004)
            {
                Singleton<UserInfoManager>.Instance.AddGold(int.Parse(rCnt));
                BecomeAdPlugin.Instance.setAdFree();
                reward_msg = string.Format(Localization.Get("LABEL_COU_7"), mDicCoupon[rIdx.ToString()]);
                if (Singleton<EventManager>.Instance.ActionGoldRefresh != null)
                {
                    Singleton<EventManager>.Instance.ActionGoldRefresh();
                }
            }
            else if (rIdx == 1005)
            {
                Singleton<UserInfoManager>.Instance.AddGold(int.Parse(rCnt));
                BecomeAdPlugin.Instance.setAdFree();
                reward_msg = string.Format(Localization.Get("LABEL_COU_7"), mDicCoupon[rIdx.ToString()]);
                if (Singleton<EventManager>.Instance.ActionGoldRefresh != null)
                {
                    Singleton<EventManager>.Instance.ActionGoldRefresh();
                }
            }
            else
            {
                string sbStr = rIdx.ToString();
                // Any other index is decoded from its digits: the first three characters choose
                // the category, and the last digit, or the last two for heroines, choose the item.
                // For example, 10021 gives prefix "100", heroine 2 and part 1, which is the body;
                // 2003 gives prefix "200" and man item 3. An index shorter than three digits makes
                // Substring throw, and the catch below handles it.
                string sbStrSub = rIdx.ToString().Substring(0, 3);
                string index = string.Empty;
                string detailIndex = string.Empty;
                Debug.LogError("item_Idx : " + sbStr + "/  sbStrSub : " + sbStrSub + "/  (sbStr.Length - 2) : " + sbStr[sbStr.Length - 2] + "/  (sbStr.Length - 1) : " + sbStr[sbStr.Length - 1]);

                // The heroine category checks only digits 0 (hair) and 1 (body). Any other last
                // digit grants nothing.
                if (sbStrSub.Equals("100"))
                {
                    //heroin
                    index = sbStr[sbStr.Length - 2].ToString();
                    int heroin = int.Parse(index);
                    detailIndex = sbStr[sbStr.Length - 1].ToString();
                    int detail = int.Parse(detailIndex);
                    //detail -> 0은 머리, 1은 몸
                    ArrayList items = Singleton<JsonDataManager>.Instance.GetItemHeroinDatas();
                    // An out-of-range heroine digit throws here, and the catch closes the popup.
                    DataItemHeroin Heroin_data = (DataItemHeroin)items[heroin];
                    if (detail == 0 && !Singleton<UserInfoManager>.Instance.IsBuyItem(Heroin_data.hair.item_code))
                    {
                        Singleton<UserInfoManager>.Instance.AddBuyItem(Heroin_data.hair.item_code);
                        Singleton<UserInfoManager>.Instance.AddHeroinDataForItem(Heroin_data.hair);
                        reward_msg = string.Format(Localization.Get("LABEL_COU_7"), mDicCoupon[rIdx.ToString()]);
                    }
                    if (detail == 1 && !Singleton<UserInfoManager>.Instance.IsBuyItem(Heroin_data.body.item_code))
                    {
                        Singleton<UserInfoManager>.Instance.AddBuyItem(Heroin_data.body.item_code);
                        Singleton<UserInfoManager>.Instance.AddHeroinDataForItem(Heroin_data.body);
                        reward_msg = string.Format(Localization.Get("LABEL_COU_7"), mDicCoupon[rIdx.ToString()]);
                    }
                }
                if (sbStrSub.Equals("200"))
                {
                    //Man
                    detailIndex = sbStr[sbStr.Length - 1].ToString();
                    int detail = int.Parse(detailIndex);
                    ArrayList items = Singleton<JsonDataManager>.Instance.GetItemManDatas();
                    DataItemMan Man_data = (DataItemMan)items[detail];
                    if (!Singleton<UserInfoManager>.Instance.IsBuyItem(Man_data.item_code))
                    {
                        Singleton<UserInfoManager>.Instance.AddBuyItem(Man_data.item_code);
                        reward_msg = string.Format(Localization.Get("LABEL_COU_7"), mDicCoupon[rIdx.ToString()]);
                    }
                }
                if (sbStrSub.Equals("300"))
                {
                    //Chip
                    detailIndex = sbStr[sbStr.Length - 1].ToString();
                    int detail = int.Parse(detailIndex);
                    ArrayList items = Singleton<JsonDataManager>.Instance.GetItemChipDatas();
                    DataItemChip Chip_data = (DataItemChip)items[detail];
                    if (!Singleton<UserInfoManager>.Instance.IsBuyItem(Chip_data.item_code))
                    {
                        Singleton<UserInfoManager>.Instance.AddBuyItem(Chip_data.item_code);
                        reward_msg = string.Format(Localization.Get("LABEL_COU_7"), mDicCoupon[rIdx.ToString()]);
                    }
                }
                if (sbStrSub.Equals("400"))
                {
                    //Pic
                    detailIndex = sbStr[sbStr.Length - 1].ToString();
                    int detail = int.Parse(detailIndex);
                    if (!Singleton<UserInfoManager>.Instance.IsBuyItem(string.Format("Answer_{0}", detail)))
                    {
                        Singleton<UserInfoManager>.Instance.AddBuyItem(string.Format("Answer_{0}", detail));
                        reward_msg = string.Format(Localization.Get("LABEL_COU_7"), mDicCoupon[rIdx.ToString()]);
                    }
                }
            }

            // This runs after every branch, including ones that granted nothing. In that case
            // EndLayer shows a toast only if an earlier reward already set reward_msg.
            isActionCoupon = false;
            EndLayer();

        }
        catch (Exception e)
        {
            // Any exception, such as a missing dictionary key, a bad list index or a short index
            // string, clears the flag and closes the popup, but steps already applied before the
            // throw are kept.
            isActionCoupon = false;
            EndLayer();
            Debug.LogError("Popup_Coupon 지급보상 에러 : " + e);
        }


    }

    private void Onfailed(string code, string des)
    {
        // The default toast shows the server's description followed by its code in parentheses.
        string message = string.Format("{0}\n({1})", des, code);
        Debug.Log(message);

        // Three specific server codes are swapped for localized text, and every other code keeps
        // the raw message.
        if (code == "CUA")   //서버에서 이미 사용한 쿠폰인지 확인
        {
            message = Localization.Get("LABEL_COU_3");
        }

        if (code == "IC")   //사용된 쿠폰이 사용가능한지 확인
        {
            message = Localization.Get("LABEL_COU_4");
        }

        if (code == "CUBU")   //유저쿠폰 사용갯수 확인
        {
            message = Localization.Get("LABEL_COU_5");
        }
        // Clearing the flag lets the user submit another code without reopening the popup.
        isActionCoupon = false;
        SceneBase.Instance.showToast(message);
    }

    private void getGold(int gold)
    {
        // Only refreshes gold displays, and the gold argument is not read.
        if (Singleton<EventManager>.Instance.ActionGoldRefresh != null)
        {
            Singleton<EventManager>.Instance.ActionGoldRefresh();
        }
    }

    private void getItem(string itemID)
    {
        Debug.Log("아이템 지급 : "+ itemID);
    }

    private void getItem(int set_index, int item_index)
    {
        
    }

    /// <summary>
    /// Shows any pending reward message and then destroys the object rather than hiding it.
    /// Destroying it triggers OnDisable, which unsubscribes from CouponManager.
    /// </summary>
    public override void EndLayer()
    {
        base.EndLayer();
        if (!reward_msg.Equals(string.Empty))
        {
            SceneBase.Instance.showToast(reward_msg);
        }
        Destroy(gameObject);
    }

    public void OnClose()
    {
        Singleton<AudioManager>.Instance.Play("effect_1");
        EndLayer();
    }
}
