/*
 * Shop entry for an in-app purchase. SetData copies the background, icon, text and gold amount
 * into its widgets. OnBuy starts the purchase for InappId, which is set in the inspector rather
 * than taken from Data, then notifies the parent layer by message name.
 */
using UnityEngine;
using SA.Common.Pattern;

public class UIInappItem : MonoBehaviour 
{
    public class Data
    {
        public int index;
        public string background;
        public string icon;
        public string text;
        public int give_gold;
    }

    public UISprite     SpriteBackground;
    public UISprite     SpriteIcon;
    public UILabel      LabelText;
    public UILabel      LabelInapp;
    public string       InappId;
    Data                _data;

    public void SetData (Data data) 
    {
        _data = data;
        SpriteBackground.spriteName = _data.background;
        SpriteIcon.spriteName       = _data.icon;
        LabelText.text              = _data.text;
        LabelInapp.text             = _data.give_gold.ToString();
    }

    public void OnBuy () 
    {
        Singleton<AudioManager>.Instance.Play("effect_1");
        BecomeInappManager.Instance.InappPurchase(InappId);
        GetComponentInParent<LayerGoldAndEvent>().SendMessage("OnTouchInapp");
    }
}
