/*
 * Dialogue box with two layouts, icon-and-text or plain, plus an optional cut image. Each Set call
 * fills the name and text, arms the touch button and subscribes OnTouchBox to the EventManager
 * talk-touch event; the first touch by either route reports OnTouchUI to the parent scene once and
 * disarms until the next Set call.
 */
using UnityEngine;

public class UITalkBox : MonoBehaviour
{
    public UILabel LabelName;
    public GameObject ObjectNameTab;

    public UI2DSprite SpriteImage;
    
    public GameObject ObjectIconText;
    public TalkCharacter ChIcon;
    public UILabel LabelIconText;

    public GameObject ObjectNormalText;
    public UILabel LabelNormalText;

    public UIButton BtnTouch;

    void Start()
    {
        ChIcon.Init("g1", 1, false, false);
    }

    public void SetMinicut(string fileName)
    {
        // A null or empty name hides the image.
        if (string.IsNullOrEmpty(fileName))
        {
            SpriteImage.gameObject.SetActive(false);
        }
        else
        {
            SpriteImage.gameObject.SetActive(true);

            // Loaded by name from the asset bundle manager; a result that is not a Sprite leaves
            // the image empty.
            SpriteImage.sprite2D = Singleton<AssetBundleManager>.Instance.getObject(fileName, typeof(Sprite)) as Sprite;
        }
    }

    public void SetIconText(string name, string message, int faceIndex = 1)
    {
        ObjectIconText.SetActive(true);
        ObjectNormalText.SetActive(false);

        // 0 is treated as the default face 1.
        if (faceIndex == 0)
            faceIndex = 1;

        ChIcon.UpdateFace("g1", faceIndex);

        // set name and message (### replace)
        string heroinName = Singleton<UserInfoManager>.Instance.GetHeroinName();

        // An empty name hides the name tab; "###" in the name or text becomes the heroine's name.
        if (string.IsNullOrEmpty(name))
        {
            ObjectNameTab.SetActive(false);
        }
        else
        {
            ObjectNameTab.SetActive(true);
            LabelName.text = name.Replace("###", heroinName);
        }

        // An empty message leaves the previous text shown.
        if (!string.IsNullOrEmpty(message))
        {
            LabelIconText.text = message.Replace("###", heroinName);
        }

        BtnTouch.enabled = true;
        // Removing before adding keeps one subscription however many times the box is set.
        Singleton<EventManager>.Instance.ActionTalkTouch -= OnTouchBox;
        Singleton<EventManager>.Instance.ActionTalkTouch += OnTouchBox;
    }

    public void SetNormalText(string name, string message)
    {
        ObjectIconText.SetActive(false);
        ObjectNormalText.SetActive(true);

        // set name and message (### replace)
        string heroinName = Singleton<UserInfoManager>.Instance.GetHeroinName();

        if (string.IsNullOrEmpty(name))
        {
            ObjectNameTab.SetActive(false);
        }
        else
        {
            ObjectNameTab.SetActive(true);
            LabelName.text = name.Replace("###", heroinName);
        }

        if (!string.IsNullOrEmpty(message))
        {
            LabelNormalText.text = message.Replace("###", heroinName);
        }

        BtnTouch.enabled = true;
        Singleton<EventManager>.Instance.ActionTalkTouch -= OnTouchBox;
        Singleton<EventManager>.Instance.ActionTalkTouch += OnTouchBox;
    }

    public void OnTouchBox()
    {
        // The button is disabled and the handler removed after the first touch, so later touches
        // report nothing.
        if (BtnTouch.enabled)
        {
            BtnTouch.enabled = false;

            GetComponentInParent<BCScene>().SendMessage("OnTouchUI");
            Singleton<EventManager>.Instance.ActionTalkTouch -= OnTouchBox;
        }
    }
}
