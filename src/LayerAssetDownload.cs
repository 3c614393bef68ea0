/*
 * Shows asset bundle download progress. While the object is active it holds the manager's progress
 * and completion delegates, which update a counter label, a progress bar and two particle systems.
 * On completion it either plays the download animation with a sound or shows a failure text;
 * downloads start through AssetBundleDownload.
 */
using UnityEngine;

public class LayerAssetDownload : BCLayer {
    public Animation        Anim;
    public UIProgressBar    ProgressBar;
    public UILabel          LabelText;
    public GameObject       Particle;
    public ParticleSystem   Particle1;
    public ParticleSystem   Particle2;
    public UILabel          LabelDesc;

    public override void StartLayer ()
    {
        base.StartLayer();
        gameObject.SetActive(true);
    }

    public override void EndLayer ()
    {
        base.EndLayer();
        gameObject.SetActive(false);
    }

    void OnEnable ()
    {
        // Plain assignment replaces any handler already set, so only this layer gets the callbacks
        // while enabled; EndLayer deactivates the object and OnDisable then clears them.
        Singleton<AssetBundleManager>.Instance.downloadProgress  = OnDownLoadProgress;
        Singleton<AssetBundleManager>.Instance.downloadComplete  = OnDownLoadNotification;
    }

    void OnDisable ()
    {
        Singleton<AssetBundleManager>.Instance.downloadProgress  = null;
        Singleton<AssetBundleManager>.Instance.downloadComplete  = null;
    }

    void OnDownLoadProgress (float progress, int index, int totalSize) 
    {
        LabelText.text      = string.Format("{0}/{1}", index, totalSize);
        ProgressBar.value   = progress;

        // Float division: index 3 of totalSize 12 gives 0.25, so a particle size of 0.0375 and a
        // colour alpha of 0.25; a totalSize of zero yields NaN or infinity rather than an
        // exception.
        float amount = (float) index / (float) totalSize;
        Particle1.startSize = amount * 0.15f;
        Particle2.startColor = new Color(140f / 255f, 200f / 255f, 210f / 255f, amount);
    }

    void OnDownLoadNotification (bool isSuccess)
    {
        if (isSuccess) {
            Anim.Play("Download");
            Singleton<AudioManager>.Instance.Play("effect_15");
        }
        else {
            LabelDesc.text = Strings.STRING_DOWNLOAD_FAIL;
        }
    }

    void OnAnimationFadeIn ()
    {
        SceneBase.Instance.StartCoroutine(SceneBase.Instance.FadeIn());
    }

    void OnAnimationEnd ()
    {
        EndLayer();
    }

    public void AssetBundleDownload(string[] downloadFiles)
    {
        // Requests every listed file with the fixed ASSETBUNDLE_VERSION; progress and completion
        // reach this layer only while it is enabled.
        Singleton<AssetBundleManager>.Instance.assetBundleRequestArray(downloadFiles, Integers.ASSETBUNDLE_VERSION);
    }
}
