/*
 * A quest bubble for one man that opens in one of three states (message, success, fail), each
 * showing its own button and playing QuestLeftOn. Its buttons turn the scene's skip off, chain
 * animations, and on success raise the heroine's body temperature once per man.
 */
using UnityEngine;

public class UIQuestItem : MonoBehaviour
{
    public Animation Anim;

    public UIButton SpriteIcon;

    public UILabel LabelText;

    public GameObject SpritePoint;

    public GameObject TextBar;

    public GameObject BtnOK;

    public GameObject BtnSuccess;

    public GameObject BtnFail;

    private int _manIndex;

    public void SetData(string message, int manIndex)
    {
        _manIndex = manIndex;

        LabelText.text = message;

        // The icon suffix is one-based: index 0 uses suffix 1.
        SpriteIcon.normalSprite = string.Format("btn_p4_quest_1_{0}", manIndex + 1);
    }

    public void ShowMessage()
    {
        // Only the message state plays a sound on opening.
        Singleton<AudioManager>.Instance.Play("effect_5");

        gameObject.SetActive(true);

        BtnOK.SetActive(true);
        BtnSuccess.SetActive(false);
        BtnFail.SetActive(false);

        Anim.Play("QuestLeftOn");
    }

    public void ShowSuccess()
    {
        gameObject.SetActive(true);

        BtnOK.SetActive(false);
        BtnSuccess.SetActive(true);
        BtnFail.SetActive(false);

        Anim.Play("QuestLeftOn");
    }

    public void ShowFail()
    {
        gameObject.SetActive(true);

        BtnOK.SetActive(false);
        BtnSuccess.SetActive(false);
        BtnFail.SetActive(true);

        Anim.Play("QuestLeftOn");
    }

    public void OnTouchIcon()
    {
        Singleton<AudioManager>.Instance.Play("effect_1");
        // Sends false, so touching the bubble turns skip off.
        GetComponentInParent<BCScene>().SendMessage("Skip", false);
        
        // Replays the opening only while the text bar is hidden.
        if (!TextBar.activeSelf)
        {
            Anim.Play("QuestLeftOn");
        }
    }

    public void OnRightOnEnd()
    { 
        
    }

    public void OnLeftOffEnd()
    {
        Anim.Play("QuestPointMove");
    }

    public void OnQuestOK()
    {
        Singleton<AudioManager>.Instance.Play("effect_1");
        GetComponentInParent<BCScene>().SendMessage("Skip", false);

        Anim.Play("QuestRightOff");
    }

    public void OnQuestSuccess()
    {
        Singleton<AudioManager>.Instance.Play("effect_1");

        // Runs once per man, because the check-list flag is set below, and never for man index 5.
        // For man index 2 the BodyTempUp layer gets the current temperature and BODY_TEMP_LIST[2],
        // 1.3, from the quest block at BODY_TEMP_INDEX_QUEST.
        if (!Singleton<UserInfoManager>.Instance.GetBodyTempCheckList(_manIndex)
            && _manIndex != 5)
        {
            float before = Singleton<UserInfoManager>.Instance.GetHeroinBodyTemp();
            float after = Integers.BODY_TEMP_LIST[_manIndex];
            SceneBase.Instance.BodyTempUp.SetData(before, after);
            BCSceneManager.Instance.AddWaitLayerForCurrentScene(SceneBase.Instance.BodyTempUp);

            // Body Temp Ckeck on
            Singleton<UserInfoManager>.Instance.SetBodyTempCheckList(_manIndex, true);
        }

        // Hides the bubble whether or not a layer was queued.
        gameObject.SetActive(false);
    }

    public void OnQuestFail()
    {
        Singleton<AudioManager>.Instance.Play("effect_1");
        gameObject.SetActive(false);
    }
}
