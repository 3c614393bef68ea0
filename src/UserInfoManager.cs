/*
 * Keeps the player's saved game state, such as gold, story position, heroine stats, owned items,
 * equipment, character locks and settings, as entries in SecurityPlayerPrefs read and written
 * through the typed GetSecurity and SetSecurity wrappers. Every setter saves right after writing,
 * and every getter passes its own default for a missing key. Many keys are built by appending an
 * index, item code or file name to a Strings prefix, so one prefix holds a whole family of
 * entries. A few methods do more than store: item data feeds stats and points, the offerwall
 * counter and body-temperature checks grant rewards and queue popups, and GameReset clears the
 * per-playthrough entries.
 */
using UnityEngine;
using System.Collections;


public class UserInfoManager : Singleton<UserInfoManager>
{
    /// <summary>
    /// Key for the restore flag, used directly instead of being built from a Strings prefix.
    /// </summary>
    public string RESTORE = "resotre_";

    /// <summary>
    /// The body runs once per saved profile: USERINFO_INIT defaults to false, so the first call
    /// locks man 5 and sets the flag, and later calls do nothing until that key is deleted.
    /// </summary>
    public void InitUserData()
    {
        //남성 초기화
        if (!this.GetSecurityBool(Strings.USERINFO_INIT, false))
        {
            // Man 5 starts locked; CheckManFive unlocks him once the summed body temperature
            // reaches 24.
            SetManLocked(5, true);
            // The flag is written after the lock, so if the lock write fails to happen the next
            // call still retries it.
            SetSecurityBool(Strings.USERINFO_INIT, true);
        }
    }

    #region BecomeStore

    /// <summary>
    /// Subscribes to the purchase-list callback whenever the component is enabled, so each list it
    /// returns is copied into the per-product flags.
    /// </summary>
    void OnEnable()
    {
        SA.Common.Pattern.Singleton<BecomeInappManager>.Instance.GetPurchasesListSuccess += ReturnPurchasesData;
    }

    void OnDisable()
    {

    }

    /// <summary>
    /// Marks each returned product id as bought through SetBuyInappId; ids absent from the list
    /// keep their current flag, so this only adds purchases, and an empty array changes nothing.
    /// </summary>
    void ReturnPurchasesData(string[] productIdList)
    {
        for (int i = 0; i < productIdList.Length; i++)
        {
                Instance.SetBuyInappId( productIdList[i], true ) ;
        }
    }
    #endregion

    #region Heroin Data
    /// <summary>
    /// Applies an item's bonuses: a stat_index at or above MAX_STAT_COUNT adds add_stat to every
    /// stat, -1 adds to none, and any other value adds to that one stat. For example, if
    /// MAX_STAT_COUNT were 4, stat_index 9 with add_stat 2 adds 2 to stats 0 to 3. A man_index
    /// other than -1 also adds add_point to that man's bonus points.
    /// </summary>
    public void AddHeroinDataForItem(DataItemHeroin.Item item)
    {
        if (item.stat_index >= Integers.MAX_STAT_COUNT)
        {
            for (int i = 0; i < Integers.MAX_STAT_COUNT; i++)
            {
                AddHeroinStat(i, item.add_stat);
            }
        }
        else if (item.stat_index != -1)
        {
            AddHeroinStat(item.stat_index, item.add_stat);
        }

        if (item.man_index != -1)
        {
            AddManAddPoint(item.man_index, item.add_point);
        }
    }
    #endregion

    #region Common
    /// <summary>
    /// Clears the per-playthrough entries for a new game. Entries it does not touch, such as gold,
    /// heroine stats, bought items, man locks, man bonus points, body-temperature checks, endings
    /// and settings, carry over into the next game.
    /// </summary>
    public void GameReset()
    {
        // stroy clear
        SetStoryData(0, 0);
        //heroin name
        SetHeroinName("???");
        //heroin power
        SetHeroinPower(100);
        //contest value
        SetContestValue(0);
        //n1 level
        SetN1Level(0);
        //story background
        SetStoryBackgroundFile(string.Empty);
        //choice man
        SetChoiceMan(-1);

        int i;
        // Resets points for man indexes 0 to 5; the count of six is fixed here rather than read
        // from data.
        for (i = 0; i < 6; i++)
        {
            SetManPoint(i, 0);
        }

        // quest
        ArrayList dataObjs = JsonDataManager.Instance.GetQuestDatas();
        // Only quests present in the loaded JSON data get their fail flag cleared, keyed by each
        // quest's tag.
        for (int j = 0; j < dataObjs.Count; j++)
        {
            DataQuest dataQuest = (DataQuest)dataObjs[j];
            SetQuestFailCheck(dataQuest.tag, false);
        }

        SetPrologue(false);

        // Clears the popup flag for each day listed in LOVECHECK_AUTO_DAY so those popups can show
        // again.
        for (int j = 0; j < Integers.LOVECHECK_AUTO_DAY.Length; j++)
        {
            int day = Integers.LOVECHECK_AUTO_DAY[j];
            UserInfoManager.Instance.SetLoveCheckAutoPopup(day, false);
        }

        //for clear
        SetHeroinEquipHair(string.Empty);
        // Empty hair and dress codes make the file-name getters fall back to g1_hair_1 and
        // g1_set_1.
        SetHeroinEquipDress(string.Empty);
        // Only the acc_4 and acc_5 accessory flags are cleared; any other accessory flag set
        // through SetHeroinEquipAcc stays as it is.
        SetHeroinEquipAcc("acc_4", false);
        SetHeroinEquipAcc("acc_5", false);
    }


    #endregion

    #region Custom Function
    /// <summary>
    /// In each getter the value argument is the default returned when the key has no entry.
    /// </summary>
    public int GetSecurityInt(string key, int value)
    {
        return SecurityPlayerPrefs.GetInt(key, value);
    }

    public string GetSecurityString(string key, string value)
    {
        return SecurityPlayerPrefs.GetString(key, value);
    }

    public float GetSecurityFloat(string key, float value)
    {
        return SecurityPlayerPrefs.GetFloat(key, value);
    }
    
    public long GetSecurityLong(string key, long value)
    {
        return SecurityPlayerPrefs.GetLong(key, value);
    }
    
    /// <summary>
    /// Bools are stored as the strings bool.ToString gives, True or False, and parsed back with
    /// bool.Parse; the default goes through the same conversion, so a missing key yields value,
    /// while a stored string that is not one of those texts makes Parse throw FormatException.
    /// </summary>
    public bool GetSecurityBool(string key, bool value)
    {
        return bool.Parse(SecurityPlayerPrefs.GetString(key, value.ToString()));
    }
    
    /// <summary>
    /// Each setter saves immediately after writing, so every change is persisted at once, at the
    /// cost of one save per call.
    /// </summary>
    public void SetSecurityInt(string key, int value)
    {
        SecurityPlayerPrefs.SetInt(key, value);
        SecurityPlayerPrefs.Save();
    }
    
    public void SetSecurityString(string key, string value)
    {
        SecurityPlayerPrefs.SetString(key, value);
        SecurityPlayerPrefs.Save();
    }
    
    public void SetSecurityFloat(string key, float value)
    {
        SecurityPlayerPrefs.SetFloat(key, value);
        SecurityPlayerPrefs.Save();
    }
    
    
    public void SetSecurityLong(string key, long value)
    {
        SecurityPlayerPrefs.SetLong(key, value);
        SecurityPlayerPrefs.Save();
    }
    
    /// <summary>
    /// Stored as a string so GetSecurityBool can parse it back.
    /// </summary>
    public void SetSecurityBool(string key, bool value)
    {
        SecurityPlayerPrefs.SetString(key, value.ToString());
        SecurityPlayerPrefs.Save();
    }

    /// <summary>
    /// After deletion the next getter call for this key returns its default.
    /// </summary>
    public void deleteKey( string key )
    {
        SecurityPlayerPrefs.DeleteKey(key);
        SecurityPlayerPrefs.Save();
    }
    #endregion

    #region Gold Info
    public int GetGold()
    {
        return GetSecurityInt(Strings.USERINFO_GOLD, 0);
    }

    /// <summary>
    /// Reads the stored gold, adds value and stores the sum; MinusGold does the same with
    /// subtraction, and neither clamps the result.
    /// </summary>
    public void AddGold(int value)
    {
        SetSecurityInt(Strings.USERINFO_GOLD, GetGold() + value);
    }

    public void MinusGold(int value)
    {
        SetSecurityInt(Strings.USERINFO_GOLD, GetGold() - value);
    }
    #endregion

    #region BGM Info
    public float GetBgmVolume()
    {
        // Volume defaults to 1 until a value is stored; the sound volume below works the same way.
        return GetSecurityFloat(Strings.USERINFO_BGM_VOLUME, 1f);
    }

    public void SetBgmVolume(float volume)
    {
        SetSecurityFloat(Strings.USERINFO_BGM_VOLUME, volume);
    }
    #endregion

    #region Sound info
    public float GetSoundVolume()
    {
        return GetSecurityFloat(Strings.USERINFO_SOUND_VOLUME, 1f);
    }

    public void SetSoundVolume(float volume)
    {
        SetSecurityFloat(Strings.USERINFO_SOUND_VOLUME, volume);
    }
    #endregion

    #region tody check Info
    public string GetTodayCheck()
    {
        // Empty until SetTodayCheck stores a date; the text format is whatever the caller passes.
        return GetSecurityString(Strings.USERINFO_TODAY_CHECK, string.Empty);
    }

    public void SetTodayCheck(string date)
    {
        SetSecurityString(Strings.USERINFO_TODAY_CHECK, date);
    }
    #endregion

    #region time check
    /// <summary>
    /// Sums the BODY_TEMP_LIST entries whose index has a true flag from SetBodyTempCheckList. For
    /// example, with list values 10, 8 and 6 and only checks 0 and 2 set, the result is 16; with no
    /// checks set it is 0.
    /// </summary>
    public float GetHeroinBodyTemp()
    {
        float bodyTemp = 0f;
        for( int i = 0; i < Integers.BODY_TEMP_LIST.Length; i ++ )
        {
            if( GetBodyTempCheckList( i ) == true )
            { 
                bodyTemp += Integers.BODY_TEMP_LIST[i];
            }
        }

        return bodyTemp;
    }

    #endregion

    #region Ad Utils
    //on 9/3 Vungle이슈 이벤트 추가
    public void SetSocialEvent(int index, bool value)
    {
        // The index is appended to the prefix, so each index has its own independent flag.
        this.SetSecurityBool(Strings.USERINFO_SOCIAL_EVENT + index, value);
    }

    public bool GetSocialEvent(int index)
    {
        return this.GetSecurityBool(Strings.USERINFO_SOCIAL_EVENT + index, false);
    }
    //the end.
    
    public void SetVideoCount(int value)
    {
        this.SetSecurityInt(Strings.USERINFO_VIDEO_COUNT, value);
    }

    public int GetVideoCount()
    {
        // Defaults to 5 until a count is stored.
        return this.GetSecurityInt(Strings.USERINFO_VIDEO_COUNT, 5);
    }
    #endregion

    #region Man info
    /// <summary>
    /// Locks are stored per man index; GetManLocked returns false for any man never set, so only
    /// men locked explicitly, like man 5 in InitUserData, start locked.
    /// </summary>
    public void SetManLocked(int index, bool value)
    {
        this.SetSecurityBool(Strings.USERINFO_MAN_LOCKED + index, value);
    }

    public bool GetManLocked(int index)
    {
        return this.GetSecurityBool(Strings.USERINFO_MAN_LOCKED + index, false);
    }

    public void SetManMemoryClear(int manIndex, Integers.Memory memoryType, bool value)
    {
        // The key joins the prefix, the man index, an underscore and the enum member's name from
        // ToString, so renaming a Memory member changes the key and earlier flags are no longer
        // found.
        this.SetSecurityBool(Strings.USERINFO_MAN_MEMORY_CLEAR + manIndex + "_" + memoryType, value);
    }

    public bool GetManMemoryClear(int manIndex, Integers.Memory memoryType)
    {
        return this.GetSecurityBool(Strings.USERINFO_MAN_MEMORY_CLEAR + manIndex + "_" + memoryType, false);
    }

    /// <summary>
    /// Adds to the stored bonus points; AddHeroinDataForItem calls this for items whose man_index
    /// is not -1.
    /// </summary>
    public void AddManAddPoint(int index, int value)
    {
        this.SetSecurityInt(Strings.USERINFO_MAN_ADD_POINT + index, GetManAddPoint(index) + value);
    }

    public int GetManAddPoint(int index)
    {
        return this.GetSecurityInt(Strings.USERINFO_MAN_ADD_POINT + index, 0);
    }

    public void SetManEquipItem(int manIndex, string item_code)
    {
        // Converts a zero-based man index to a character code before storing, so index 0 becomes
        // b1 and index 4 becomes b5.
        SetManEquipItem(string.Format("b{0}", (manIndex + 1)), item_code);
    }

    public string GetManEquipItem(int manIndex)
    {
        // Uses the same index-to-code mapping as the setter, so both overloads read and write the
        // same key.
        return GetManEquipItem(string.Format("b{0}", (manIndex + 1)));
    }

    public void SetManEquipItem(string chCode, string item_code)
    {
        this.SetSecurityString(Strings.USERINFO_MAN_EQUIP_DRESS + chCode, item_code);
    }

    public string GetManEquipItem(string chCode)
    {
        return this.GetSecurityString(Strings.USERINFO_MAN_EQUIP_DRESS + chCode, string.Empty);
    }
    #endregion

    #region Heroin Info - Name
    public void SetHeroinName(string value)
    {
        SetSecurityString(Strings.USERINFO_HEROIN_NAME, value);
    }

    public string GetHeroinName()
    {
        // Defaults to ???, the same text GameReset writes.
        return GetSecurityString(Strings.USERINFO_HEROIN_NAME, "???");
    }
    
    // 쿠폰 유저아이디
    public void SetCouponUserId(string value)
    {
        SetSecurityString(Strings.USERINFO_COUPON_ID, value);
    }

    public string GetCouponUserId()
    {
        return GetSecurityString(Strings.USERINFO_COUPON_ID, string.Empty);
    }

    #endregion

    #region Heroin Info - Stat
    /// <summary>
    /// Adds value to the capped reading from GetHeroinStat, not the raw stored number. With
    /// MAX_STAT 100 and stored 95, adding 10 stores 105 but reads as 100; adding 10 again stores
    /// 110.
    /// </summary>
    public void AddHeroinStat(int index, int value)
    {
        SetSecurityInt(Strings.USERINFO_HEROIN_STAT + index, GetHeroinStat(index) + value);
    }

    public int GetHeroinStat(int index)
    {
        // Reads are capped at MAX_STAT even when the stored value is higher.
        return Mathf.Min(Integers.MAX_STAT, GetSecurityInt(Strings.USERINFO_HEROIN_STAT + index, 0));
    }

    public int GetHeroinTotalStat()
    {
        int result = 0;
        // Sums the capped values of stats 0 to MAX_STAT_COUNT minus one.
        for (int i = 0; i < Integers.MAX_STAT_COUNT; ++i)
        {
            result += GetHeroinStat(i);
        }
        return result;
    }
    #endregion

    #region Heroin Stat Name
    public string GetHeroinTotalStatName()
    {
        int totalStat = GetHeroinTotalStat();

        return GetTotalStatName(totalStat);
    }

    /// <summary>
    /// Returns the name paired by index with the first DATAS_STAT_VALUE threshold that totalStat
    /// does not exceed, so thresholds must be ascending. With thresholds 50 and 100, totals 50 and
    /// 80 pick the first and second names, and a total above every threshold gets the last name.
    /// </summary>
    public string GetTotalStatName(int totalStat)
    {
        for (int i = 0; i < Integers.DATAS_STAT_VALUE.Length; i++)
        {
            if (totalStat <= Integers.DATAS_STAT_VALUE[i])
            {
                return Strings.DATAS_STAT_NAME[i];
            }
        }

        return Strings.DATAS_STAT_NAME[Strings.DATAS_STAT_NAME.Length - 1];
    }
    #endregion

    #region Heroin Info - Offerwall
    /// <summary>
    /// Increments the stored use count and grants a reward when the new count is exactly 3 or 6:
    /// the last heroine item entry gives its hair item at 3 and its body item at 6. Counts past 6
    /// grant nothing further.
    /// </summary>
    public void AddOfferwallUseCount()
    {
        int currentCount = GetSecurityInt(Strings.USERINFO_OFFWALL_USE_COUNT, 0);
        SetSecurityInt(Strings.USERINFO_OFFWALL_USE_COUNT, currentCount + 1);

        // Comparing the new count for equality gives each reward once, as the count passes through
        // that value.
        if (currentCount + 1 == 3)
        {
            ArrayList datas = JsonDataManager.Instance.GetItemHeroinDatas();
            // Reward items come from the last entry of the heroine item list.
            DataItemHeroin data = (DataItemHeroin)datas[datas.Count - 1];
            // Each reward is marked bought, applies its stat and point bonuses, and is switched on
            // as an accessory.
            Instance.AddBuyItem(data.hair.item_code);
            Instance.AddHeroinDataForItem(data.hair);
            Instance.SetHeroinEquipAcc(data.hair.item_code, true);
            // Events are null-checked because invoking a delegate with no subscribers would throw.
            if (EventManager.Instance.ActionBuyHeroinItem != null) EventManager.Instance.ActionBuyHeroinItem();
            if (EventManager.Instance.ActionHeroinChangeAcc != null) EventManager.Instance.ActionHeroinChangeAcc();

            SceneBase.Instance.TwitterShare.SetData("g1", data.hair.item_code, data.name, data.hair.name, data.hair.desc);
            // The share layer is queued on the current scene with the reward item's details rather
            // than shown at once.
            BCSceneManager.Instance.AddWaitLayerForCurrentScene(SceneBase.Instance.TwitterShare);
        }
        else if (currentCount + 1 == 6)
        {
            ArrayList datas = JsonDataManager.Instance.GetItemHeroinDatas();
            DataItemHeroin data = (DataItemHeroin)datas[datas.Count - 1];
            Instance.AddBuyItem(data.body.item_code);
            Instance.AddHeroinDataForItem(data.body);
            Instance.SetHeroinEquipAcc(data.body.item_code, true);
            if (EventManager.Instance.ActionBuyHeroinItem != null) EventManager.Instance.ActionBuyHeroinItem();
            if (EventManager.Instance.ActionHeroinChangeAcc != null) EventManager.Instance.ActionHeroinChangeAcc();

            SceneBase.Instance.TwitterShare.SetData("g1", data.body.item_code, data.name, data.body.name, data.body.desc);
            BCSceneManager.Instance.AddWaitLayerForCurrentScene(SceneBase.Instance.TwitterShare);
        }
    }

    public int GetOfferwallUseCount()
    {
        return GetSecurityInt(Strings.USERINFO_OFFWALL_USE_COUNT, 0);
    }


    public int GetHeroinMemory()
    {

        // Story progress as a whole percentage of MAX_DAY, truncated toward zero; the float cast
        // keeps the division from truncating first. Day 7 of 30 gives 23.33, returned as 23.
        return (int)( (float) GetStoryDay() / Integers.MAX_DAY * 100 );
    }
    
    #endregion

    #region Heroin Power
    public void SetHeroinPower(int value)
    {
        SetSecurityInt(Strings.USERINFO_HEROIN_POWER, value);
    }

    public int GetHeroinPower()
    {
        // Defaults to 100, the same value GameReset writes.
        return GetSecurityInt(Strings.USERINFO_HEROIN_POWER, 100);
    }
    #endregion

    #region Heroin Item
    /// <summary>
    /// Writes only when the item is not yet owned, avoiding a redundant save.
    /// </summary>
    public void AddBuyItem(string itemCode)
    {
        if (!IsBuyItem(itemCode))
        {
            SetSecurityBool(Strings.USERINFO_BUY_ITEM + itemCode, true);
        }
    }

    public void RemoveBuyItem(string itemCode)
    {
        if (IsBuyItem(itemCode))
        {
            SetSecurityBool(Strings.USERINFO_BUY_ITEM + itemCode, false);
        }
    }

    public bool IsBuyItem(string itemCode)
    {
        return GetSecurityBool(Strings.USERINFO_BUY_ITEM + itemCode, false);
    }

    public void AddBuyManItem(string itemCode)
    {
        if (!IsBuyManItem(itemCode))
        {
            SetSecurityBool(Strings.USERINFO_BUY_MAN_ITEM + itemCode, true);
        }
    }

    public bool IsBuyManItem(string itemCode)
    {
        return GetSecurityBool(Strings.USERINFO_BUY_MAN_ITEM + itemCode, false);
    }
    #endregion

    #region Equip Hair, Dress
    public void SetHeroinEquipHair(string itemCode)
    {
        SetSecurityString(Strings.USERINFO_EQUIP_HEROIN_HAIR, itemCode);
    }

    public string GetHeroinEquipHair()
    {
        return GetSecurityString(Strings.USERINFO_EQUIP_HEROIN_HAIR, string.Empty);
    }

    /// <summary>
    /// Falls back to g1_hair_1 when no hair is equipped; otherwise JsonDataManager maps the stored
    /// item code to a file name.
    /// </summary>
    public string GetHeroinEquipHairFileName()
    {
        string code = GetHeroinEquipHair();
        if (string.Empty.Equals(code)) return "g1_hair_1";
        else return JsonDataManager.Instance.ItemCodeToFileName(code);
    }

    public void SetHeroinEquipDress(string itemCode)
    {
        SetSecurityString(Strings.USERINFO_EQUIP_HEROIN_DRESS, itemCode);
    }

    public string GetHeroinEquipDress()
    {
        return GetSecurityString(Strings.USERINFO_EQUIP_HEROIN_DRESS, string.Empty);
    }

    /// <summary>
    /// Accessories are separate flags per item code, so several can be on at once, unlike the
    /// single hair and dress strings.
    /// </summary>
    public void SetHeroinEquipAcc(string itemCode, bool value)
    {
        SetSecurityBool(Strings.USERINFO_EQUIP_HEROIN_ACC + itemCode, value);
    }

    public bool GetHeroinEquipAcc(string itemCode)
    {
        return GetSecurityBool(Strings.USERINFO_EQUIP_HEROIN_ACC + itemCode, false);
    }

    public string GetHeroinEquipDressFileName()
    {
        string code = GetHeroinEquipDress();
        if (string.Empty.Equals(code)) return "g1_set_1";
        else return JsonDataManager.Instance.ItemCodeToFileName(code);
    }
    #endregion

    #region Contest Value
    public void SetContestValue(int value)
    {
        SetSecurityInt(Strings.USERINFO_CONTEST_VALUE, value);
    }

    public int GetContestValue()
    {
        return GetSecurityInt(Strings.USERINFO_CONTEST_VALUE, 0);
    }
    #endregion

    #region Stroy Data
    public void SetStoryData(int day, int step, int line = 0)
    {
        SetSecurityString(Strings.USERINFO_STORY_DATA, day + ":" + step + ":" + line);
    }

    public int GetStoryDay()
    {
        // Each story getter reads the whole string, splits on colons and parses its own part; the
        // default 0:0:0 yields 0 when nothing is saved.
        string data = GetSecurityString(Strings.USERINFO_STORY_DATA, "0:0:0");
        string[] split = data.Split(':');

        return int.Parse(split[0]);
    }

    public int GetStoryStep()
    {
        string data = GetSecurityString(Strings.USERINFO_STORY_DATA, "0:0:0");
        string[] split = data.Split(':');

        return int.Parse(split[1]);
    }

    public int GetStoryLine()
    {
        string data = GetSecurityString(Strings.USERINFO_STORY_DATA, "0:0:0");
        string[] split = data.Split(':');

        return int.Parse(split[2]);
    }
    #endregion

    #region N1 Level
    public void SetN1Level(int level)
    {
        SetSecurityInt(Strings.USERINFO_N1_LEVEL, level);
    }

    public int GetN1Level()
    {
        // Reads are capped at 2, so any stored level above 2 is reported as 2.
        return Mathf.Min(GetSecurityInt(Strings.USERINFO_N1_LEVEL, 0), 2);
    }
    #endregion

    #region Story Background
    public void SetStoryBackgroundFile(string fileName)
    {
        SetSecurityString(Strings.USERINFO_STORY_BACKGROUND, fileName);
    }

    public string GetStoryBackgroundFile()
    {
        return GetSecurityString(Strings.USERINFO_STORY_BACKGROUND, string.Empty);
    }
    #endregion

    #region Choice MAN
    public void SetChoiceMan(int manIndex)
    {
        SetSecurityInt(Strings.USERINFO_SET_CHOICE_MAN, manIndex);
    }

    public int GetChoiceMan()
    {
        // -1 means no man is chosen, which is also what GameReset writes.
        return GetSecurityInt(Strings.USERINFO_SET_CHOICE_MAN, -1);
    }
    #endregion

    #region Man Point
    public void SetManPoint(int manIndex, int value)
    {
        SetSecurityInt(Strings.USERINFO_MAN_POINT + manIndex, value);
    }

    public void AddManPoint(int manIndex, int value)
    {
        SetSecurityInt(Strings.USERINFO_MAN_POINT + manIndex, GetManPoint(manIndex) + value);
    }

    public int GetManPoint(int manIndex)
    {
        return GetSecurityInt(Strings.USERINFO_MAN_POINT + manIndex, 0);
    }

    public bool IsHappyEnding(int manIndex)
    {
        // True when the heroine's capped total stat plus this man's points reaches his
        // MAN_ENDING_VALUE entry; total 300 and 50 points against 340 gives 350, a happy ending.
        // Bonus points from AddManAddPoint are not in this sum.
        if (GetHeroinTotalStat() + GetManPoint(manIndex) >= Integers.MAN_ENDING_VALUE[manIndex])
        {
            return true;
        }

        return false;
    }
    #endregion

    #region Time
    public void SetBodyTempCheckList(int index, bool value)
    {
        this.SetSecurityBool(Strings.USERINFO_HEROIN_BODYTEMP + index, value);
        // Every change re-runs CheckManFive, so setting the flag that lifts the total to 24
        // unlocks man 5 at once.
        CheckManFive();
    }

    //온도가 24 이상일 때 준이가 해제.
    public void CheckManFive()
    {
        // The lock test makes the unlock and its message happen once, since later calls find man 5
        // already unlocked.
        if( GetHeroinBodyTemp() >= 24 && GetManLocked( 5 ))
        {
            SetManLocked( 5, false );
            SceneBase.Instance.MessageBox.SetMessage(Localization.Get("LABEL_TEMP_2"));
            SceneBase.Instance.MessageBox.ShowOneButton("확인");
            // The one-button message box is queued on the current scene's wait layers rather than
            // shown directly.
            BCSceneManager.Instance.AddWaitLayerForCurrentScene(SceneBase.Instance.MessageBox);
        }
    }


    public bool GetBodyTempCheckList(int index)
    {
        return this.GetSecurityBool(Strings.USERINFO_HEROIN_BODYTEMP + index, false);
    }

    #endregion

    #region Push on, off
    public void SetPushOnOff(bool value)
    {
        SetSecurityBool(Strings.USERINFO_PUSH_ON_OFF, value);
    }

    public bool GetPushOnOff()
    {
        // Push notifications default to on.
        return GetSecurityBool(Strings.USERINFO_PUSH_ON_OFF, true);
    }
    #endregion

    #region clear prologue
    public void SetPrologue(bool value)
    {
        SetSecurityBool(Strings.USERINFO_PROLOGUE, value);
    }

    public bool GetPrologue()
    {
        return GetSecurityBool(Strings.USERINFO_PROLOGUE, false);
    }

    #endregion

    #region ending type
    public void SetClearEnding(int value)
    {
        SetSecurityInt(Strings.USERINFO_CLEAR_ENDING, value);
    }
    
    public int GetClearEnding()
    {
        return GetSecurityInt(Strings.USERINFO_CLEAR_ENDING, 0);
    }
    #endregion

    #region story play info - for ch
    public void SetStoryDataForCh(int position, int talkIndex)
    {
        // Each position has its own key holding a talk index.
        SetSecurityInt(Strings.USERINFO_STORY_DATA_FOR_CH + position, talkIndex);
    }

    public int GetStoryDataForCh(int position)
    {
        // -1 marks a position with no saved talk index.
        return GetSecurityInt(Strings.USERINFO_STORY_DATA_FOR_CH + position, -1);
    }

    public void SetStoryDataForBgm(string bgm)
    {
        SetSecurityString(Strings.USERINFO_STORY_DATA_FOR_BGM, bgm);
    }

    public string GetStoryDataForBgm()
    {
        return GetSecurityString(Strings.USERINFO_STORY_DATA_FOR_BGM, string.Empty);
    }

    public void SetStoryDataForTag(int tag)
    {
        SetSecurityInt(Strings.USERINFO_STORY_DATA_FOR_TAG, tag);
    }

    public int GetStoryDataForTag()
    {
        return GetSecurityInt(Strings.USERINFO_STORY_DATA_FOR_TAG, 0);
    }

    public void SetStoryDataForTagOn(bool tag)
    {
        SetSecurityBool(Strings.USERINFO_STORY_DATA_FOR_TAG_ON, tag);
    }

    public bool GetStoryDataForTagOn()
    {
        return GetSecurityBool(Strings.USERINFO_STORY_DATA_FOR_TAG_ON, false);
    }

    public void SetQuestFailCheck(int tag, bool value)
    {
        // Fail flags are keyed by quest tag, the same tags GameReset clears.
        SetSecurityBool(Strings.USERINFO_STORY_QUEST_FAIL + tag, value);
    }

    public bool GetQuestFailCheck(int tag)
    {
        return GetSecurityBool(Strings.USERINFO_STORY_QUEST_FAIL + tag, false);
    }
    #endregion

    #region poweroff time
    public void SetPowerOffTime(string time)
    {
        SetSecurityString(Strings.USERINFO_HEROIN_POWEROFF_TIME, time);
    }
    
    public string GetPowerOffTime()
    {
        return GetSecurityString(Strings.USERINFO_HEROIN_POWEROFF_TIME, string.Empty);
    }
    #endregion

    #region buy inapp id info
    public void SetBuyInappId(string inappId, bool value)
    {
        // One flag per product id; ReturnPurchasesData sets these from the purchase list.
        SetSecurityBool(Strings.USERINFO_INAPP_ID + inappId, value);
    }
    
    public bool GetBuyInappId(string inappId)
    {
        return GetSecurityBool(Strings.USERINFO_INAPP_ID + inappId, false);
    }

    public void SetPremiumAutoPopup(bool value)
    {
        SetSecurityBool(Strings.USERINFO_PREMIUM_AUTO_POPUP, value);
    }
    
    public bool GetPremiumAutoPopup()
    {
        // Defaults to true, so the popup stays enabled until turned off.
        return GetSecurityBool(Strings.USERINFO_PREMIUM_AUTO_POPUP, true);
    }

    public void SetLoveCheckAutoPopup(int day, bool value)
    {
        // Keyed by day; GameReset clears the days listed in LOVECHECK_AUTO_DAY.
        SetSecurityBool(Strings.USERINFO_LOVECHECK_AUTO_POPUP + day, value);
    }

    public bool GetLoveCheckAutoPopup(int day)
    {
        return GetSecurityBool(Strings.USERINFO_LOVECHECK_AUTO_POPUP + day, false);
    }
    #endregion



    #region Gold Info
    public void SetContestGold(int gold)
    {
        SetSecurityInt(Strings.USERINFO_CONTEST_GOLD, gold);
    }

    public int GetContestGold()
    {
        return GetSecurityInt(Strings.USERINFO_CONTEST_GOLD, 0);
    }
    #endregion

    #region Review Info
    public void SetReview()
    {
        // This only ever sets the flag to true; deleteKey is the only method here that can remove
        // it.
        SetSecurityBool(Strings.USERINFO_REVIEW, true);
    }

    public bool IsReview()
    {
        return GetSecurityBool(Strings.USERINFO_REVIEW, false); ;
    }
    #endregion

    #region Twitter share info
    public void SetTwitterReward(string filename, bool flag)
    {
        // One reward flag per shared file name.
        SetSecurityBool(Strings.USERINFO_TWITTER_REWARD + filename, flag);
    }

    public bool GetTwitterReward(string filename)
    {
        return GetSecurityBool(Strings.USERINFO_TWITTER_REWARD + filename, false);
    }
    #endregion

    #region Solo mode Info
    public void SetSoloEnding(bool flag)
    {
        SetSecurityBool(Strings.USERINFO_SOLO_ENDING, flag);
    }
    
    public bool GetSoloEnding()
    {
        return GetSecurityBool(Strings.USERINFO_SOLO_ENDING, false);
    }
    #endregion

    #region Fir Start Info
    public void SetFirStart(bool flag)
    {
        SetSecurityBool(Strings.FIR_START, flag);
    }

    public bool GetFirStart()
    {
        return GetSecurityBool(Strings.FIR_START, false);
    }
    #endregion
    //on 9/3
    #region Save Event Play Time Info
    public void setSaveTimeEvent( string user_id)
    {
        SetSecurityString(Strings.TIME_EVET, user_id );
    }

    public string getSaveTimeEvent()
    {
        return GetSecurityString(Strings.TIME_EVET, string.Empty);
    }
    #endregion

    #region restore
    public void SetSaveRestore( bool flag )
    {
        // The key is whatever the RESTORE field holds.
        SetSecurityBool( RESTORE, flag);
    }

    public bool GetSaveRestore()
    {
        return this.GetSecurityBool(RESTORE, false);
    }
    #endregion
}
