/*
 * Game reset dialog: it types out an ending script line by line, then asks the player to confirm a
 * reset. StartLayer hides the buttons, wires the typing sounds and loads the script, and each
 * touch either skips the typing or advances. When the script runs out, a final line is typed and
 * its typing end shows the yes and no buttons. Confirming plays a reset animation; when it ends,
 * the ending count goes up, the game resets and play returns to Main.
 */
using UnityEngine;
using System.Collections;

public class LayerInit : BCLayer 
{
    public Animation    Anim;
    public NAsoft_HTE.HTE_forInspector LabelHTEText;
    public UILabel       LabelText;
    public GameObject   BtnNo;
    public GameObject   BtnYes;
    public UIButton     BtnTouch;

    int                 _manIndex;
    public TalkManager XmlTalkManager;

    public override void StartLayer () 
    {
        base.StartLayer();
        BtnNo.SetActive(false);
        BtnYes.SetActive(false);
        gameObject.SetActive(true);
        // Reassigned on every start, which also undoes the switch to OnTypingEnd2 made at the end
        // of an earlier run.
        LabelHTEText.ActionTypingStart  = OnTypingStart;
        LabelHTEText.ActionTypingEnd    = OnTypingEnd;
        StartCoroutine(LoadXmlData());
        BtnTouch.enabled = true;
    }

    public IEnumerator LoadXmlData ()
    {
        yield return null;
        _manIndex = Singleton<UserInfoManager>.Instance.GetChoiceMan();

        // A choice of -1 loads the _nor script variant; any other index loads the regular one.
        if (_manIndex == -1) 
        {
            yield return StartCoroutine(XmlTalkManager.LoadData("robot_ending_reset_nor"));
        } else {
            yield return StartCoroutine(XmlTalkManager.LoadData("robot_ending_reset"));
        }
        LoadTalkData();
    }

    void OnTypingStart ()
    {
        Singleton<AudioManager>.Instance.Play("se_2_keyboard");
    }

    void OnTypingEnd ()
    {
        Singleton<AudioManager>.Instance.Stop("se_2_keyboard");
    }

    void OnTypingEnd2 ()
    {
        Singleton<AudioManager>.Instance.Stop("se_2_keyboard");
        string nickname = Singleton<UserInfoManager>.Instance.GetHeroinName();
        LabelText.text  = string.Format(Localization.Get("LABEL_INIT_0"), nickname);
        BtnNo.SetActive(true);
        BtnYes.SetActive(true);
    }

    public override void EndLayer () 
    {
        base.EndLayer();
        Destroy(gameObject);
    }

    void OnAnimationEnd ()
    {
        // Runs after the reset animation: it raises the cleared-ending count before GameReset,
        // then pops to the Main scene.
        Singleton<UserInfoManager>.Instance.SetClearEnding(Singleton<UserInfoManager>.Instance.GetClearEnding() + 1);
        Singleton<UserInfoManager>.Instance.GameReset();
        BCSceneManager.Instance.Action(BCSceneManager.ACTION.ACTION_POPFORNAME, "Main");
    }

    public void OnInit ()
    {
        Singleton<AudioManager>.Instance.Play("effect_8");
        Anim.Play("GameReset");
    }

    public void LoadTalkData ()
    {
        TalkData data = XmlTalkManager.NextTalkData();

        if (data == null) 
        {
            // Touch is disabled so the final line can no longer be skipped or advanced.
            BtnTouch.enabled = false;
            string nickName = Singleton<UserInfoManager>.Instance.GetHeroinName();
            LabelHTEText.Set_String(string.Format(Localization.Get("LABEL_INIT_1"), nickName));
            LabelHTEText.Begin_Typing();
            // Swapped so the end of this last line shows the confirmation buttons instead of only
            // stopping the sound.
            LabelHTEText.ActionTypingEnd = OnTypingEnd2;
        }
        else 
        {
            System.Text.StringBuilder buffer = new System.Text.StringBuilder();
            string nickname = Singleton<UserInfoManager>.Instance.GetHeroinName();

            // Name and message are joined with no separator, each with ### replaced by the heroine
            // name; an empty part is left out.
            if (!string.IsNullOrEmpty(data.name)) 
            {
                buffer.Append(data.name.Replace("###", nickname));
            }

            if (!string.IsNullOrEmpty(data.message)) 
            {
                buffer.Append(data.message.Replace("###", nickname));
            }

            LabelHTEText.Set_String(buffer.ToString());
            LabelHTEText.Begin_Typing();
        }
    }

    public void OnTouchStory ()
    {
        // A touch during typing completes the current line; otherwise it loads the next one.
        if(LabelHTEText.IsProcess)
            LabelHTEText.Skip();
        
        else
            LoadTalkData();
	}
}
