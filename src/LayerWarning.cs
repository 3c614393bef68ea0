/*
 * A warning popup that offers either going back or continuing. OnBack closes it and pops the
 * current scene. OnNext resets the contest value, advances the story step and the N1 level by one
 * each, then replaces the current scene with Talk and passes an isShowCover value of false.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class LayerWarning : BCLayer
{
    public Animation Anim;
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


    public void OnBack()
    {
        Singleton<AudioManager>.Instance.Play("effect_1");
        EndLayer();
        BCSceneManager.Instance.Action(BCSceneManager.ACTION.ACTION_POP, null, null);
    }

    public void OnNext()
    {
        Singleton<AudioManager>.Instance.Play("effect_1");
        Singleton<UserInfoManager>.Instance.SetContestValue( 0 );
        // The day stays the same, the step moves up by one and the third value is set to 0. For
        // example, day 3 step 2 becomes day 3 step 3.
        Singleton<UserInfoManager>.Instance.SetStoryData( Singleton<UserInfoManager>.Instance.GetStoryDay(), Singleton<UserInfoManager>.Instance.GetStoryStep()+1 ,0);
        Singleton<UserInfoManager>.Instance.SetN1Level( Singleton<UserInfoManager>.Instance.GetN1Level() + 1 );
        Dictionary<string, object> dic = new Dictionary<string, object>();
        dic.Add("isShowCover", false);
        // The dictionary is passed with the scene action and carries isShowCover set to false into
        // the Talk scene.
        BCSceneManager.Instance.Action( BCSceneManager.ACTION.ACTION_REPLACE, "Talk", dic );
    }
}
