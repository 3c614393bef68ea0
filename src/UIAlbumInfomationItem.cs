/*
 * Album slot for one character memory. SetData shows either the unlocked thumbnail or a locked
 * placeholder, and a touch either explains how to unlock it or opens the memory. Illustrations
 * open in the shared illustration layer, while the epilogue pushes its own scene with album data.
 */
using UnityEngine;
using System.Collections.Generic;

public class UIAlbumInfomationItem : MonoBehaviour
{
    int _manIndex;
    int _memoryIndex;

    public void SetData (int manIndex, int memoryIndex)
    {
        _manIndex = manIndex;
        _memoryIndex = memoryIndex;

        if (Singleton<UserInfoManager>.Instance.GetManMemoryClear(_manIndex, (Integers.Memory) _memoryIndex)) {
            // 97 + manIndex gives a lowercase letter starting at a, and the memory number is
            // one-based: manIndex 1 with memoryIndex 2 gives memory_p14_1_b3.
            string normalSprite = string.Format("memory_p14_1_{0}{1}", char.ConvertFromUtf32(97 + _manIndex), _memoryIndex + 1);
            GetComponent<UIButton>().normalSprite = normalSprite;
            GetComponent<UIButton>().enabled      = true;
        }
        else {
            GetComponent<UIButton>().normalSprite = "memory_p14_1";
            // Locked slots also disable the button component.
            GetComponent<UIButton>().enabled      = false;
        }
    }

    public void OnTouch ()
    {
        Singleton<AudioManager>.Instance.Play("effect_1");

        // A locked memory shows its ALBUM_MESSAGE hint, filled with the character's name, and
        // stops there.
        if (!Singleton<UserInfoManager>.Instance.GetManMemoryClear(_manIndex, (Integers.Memory) _memoryIndex)) {
            DataMan data   = Singleton<JsonDataManager>.Instance.GetManData(_manIndex);
            string  message = string.Format(Strings.ALBUM_MESSAGE[_memoryIndex], data.info.name);

            SceneBase.Instance.MessageBox.SetMessage(message);
            SceneBase.Instance.MessageBox.ShowOneButton();
            BCSceneManager.Instance.AddLayerForCurrentScene(SceneBase.Instance.MessageBox);
            return;
        }

        switch ((Integers.Memory) _memoryIndex) {
        case Integers.Memory.DATE_MINICUT:
            // Illustration names use a one-based character number, so manIndex 0 opens
            // ep_datemini_1.
            SceneBase.Instance.Illust.SetData(string.Format("ep_datemini_{0}", _manIndex + 1));
            BCSceneManager.Instance.AddLayerForCurrentScene(SceneBase.Instance.Illust);
            break;
        case Integers.Memory.SPECIAL_DATE_ILLUST:
            SceneBase.Instance.Illust.SetData(string.Format("ep_datefull_{0}", _manIndex + 1));
            BCSceneManager.Instance.AddLayerForCurrentScene(SceneBase.Instance.Illust);
            break;
        case Integers.Memory.ENDING_ILLUST:
            SceneBase.Instance.Illust.SetData(string.Format("ep_endingfull_{0}", _manIndex + 1));
            BCSceneManager.Instance.AddLayerForCurrentScene(SceneBase.Instance.Illust);
            break;
        case Integers.Memory.EPILOGUE:
            // The album flag and manIndex go to the Epilogue scene, which is pushed on top of the
            // current one.
            Dictionary <string, object> data = new Dictionary <string, object>();
            data.Add("album", true);
            data.Add("manIndex", _manIndex);
            BCSceneManager.Instance.Action(BCSceneManager.ACTION.ACTION_PUSHFORADD, "Epilogue", data);
            break;
        }
    }
}
