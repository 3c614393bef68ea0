/*
 * Profile popup for one man in the album. SetMainIndex fills the text labels from JsonDataManager,
 * draws his portrait with face 1 through the inherited Character.Init, and gives each album item
 * the man's index and its own slot number. SceneAlbum calls it before adding the layer. StartLayer
 * then picks a background by system language, plays the scale-up animation and activates the
 * object. OnClose plays a sound and goes through EndLayer, which hides it.
 */
using UnityEngine;


public class LayerInfomation : BCLayer
{
    public UILabel LabelName;
    public UILabel LabelAge;
    public UILabel LabelHeight;
    public UILabel LabelLocation;
    public UILabel LabelJob;
    public UILabel LabelTest;
    public UILabel LabelSex;
    public TalkCharacter Character;
    public Animation Anim;
    public UIAlbumInfomationItem[] Items;
    public int _manIndex;
    public UI2DSprite Sprite_Bg;
    
    public void SetMainIndex(int index)
    {
        _manIndex = index;

        var manData = Singleton<JsonDataManager>.Instance.GetManData(_manIndex);

        LabelName.text  = manData.info.name;
        LabelAge.text   = manData.info.age;
        LabelHeight.text = manData.info.height;
        LabelLocation.text = manData.info.location;
        LabelJob.text = manData.info.job;
        LabelTest.text = manData.info.test;
        LabelSex.text = manData.info.sex;
        // Face 1 with default flags, so the heroine's room accessory and blink animation are never
        // used here.
        Character.Init(manData.code, 1);

        // Slot i is passed as the item's position, so Items order in the inspector decides which
        // entry each item shows.
        for (int i = 0; i < Items.Length; i++)
        {
            Items[i].SetData(_manIndex, i);
        }
    }

    public override void StartLayer()
    {
        base.StartLayer();

        // Traditional Chinese gets the "_tw" background; every other language, Korean and English
        // included, gets "_en".
        if(Application.systemLanguage == SystemLanguage.Korean)
        {
            Sprite_Bg.sprite2D = Resources.Load<Sprite>("Scene/Album/popup_14_1_en");
        }
        else if(Application.systemLanguage == SystemLanguage.English)
        {
            Sprite_Bg.sprite2D = Resources.Load<Sprite>("Scene/Album/popup_14_1_en");
        }
        else if(Application.systemLanguage == SystemLanguage.ChineseTraditional)
        {
            Sprite_Bg.sprite2D = Resources.Load<Sprite>("Scene/Album/popup_14_1_tw");
        }
        else
        {
            Sprite_Bg.sprite2D = Resources.Load<Sprite>("Scene/Album/popup_14_1_en");
        }

        // Plays before activating the object, so the animation is already set when the popup first
        // renders.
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
}
