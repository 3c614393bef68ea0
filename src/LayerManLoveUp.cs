/*
 * A popup that announces an increase for one character. It blocks closing for one second after it
 * appears. SetData fills the amount, description, icon and background colour from the character
 * index. StartLayer shows the popup, plays a sound and records a moment one second ahead. EndLayer
 * closes only after that moment has passed.
 */
using UnityEngine;
using System;

public class LayerManLoveUp : BCLayer
{
    public Animation Anim;
    public UILabel LabelNumber;
    public UILabel LabelDesc;
    public UISprite SpriteIconBg;
    public UISprite SpriteIcon;

    DateTime TimeDelay;

    public void SetData(int manIndex, int addValue)
    {
        DataMan manData = Singleton<JsonDataManager>.Instance.GetManData(manIndex);

        LabelNumber.text = string.Format("+{0}", addValue);
        LabelDesc.text = string.Format(Localization.Get("LABEL_LOVE_1"), manData.info.name, addValue);
        // The sprite names are 1-based: manIndex 0 selects folder_profile_1_1, and manIndex 2
        // selects folder_profile_1_3.
        SpriteIcon.spriteName = string.Format("folder_profile_1_{0}", (manIndex + 1));
        Color outColor;
        // manIndex must be a valid index into Strings.COLOR_MAN, since the index is used without a
        // bounds check.
        ColorUtility.TryParseHtmlString(Strings.COLOR_MAN[manIndex], out outColor);
        SpriteIconBg.color = outColor;
    }

    public override void StartLayer()
    {
        base.StartLayer();

        Anim.Play("LayerScaleUp");
        gameObject.SetActive(true);

        TimeDelay = DateTime.Now.AddSeconds(1);

        Singleton<AudioManager>.Instance.Play("effect_3");
    }

    public override void EndLayer()
    {
        // A call within the first second after StartLayer does nothing, so tapping close early
        // leaves the popup open.
        if (DateTime.Compare(TimeDelay, DateTime.Now) < 0)
        {
            base.EndLayer();

            gameObject.SetActive(false);
        }
    }

    public void OnClose()
    {
        Singleton<AudioManager>.Instance.Play("effect_1");
        EndLayer();
    }
}
