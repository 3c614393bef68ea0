/*
 * On Awake, initializes the Facebook SDK if needed and activates the app, either at once when
 * already initialized or from InitCallback after Init finishes. OnHideUnity pauses the game by
 * setting Time.timeScale to 0 while the SDK hides it, and sets it back to 1 when shown.
 */
using UnityEngine;
using Facebook;
using Facebook.MiniJSON;
using Facebook.Unity;

public class FacebookManager : MonoBehaviour
{

    void Awake()
    {
        if (!FB.IsInitialized)
        {
            FB.Init(InitCallback, OnHideUnity);
        }
        else
        {
            FB.ActivateApp();
        }
      
    }

    private void InitCallback()
    {
        if (FB.IsInitialized)
        {
            FB.ActivateApp();
        }
        else
        {
            Debug.Log("Failed to Initialize the Facebook SDK");
        }
    }

    private void OnHideUnity(bool isGameShown)
    {
        if (!isGameShown)
        {
            // Pause the game - we will need to hide
            Time.timeScale = 0;
        }
        else
        {
            // Resume the game - we're getting focus again
            Time.timeScale = 1;
        }

    }
}
