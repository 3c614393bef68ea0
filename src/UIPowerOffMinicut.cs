/*
 * Fills one minicut slot with given text and a named sprite from the asset bundle, then plays its
 * animation.
 */
using UnityEngine;

public class UIPowerOffMinicut : MonoBehaviour
{
    public UILabel LabelText;
    public UI2DSprite SpriteImage;
    public UI2DSprite SpriteTextBg;
    public Animation Anim;

    public void StartAnimation(string text, string fileName)
    {
        LabelText.text = text;

        SpriteTextBg.sprite2D = Singleton <AssetBundleManager>.Instance.getObject ("dialogbox_p5_1", typeof(Sprite)) as Sprite;
        SpriteImage.sprite2D = Singleton <AssetBundleManager>.Instance.getObject (fileName, typeof(Sprite)) as Sprite;
        Anim.Play();
    }
}
