/*
 * A celebration popup for a newly obtained item that offers a one-time gold reward for posting a
 * screenshot to Twitter. SetData fills the labels, initialises both character views and picks a
 * background by system language. StartLayer hides the share button if the reward for _itemCode was
 * already claimed, then starts a coroutine that spawns particles and reveals the popup three
 * seconds later. OnTwitter captures a texture and posts it through TwitterManager. On success it
 * adds GOLD_TWITTER gold, records the reward for the item code and shows a message. The reward
 * flag lives in UserInfoManager and is keyed by item code.
 */
using UnityEngine;
using System.Collections;

public class LayerTwitterShare : BCLayer
{
    public Animation Anim;
    public UILabel LabelSetName;
    public UILabel LabelDesc;
    public UILabel LabelPrice;
    public TalkCharacter Character;
    public TalkCharacter Character2;

    public GameObject Paticle;

    public GameObject Popup;
    public GameObject Twitter;

    /// <summary>
    /// The key for the per-item reward flag. SetData sets it, and StartLayer, OnTwitter and
    /// IOS_TWITTER_REWARD_EVENT read it, so SetData must run before the layer starts.
    /// </summary>
    string _itemCode;
    
    public screenShot ScreenShotCamera;

    public UI2DSprite Popup_Box_Bg;

    public void SetData(string chCode, string itemCode, string setName, string itemName, string itemDesc = "")
    {
        LabelSetName.text = setName;
        _itemCode = itemCode;

        // With no description, the localized template is filled with the item name. Otherwise, the
        // name and description go on two lines, each starting with a dash.
        if (string.IsNullOrEmpty(itemDesc))
        {
            LabelDesc.text = string.Format(Localization.Get("LABEL_TWITTER_1"), itemName);
        }
        else
        {
            LabelDesc.text = string.Format("-{0}\n-{1}", itemName, itemDesc);
        }
        LabelPrice.text = "+"+ Integers.GOLD_TWITTER.ToString ();

        Character.Init(chCode, 1, false, false);
        Character2.Init(chCode, 1, false, false);

        // Korean, English and every unlisted language all load the _en background. Only
        // traditional Chinese loads _tw.
        switch ( Application.systemLanguage)
        {
            case SystemLanguage.English:
                Popup_Box_Bg.sprite2D= Resources.Load<Sprite>("Scene/Room/bg_sns2_en");
                break;
            case SystemLanguage.Korean:
                Popup_Box_Bg.sprite2D = Resources.Load<Sprite>("Scene/Room/bg_sns2_en");
                break;
            case SystemLanguage.ChineseTraditional:
                Popup_Box_Bg.sprite2D = Resources.Load<Sprite>("Scene/Room/bg_sns2_tw");
                break;
            default:
                Popup_Box_Bg.sprite2D = Resources.Load<Sprite>("Scene/Room/bg_sns2_en");
                break;
        }
    }

    IEnumerator StartParticleForCoroutine()
	{
        Singleton<AudioManager>.Instance.Play ("effect_4");
		// The template is cloned as a sibling at the same local position, so the Paticle object
		// itself stays as it is.
		GameObject particles = GameObject.Instantiate (Paticle);
		particles.transform.parent = Paticle.transform.parent;
		particles.transform.localPosition = Paticle.transform.localPosition;
		particles.SetActive (true);
		// The animation and popup appear only after three seconds. EndLayer deactivates the
		// object, which stops this coroutine, so closing early skips both steps.
		yield return new WaitForSeconds (3);
        Anim.Play();
        Popup.SetActive(true);
	}

    public override void StartLayer()
    {
        base.StartLayer();
        
        gameObject.SetActive (true);

        // This check runs on every StartLayer, so the button reflects a reward claimed since the
        // previous showing.
        if (Singleton<UserInfoManager>.Instance.GetTwitterReward(_itemCode))
        {
            Twitter.SetActive(false);
        }
        else
        {
            Twitter.SetActive(true);
        }
        StartCoroutine (StartParticleForCoroutine());
    }

    public override void EndLayer()
    {
        base.EndLayer();
        
        gameObject.SetActive (false);
        Popup.SetActive(false);
    }

    public void OnClose()
    {
        Singleton<AudioManager>.Instance.Play("effect_1");
        EndLayer();
    }

    /// <summary>
    /// Guards against repeated taps: while it is true, OnTwitter does nothing. Once a post is
    /// started, the method isActionBtn_ clears it one second later.
    /// </summary>
    bool isActionBtn = false;

    public void OnTwitter()
    {
        if( isActionBtn )
        {

        }
        else
        {
            isActionBtn = true;
            // If the item is already rewarded, the message box is shown and the method returns
            // without posting.
            if (Singleton<UserInfoManager>.Instance.GetTwitterReward(_itemCode))
            {
                SceneBase.Instance.MessageBox.SetMessage(Localization.Get("DAY7_LABEL_5"));
                SceneBase.Instance.MessageBox.ShowOneButton("확인");
                BCSceneManager.Instance.AddLayerForCurrentScene(SceneBase.Instance.MessageBox);
                return;
            }

            Texture2D texture = ScreenShotCamera.takeScreenShotTexture(TextureFormat.RGB24);

            // The result arrives through the callback. Success adds the gold, marks the item as
            // rewarded, hides the button, refreshes gold listeners and shows a confirmation.
            // Failure shows a different message and leaves the reward unclaimed, so another post
            // can be tried.
            Singleton<TwitterManager>.Instance.Post(
                new TwitterManager.Data(Strings.STRING_TWITTER2, texture),
                (isSuccess) =>
                {
                    if (isSuccess)
                    {
                        Singleton<UserInfoManager>.Instance.AddGold(Integers.GOLD_TWITTER);
                        Singleton<UserInfoManager>.Instance.SetTwitterReward(_itemCode, true);
                        Twitter.SetActive(false);

                        if (Singleton<EventManager>.Instance.ActionGoldRefresh != null)
                        {
                            Singleton<EventManager>.Instance.ActionGoldRefresh();
                        }

                        SceneBase.Instance.MessageBox.SetMessage(Localization.Get("DAY7_LABEL_1"));
                        SceneBase.Instance.MessageBox.ShowOneButton("확인");
                        BCSceneManager.Instance.AddLayerForCurrentScene(SceneBase.Instance.MessageBox);
                    }
                    else
                    {
                        SceneBase.Instance.MessageBox.SetMessage(Localization.Get("DAY7_LABEL_2"));
                        SceneBase.Instance.MessageBox.ShowOneButton("확인");
                        BCSceneManager.Instance.AddLayerForCurrentScene(SceneBase.Instance.MessageBox);
                    }
                }
            );
            // Invoke finds the method by its name string, so renaming isActionBtn_ would stop the
            // flag from ever being cleared.
            Invoke("isActionBtn_", 1f); //타이머 1초 적용
        }
    }

    void isActionBtn_()
    {
        isActionBtn = false;
    }

    void IOS_TWITTER_REWARD_EVENT()
    {
        // Pays only while the flag for _itemCode is unset, so repeated calls for the same item add
        // the gold once.
        if ( !Singleton<UserInfoManager>.Instance.GetTwitterReward( _itemCode ) )
        {
            Singleton<UserInfoManager>.Instance.AddGold(Integers.GOLD_TWITTER);
            Singleton<UserInfoManager>.Instance.SetTwitterReward(_itemCode, true);
            Twitter.SetActive(false);

            if (Singleton<EventManager>.Instance.ActionGoldRefresh != null)
            {
                Singleton<EventManager>.Instance.ActionGoldRefresh();
            }

            SceneBase.Instance.MessageBox.SetMessage(Localization.Get("DAY7_LABEL_1"));
            SceneBase.Instance.MessageBox.ShowOneButton("확인");
            BCSceneManager.Instance.AddLayerForCurrentScene(SceneBase.Instance.MessageBox);
        }
    }

}
