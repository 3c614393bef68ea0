/*
 * Plays a power-on cutscene and then returns the story to dialogue. StartLayer shows the layer and
 * waits two seconds before playing the download animation with a sound. When OnAnimationEnd runs,
 * it moves the story forward one step, sets heroine power to 100 and replaces the scene with Talk
 * without a cover.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public class LayerPowerOn : BCLayer
{
    public Animation Anim;

    public override void StartLayer()
    {
        base.StartLayer();
        // Invoke finds StartAnimation by its name string, so renaming that method silently stops
        // the animation.
        Invoke("StartAnimation", 2.0f);
        gameObject.SetActive(true);

    }
    void StartAnimation()
    {
        
        Anim.Play("Download");
        Singleton<AudioManager>.Instance.Play("effect_15");
    }

    public override void EndLayer()
    {
        base.EndLayer();
        gameObject.SetActive(false);
    }

    private void OnAnimationEnd()
    {
        // Keeps the current story day, increments the step by one (for example 3 becomes 4), and
        // resets the third value to 0.
        Singleton<UserInfoManager>.Instance.SetStoryData(Singleton<UserInfoManager>.Instance.GetStoryDay(), Singleton<UserInfoManager>.Instance.GetStoryStep() + 1, 0);
        Singleton<UserInfoManager>.Instance.SetHeroinPower(100);

        Dictionary<string, object> param = new Dictionary<string, object>();
        param.Add("isShowCover", false);
        // ACTION_REPLACE swaps out the current scene, and isShowCover false is passed along to
        // Talk.
        BCSceneManager.Instance.Action(BCSceneManager.ACTION.ACTION_REPLACE, "Talk", param);
    }

    private void OnAnimationFadeIn()
    {

    }
}
