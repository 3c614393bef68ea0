/*
 * Album scene controller. Start sets the secret button sprite by language, resets the
 * body-temperature gauge to 0 and animates it up to the heroine's stored value, then numbers each
 * folder item by its array slot. Touching a folder loads that man into the shared Infomation popup
 * and shows it. The secret illustration button shows a reward illustration only after the solo
 * ending, and a one-button message otherwise.
 */
using UnityEngine;

public class SceneAlbum : BCScene
{
    public UIFolderItem[] FolderItems;
    public UISpinGage SpinBodyTemp;
    public LayerInfomation Infomation;

    public GameObject Btn_Solo;

    private void Start()
    {
        if(Application.systemLanguage == SystemLanguage.Korean)
        {
            Btn_Solo.GetComponent<UISprite>().spriteName = "btn_p14_secret";
        }
        else
        {
            Btn_Solo.GetComponent<UISprite>().spriteName = "btn_p14_secret_tw";
        }

        SpinBodyTemp.Max = Integers.MAX_BODY_TEMP;
        // One decimal place plus the unit, e.g. 36.5 shows as "36.5℃".
        SpinBodyTemp.LabelText.FormatChar = "{0:F1}℃";
        
        var temp = Singleton<UserInfoManager>.Instance.GetHeroinBodyTemp();
        // Resetting to 0 first makes the animated fill always start from empty, not from the last
        // shown value.
        SpinBodyTemp.SetData(0f);

        SpinBodyTemp.SetDataWidthAnimation(temp);
        for (int i = 0; i < FolderItems.Length; i++)
        {
            FolderItems[i].SetIndex(i);
        }
    }

    void OnTouchFolder(object value)
    {
        // The value must be a boxed int; any other type throws at this cast.
        int index = (int)value;
        Infomation.SetMainIndex(index);
        AddLayer(Infomation);
    }
    
    /// <summary>
    /// 특별일러스트 버튼.
    /// </summary>
    public void OnSecretIllust()
    {
       
        // The illustration key and button label are fixed strings; only the message text comes
        // from Localization.
        if(Singleton<UserInfoManager>.Instance.GetSoloEnding())
        {
            SceneBase.Instance.Illust.SetData("kakao_reward");
            BCSceneManager.Instance.AddLayerForCurrentScene(SceneBase.Instance.Illust);
        }
        else
        {
            SceneBase.Instance.MessageBox.SetMessage(Localization.Get("ALBUM_LABEL_10"));
            SceneBase.Instance.MessageBox.ShowOneButton("확인");
            BCSceneManager.Instance.AddLayerForCurrentScene(SceneBase.Instance.MessageBox);
        } 
    }
}
