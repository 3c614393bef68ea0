/*
 * One row for a man's likeability: SetData fills name, details, icon and ending markers, and
 * SetDataWidthAnimation rolls the percent label. While enabled, each number the label rolls
 * through also sets the progress bar, so the bar moves with the text.
 */
using UnityEngine;

public class UILikeabilityItem : MonoBehaviour
{
    public UILabel LabelName;
    public UILabel LabelDesc;
    public UISprite SpriteIcon;
    public NRollingLabel LabelPercent;
    public UIProgressBar ProgressPercent;

    public GameObject HappyEndding;
    public GameObject BadEndding;

    public GameObject ObjectLock;

    public float Max;
    
    private DataMan _data;

    void Start()
    {
        LabelPercent.SetNumber(0);
        ProgressPercent.value = 0.0f;
    }

    void OnEnable()
    {
        LabelPercent.UpdateNumber += UpdateNumber;
    }

    void OnDisable()
    {
        LabelPercent.UpdateNumber -= UpdateNumber;
    }

    void UpdateNumber(float value)
    {
        // With Max 100 a rolled value of 45 gives 0.45.
        ProgressPercent.value = value / Max;
    }

    public void SetName(string name)
    {
        LabelName.text = name;
    }

    public void SetData(DataMan data, bool IsShowEnddingCheck = false)
    {
        _data = data;

        // The sprite suffix is one-based: index 0 uses suffix 1.
        SpriteIcon.spriteName = string.Format("box_love_p3_character{0}", data.index + 1);
        LabelName.text = _data.info.name;
        LabelDesc.text = string.Format("{0} / {1} / {2}", _data.info.age, _data.info.height, _data.info.job);
        ProgressPercent.value = 0.0f;
        LabelPercent.SetNumber(0);

        // Ending markers change only for an unlocked man; for a locked one they keep whatever
        // state they had.
        if (!Singleton<UserInfoManager>.Instance.GetManLocked(_data.index))
        {
            if (IsShowEnddingCheck)
            {
                if (Singleton<UserInfoManager>.Instance.IsHappyEnding(_data.index))
                {
                    HappyEndding.SetActive(true);
                    BadEndding.SetActive(false);
                }
                else
                {
                    HappyEndding.SetActive(false);
                    BadEndding.SetActive(true);
                }
            }
            else
            {
                HappyEndding.SetActive(false);
                BadEndding.SetActive(false);
            }
        }
    }

    /// <summary>
    /// Needs SetData first for _data and a nonzero Max, since UpdateNumber divides by it. A locked
    /// man gets the localized unknown text and the lock overlay instead of a number, leaving the
    /// bar at the 0 that SetData set.
    /// </summary>
    public void SetDataWidthAnimation(float value)
    {
        if (Max == 0)
        {
            Debug.LogError("please enter a value. [UIRepairLeftItem -> Max]");
            return;
        }

        if (Singleton<UserInfoManager>.Instance.GetManLocked(_data.index))
        {
            ObjectLock.SetActive(true);
            LabelPercent.text = Localization.Get("LABEL_UNKNOWN");
        }
        else
        {
            ObjectLock.SetActive(false);
            LabelPercent.SetRollingNumber(value);
        }
    }
}
