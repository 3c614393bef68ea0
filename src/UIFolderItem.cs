/*
 * Folder entry for one character. SetIndex fills in the icon and name; a locked character is
 * blacked out, shown with a lock, renamed ??? and made untouchable. A touch forwards the index to
 * the enclosing scene by message.
 */
using UnityEngine;

public class UIFolderItem : MonoBehaviour {
    public UISprite     SpriteIcon;
    public GameObject   ObjectFile;
    public GameObject   ObjectLock;
    public GameObject   ObjectText;
    public UILabel      LabelName;
    int _index;

    public void SetIndex (int index) 
    {
        _index = index;
        DataMan data = Singleton<JsonDataManager>.Instance.GetManData(_index);
        SpriteIcon.spriteName = string.Format("folder_profile_1_{0}", _index + 1);
        LabelName.text = data.info.name;

        if (Singleton<UserInfoManager>.Instance.GetManLocked(_index)) {
            SpriteIcon.color = Color.black;
            ObjectFile.SetActive(false);
            ObjectLock.SetActive(true);
            ObjectText.SetActive(true);
            LabelName.text      = "???";
            GetComponentInChildren<UIButton>().enabled = false;
        }
    }

    public void OnTouch () 
    {
        Singleton<AudioManager>.Instance.Play("effect_1");
        // SendMessage uses RequireReceiver by default, so a scene without OnTouchFolder logs an
        // error.
        GetComponentInParent<BCScene>().SendMessage("OnTouchFolder", _index);
    }
}
