/*
 * A purchase popup for one item. One of the two SetItemInfo overloads fills in the title, name,
 * price and icon, and stores the price and a buy callback; StartLayer then shows the popup. OnBuy
 * compares the player's gold with the stored price. If the gold covers it, the callback runs and
 * the popup closes. Otherwise the popup closes and the shared message box is filled and added as a
 * layer. SetItemInfo has to run before OnBuy, because _itemPrice keeps whatever value was last
 * stored.
 */
using UnityEngine;
using System;

public class LayerItemBuy : BCLayer
{
    public Animation Anim;
    public UILabel LabelText;
    public UILabel LabelItemName;
    public UILabel LabelItemPrice;
    public UISprite SpriteItemIcon;

    /// <summary>
    /// Set again by each SetItemInfo call. It may be null, and then a successful OnBuy only closes
    /// the popup.
    /// </summary>
    Action _buyCallback;
    int _itemPrice;

    public override void StartLayer()
    {
        base.StartLayer();

        Anim.Play("LayerScaleUp");
        gameObject.SetActive(true);
    }

    public override void EndLayer()
    {
        base.EndLayer();

        gameObject.SetActive(false);
    }

    public void OnClose()
    {
        Singleton<AudioManager>.Instance.Play("effect_1");
        EndLayer();
    }

    public void OnBuy()
    {
        Singleton<AudioManager>.Instance.Play("effect_1");
        int gold = Singleton<UserInfoManager>.Instance.GetGold();
        // Equal gold counts as enough: with a price of 100 and 100 gold, the callback runs. No
        // gold is deducted here, so any deduction is left to the callback.
        if ( gold >= _itemPrice )
        {
            if ( _buyCallback != null )
            {
                _buyCallback();
            }
            EndLayer();
        }
        else
        {
            // This popup is ended first. The message box is then set to one button with the
            // low-gold text before it is added, so it appears already filled.
            EndLayer();

            SceneBase.Instance.MessageBox.ShowOneButton(Strings.STRING_OK);
            SceneBase.Instance.MessageBox.SetMessage(Strings.STRING_ROW_GOLD);
            BCSceneManager.Instance.AddLayerForCurrentScene(SceneBase.Instance.MessageBox);
        }
    }

    public void SetItemInfo(string name, int price, UISprite sprite, Action buyCallback)
    {
        LabelText.text = string.Format(Localization.Get("LABE_ITEM_TITLE"), name);
        LabelItemName.text = name;
        LabelItemPrice.text = price.ToString();

        // Only the atlas and sprite name are copied from the given sprite, so no reference to it
        // is kept.
        SpriteItemIcon.atlas = sprite.atlas;
        SpriteItemIcon.spriteName = sprite.spriteName;
        SpriteItemIcon.MakePixelPerfect();
        
        _itemPrice = price;
        _buyCallback = buyCallback;
    }

    public void SetItemInfo(string name, int price, string atlasPath, string spriteName, Action buyCallback)
    {
        // Sprite names containing this prefix get a fixed localized title with no arguments
        // passed, so the item name is not inserted. All other names use the item-title template
        // with the name.
        if ( spriteName.Contains("folder_profile_1_") == true )
        {
            LabelText.text = string.Format(Localization.Get("LABEL_DATE_BUY") );
        }
        else
        {
            LabelText.text = string.Format(Localization.Get("LABE_ITEM_TITLE"), name);
        }

        LabelItemName.text = name;
        LabelItemPrice.text = price.ToString();

        // If nothing of type UIAtlas is found at atlasPath, the as cast leaves the atlas null
        // instead of throwing.
        SpriteItemIcon.atlas = Resources.Load(atlasPath, typeof(UIAtlas)) as UIAtlas;
        SpriteItemIcon.spriteName = spriteName;
        SpriteItemIcon.MakePixelPerfect();
        
        _itemPrice = price;
        _buyCallback = buyCallback;
    }
}
