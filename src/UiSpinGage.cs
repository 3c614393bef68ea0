/*
 * Circular gauge pairing a rolling number with a sprite fill. SetData sets both at once;
 * SetDataWidthAnimation only starts the roll, and the fill follows through UpdateNumber while the
 * component is enabled. OnBodyTemp and OnMemory open the shared message box with a localized text.
 */
using UnityEngine;

public class UISpinGage : MonoBehaviour
{
    public NRollingLabel LabelText;
    public UISprite SpriteSpin;

    public float Max;

    void Awake()
    {
        LabelText.SetNumber(0);
        SpriteSpin.fillAmount = 0;
    }

    void OnEnable()
    {
        LabelText.UpdateNumber += UpdateNumber;
    }

    void OnDisable()
    {
        LabelText.UpdateNumber -= UpdateNumber;
    }

    void UpdateNumber(float value)
    {
        // With Max 100 a value of 30 gives a fill of 0.3.
        SpriteSpin.fillAmount = value / Max;
    }

    public void SetData(float value)
    {
        // Max must be set first, or the fill would divide by zero.
        if (Max == 0)
        {
            Debug.LogError("please enter a value. [UISpinGage -> Max]");
            return;
        }

        LabelText.SetNumber(value);
        SpriteSpin.fillAmount = value / Max;
    }

    public void SetDataWidthAnimation(float value)
    {
        if (Max == 0)
        {
            Debug.LogError("please enter a value. [UISpinGage -> Max]");
            return;
        }

        LabelText.SetRollingNumber(value);
    }

    public void OnBodyTemp()
    {
        Singleton<AudioManager>.Instance.Play("effect_1");

        SceneBase.Instance.MessageBox.SetMessage(Localization.Get("LABEL_UI_0"));
        // One button only; the box is added as a layer of the current scene.
        SceneBase.Instance.MessageBox.ShowOneButton("확인");
        BCSceneManager.Instance.AddLayerForCurrentScene(SceneBase.Instance.MessageBox);
    }

    public void OnMemory()
    {
        Singleton<AudioManager>.Instance.Play("effect_1");

        SceneBase.Instance.MessageBox.SetMessage(Localization.Get("LABEL_UI_1"));
        SceneBase.Instance.MessageBox.ShowOneButton("확인");
        BCSceneManager.Instance.AddLayerForCurrentScene(SceneBase.Instance.MessageBox);
    }
}
