/*
 * Full-screen illustration viewer with a one-time Twitter share reward for each illustration.
 * SetData loads the sprite by file name and must come before StartLayer, which uses that name to
 * show or hide the share button. The ad banner is hidden while the layer is open and restored on
 * close. A successful share grants GOLD_TWITTER, records the reward for that file and shows a
 * result message.
 */
using UnityEngine;
using SA.Common.Pattern;

public class LayerIllust : BCLayer {
    public Animation    Anim;
    public UIButton     BtnIllust;
    public UILabel      LabelPrice;
    public GameObject   ObjectHide;
    public GameObject   Twitter;

    string              _fileName;
    /// <summary>
    /// Debounce flag for the share button; isActionBtn_ clears it one second after a press.
    /// </summary>
    bool isActionBtn = false;

    public void SetData (string fileName) 
    {
        _fileName               = fileName;
        BtnIllust.normalSprite2D    = Singleton<AssetBundleManager>.Instance.getObject(fileName, typeof(Sprite)) as Sprite;
        // Resizes the button sprite to the loaded sprite's native pixel size.
        BtnIllust.GetComponent<UI2DSprite>().MakePixelPerfect();
    }

    public override void StartLayer () 
    {
        base.StartLayer();
        Anim.Play("IllustFadeIn");
        gameObject.SetActive(true);

        // A file that has already been rewarded hides the share button; otherwise the button shows
        // the reward amount.
        if (Singleton<UserInfoManager>.Instance.GetTwitterReward(_fileName))
        {
            Twitter.SetActive(false);
        }
        else
        {
            Twitter.SetActive(true);
            LabelPrice.text = "+" + Integers.GOLD_TWITTER.ToString();
        }


        BecomeAdPlugin.Instance.hideBanner();
    }

    public override void EndLayer () 
    {
        base.EndLayer();
        gameObject.SetActive(false);
        BecomeAdPlugin.Instance.showBannerInGame(BC21ADLib.IsClosedADFront, BC21ADLib.IsActiveADMid);
    }

    public void OnClose () 
    {
        Singleton<AudioManager>.Instance.Play("effect_1");
        EndLayer();
    }

    public void OnTouch ()
    {
        Singleton<AudioManager>.Instance.Play("effect_1");
        // Each touch flips ObjectHide between shown and hidden.
        ObjectHide.SetActive(!ObjectHide.activeSelf);
    }

    private void isActionBtn_()
    {
        isActionBtn = false;
    }

    public void OnTwitter ()
    {
        if (isActionBtn == false)
        {
            isActionBtn = true;
            // limit time for next click
            Invoke("isActionBtn_", 1f);

            Singleton<AudioManager>.Instance.Play("effect_1");

            string twitterImg;
            // The share image folder depends on the device language: Traditional Chinese uses
            // SNS_TW and every other language SNS_EN, both with share_ plus the file name.
            if (Application.systemLanguage.Equals(SystemLanguage.ChineseTraditional))
            {
                twitterImg = string.Format("SNS/SNS_TW/share_{0}", _fileName);
            }
            else
            {
                twitterImg = string.Format("SNS/SNS_EN/share_{0}", _fileName);
            }
            Sprite twitterSprite = Resources.Load<Sprite>(twitterImg);
            Texture2D twitterTexture = twitterSprite.texture;
            Debug.LogError("트위터이미지네임 : "+string.Format("share_{0}", _fileName));

            TwitterManager.Data data = new TwitterManager.Data(Strings.STRING_TWITTER2, twitterTexture);

            // The result arrives through this callback. The button is re-armed by the one-second
            // timer, not by the result.
            Singleton<TwitterManager>.Instance.Post(data, delegate (bool isSuccess)
            {
                if (isSuccess)
                {
                    Singleton<UserInfoManager>.Instance.AddGold(Integers.GOLD_TWITTER);
                    Singleton<UserInfoManager>.Instance.SetTwitterReward(_fileName, true);
                    Twitter.SetActive(false);

                    if (Singleton<EventManager>.Instance.ActionGoldRefresh != null)
                    {
                        Singleton<EventManager>.Instance.ActionGoldRefresh();
                    }
                    SceneBase.Instance.MessageBox.SetMessage(Localization.Get("ALSAVIO_LABEL_1"));
                    SceneBase.Instance.MessageBox.ShowOneButton();
                    BCSceneManager.Instance.AddLayerForCurrentScene(SceneBase.Instance.MessageBox);
                }
                else
                {
                    SceneBase.Instance.MessageBox.SetMessage(Localization.Get("ALSAVIO_LABEL_2"));
                    SceneBase.Instance.MessageBox.ShowOneButton();
                    BCSceneManager.Instance.AddLayerForCurrentScene(SceneBase.Instance.MessageBox);
                }
            });
        }
    }


    /// <summary>
    /// Grants the same reward as a successful share, but only when this file has not yet been
    /// rewarded, so repeated calls pay once.
    /// </summary>
    private void IOS_TWITTER_REWARD_EVENT()
    {
        if (!Singleton<UserInfoManager>.Instance.GetTwitterReward(_fileName))
        {
            Singleton<UserInfoManager>.Instance.AddGold(Integers.GOLD_TWITTER);
            Singleton<UserInfoManager>.Instance.SetTwitterReward(_fileName, true);
            Twitter.SetActive(false);

            if (Singleton<EventManager>.Instance.ActionGoldRefresh != null)
            {
                Singleton<EventManager>.Instance.ActionGoldRefresh();
            }
            SceneBase.Instance.MessageBox.SetMessage(Localization.Get("ALSAVIO_LABEL_1"));
            SceneBase.Instance.MessageBox.ShowOneButton();
            BCSceneManager.Instance.AddLayerForCurrentScene(SceneBase.Instance.MessageBox);
        }
    }
}
