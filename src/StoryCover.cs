/*
 * Plays a typed title card, either a day start or an ending, then fades it out. Activating the
 * object hooks both labels' typing-end events; when typing ends, DelayEnd waits a second, sends
 * CoverAnimationEnd to the parent scene, plays the shown panel's TweenAlpha and half a second
 * later deactivates the object, which unhooks the events.
 */
using UnityEngine;
using System.Collections;

public class StoryCover : MonoBehaviour
{
    public Animation Anim;

    public UILabel LabelStartDay;

    public GameObject ObjectStart;
    public GameObject ObjectEnding;

    public TweenAlpha FadeOut;

    public NAsoft_HTE.HTE_forInspector LabelStartTitle;
    public NAsoft_HTE.HTE_forInspector LabelEndingName;

    public void CoverStart(string day, string title)
    {
        // Activated before typing starts so OnEnable has attached TypingEnd first.
        gameObject.SetActive(true);
        ObjectStart.SetActive(true);
        ObjectEnding.SetActive(false);

        // The fade comes from whichever panel is shown; CoverEnding does the same for its panel.
        FadeOut = ObjectStart.GetComponent<TweenAlpha>();

        LabelStartTitle.Set_String(title);
        LabelStartTitle.Begin_Typing();

        LabelStartDay.text = day;

        Singleton<AudioManager>.Instance.Play("effect_10");
    }

    void OnEnable()
    {
        LabelStartTitle.ActionTypingEnd += TypingEnd;
        LabelEndingName.ActionTypingEnd += TypingEnd;
    }

    void OnDisable()
    {
        LabelStartTitle.ActionTypingEnd -= TypingEnd;
        LabelEndingName.ActionTypingEnd -= TypingEnd;
    }

    IEnumerator DelayEnd()
    {
        yield return new WaitForSeconds(1);

        GetComponentInParent<BCScene>().SendMessage("CoverAnimationEnd");

        // FadeOut must hold the TweenAlpha picked by CoverStart or CoverEnding, otherwise this
        // throws.
        FadeOut.enabled = true;
        FadeOut.PlayForward();

        yield return new WaitForSeconds(0.5f);

        gameObject.SetActive(false);
    }

    void TypingEnd()
    {
        StartCoroutine(DelayEnd());
    }

    public void CoverEnding(string name)
    {
        gameObject.SetActive(true);
        ObjectStart.SetActive(false);
        ObjectEnding.SetActive(true);

        FadeOut = ObjectEnding.GetComponent<TweenAlpha>();

        LabelEndingName.Set_String(name);
        LabelEndingName.Begin_Typing();

        Singleton<AudioManager>.Instance.Play("effect_13");

    }
}
