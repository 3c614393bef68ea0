/*
 * Social event entry. SetData shows its art, text and gold reward and switches between the join
 * and completed states using the stored flag for its index. OnJoin acts on the index: 0 posts to
 * Twitter and pays only if the post succeeds, while 1 to 4 open an external page and pay at once.
 * Each payout marks the event done, redraws the entry through SetData and asks listeners to
 * refresh gold.
 */
using UnityEngine;
using SA.Common.Pattern;

public class UISocialEventItem : MonoBehaviour
{
    public class Data
    {
        public int index;
        public string background;
        public string icon;
        public string text;
        public int give_gold;
    }

    public UISprite SpriteBackground;
    public UISprite SpriteIcon;
    public UILabel LabelText;
    public UILabel LabelGold;
    public GameObject ObjectJoin;
    public GameObject ObjectComplete;
    Data _data;
    /// <summary>
    /// Debounce flag that OnJoin sets and isActionBtn_ clears one second later.
    /// </summary>
    bool isActionBtn = false;

    public void SetData(Data data)
    {
        _data = data;
        SpriteBackground.spriteName = _data.background;
        SpriteIcon.spriteName = _data.icon;
        LabelText.text = _data.text;
        LabelGold.text = "+" + _data.give_gold.ToString();

        // A completed event shows the completed marker instead of the join button.
        if (Singleton<UserInfoManager>.Instance.GetSocialEvent(_data.index))
        {
            ObjectJoin.SetActive(false);
            ObjectComplete.SetActive(true);
        }
        else
        {
            ObjectJoin.SetActive(true);
            ObjectComplete.SetActive(false);
        }
    }

    private void isActionBtn_() {
        isActionBtn = false;
    }

    void OnEnable()
    {
        
    }

    void OnDisable()
    {
        
    }

    public void OnJoin()
    {

        // The click sound plays even when the debounce ignores the press.
        Singleton<AudioManager>.Instance.Play("effect_1");
        if (isActionBtn == false)
        {
            isActionBtn = true;
                // An index outside 0 to 4 matches no case, so only the debounce timer runs.
                switch (_data.index)
                {
                    case 0: //twitter
                        {
                            
                            Sprite twitterImg;
                            // The promotional image depends on the device language: Traditional
                            // Chinese gets the Tw sprite and every other language the En one.
                            if (Application.systemLanguage.Equals(SystemLanguage.ChineseTraditional)) {
                                twitterImg = Resources.Load<Sprite>("SNS/Twitter_Tw");
                            }

                            else {
                                twitterImg = Resources.Load<Sprite>("SNS/Twitter_En");
                            }

                            Texture2D twitterTexture = twitterImg.texture;

                            TwitterManager.Data data = new TwitterManager.Data(Strings.STRING_TWITTER1, twitterTexture);

                            // Gold is granted only inside this callback and only when isSuccess is
                            // true; a failed post shows the failure message and leaves the event
                            // open.
                            Singleton<TwitterManager>.Instance.Post(data, delegate (bool isSuccess)
                            {
                                if (isSuccess)
                                {
                                    Singleton<UserInfoManager>.Instance.AddGold(_data.give_gold);
                                    Singleton<UserInfoManager>.Instance.SetSocialEvent(_data.index, true);
                                    // Calling SetData again with the same data switches the entry
                                    // to its completed state.
                                    SetData(_data);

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
                        break;

                    case 1://트위터 팔로잉
                        Application.OpenURL("https://twitter.example/gamestudio");
                        // Unlike case 0, these cases pay as soon as the page is opened, with no
                        // result callback.
                        Singleton<UserInfoManager>.Instance.AddGold(_data.give_gold);
                        Singleton<UserInfoManager>.Instance.SetSocialEvent(_data.index, true);
                        SetData(_data);

                        if (Singleton<EventManager>.Instance.ActionGoldRefresh != null)
                        {
                            Singleton<EventManager>.Instance.ActionGoldRefresh();
                        }
                        break;

                    case 2://카카오 팔로잉
                        Application.OpenURL("http://plus.kakao.example/home/@gamestudio");
                        Singleton<UserInfoManager>.Instance.AddGold(_data.give_gold);
                        Singleton<UserInfoManager>.Instance.SetSocialEvent(_data.index, true);
                        SetData(_data);

                        if (Singleton<EventManager>.Instance.ActionGoldRefresh != null)
                    {
                            Singleton<EventManager>.Instance.ActionGoldRefresh();
                        }
                        break;
                    case 3://페이스북 좋아요
                        if (Application.systemLanguage.Equals(SystemLanguage.ChineseTraditional)) {
                            Application.OpenURL("https://facebook.example/GameStudioTW/");
                        }
                        else {
                            Application.OpenURL("https://facebook.example/GameStudioUS/");
                        }
                        Singleton<UserInfoManager>.Instance.AddGold(_data.give_gold);
                        Singleton<UserInfoManager>.Instance.SetSocialEvent(_data.index, true);
                        SetData(_data);

                        if (Singleton<EventManager>.Instance.ActionGoldRefresh != null)
                    {
                            Singleton<EventManager>.Instance.ActionGoldRefresh();
                    }
                    break;
                    case 4:
                        Application.OpenURL("https://story.kakao.example/ch/gamestudio");
                        Singleton<UserInfoManager>.Instance.AddGold(_data.give_gold);
                        Singleton<UserInfoManager>.Instance.SetSocialEvent(_data.index, true);
                        SetData(_data);

                        if (Singleton<EventManager>.Instance.ActionGoldRefresh != null)
                        {
                            Singleton<EventManager>.Instance.ActionGoldRefresh();
                        }
                        break;
                }
                // limit time for next click
                Invoke("isActionBtn_",1f);
        }
    }


    /// <summary>
    /// Gives the same payout as a successful post for index 0, guarded by the stored flag so it
    /// pays at most once; for other indices it does nothing.
    /// </summary>
    private void IOS_TWITTER_REWARD_EVENT()
    {
        if (_data.index == 0 && !Singleton<UserInfoManager>.Instance.GetSocialEvent(_data.index))
        {
            {
                Singleton<UserInfoManager>.Instance.AddGold(_data.give_gold);
                Singleton<UserInfoManager>.Instance.SetSocialEvent(_data.index, true);
                SetData(_data);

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
}
