/*
 * Wires the Adpopcorn offerwall plugin into the app. InitOfferwall starts the plugin and its
 * session, sets the user id and registers callbacks. Unity pause and quit messages end or restart
 * the session. Closing the offerwall asks for pending rewards, and each reward sent to
 * mOnGetRewardInfo goes to BecomeOfferwallAds and is confirmed back to the plugin only when a
 * listener took it.
 */
using System;
using UnityEngine;

public class AdpopcornHandler : MonoBehaviour
{
    private string oldRewardKey;
    public void InitOfferwall(string userId)
    {
        IgaworksUnityAOS.IgaworksUnityPluginAOS.InitPlugin();
        IgaworksUnityAOS.IgaworksUnityPluginAOS.Common.startApplication();
        IgaworksUnityAOS.IgaworksUnityPluginAOS.Common.startSession();
        
        IgaworksUnityAOS.IgaworksUnityPluginAOS.Common.setUserId(userId);
        IgaworksUnityAOS.IgaworksUnityPluginAOS.Adpopcorn.setSensorLandscapeEnable(false);
        
        IgaworksUnityAOS.IgaworksUnityPluginAOS.OnClosedOfferwallPage = mOnClosedOfferwallPage;
        
        IgaworksUnityAOS.IgaworksUnityPluginAOS.Adpopcorn.setClientRewardEventListener();
        IgaworksUnityAOS.IgaworksUnityPluginAOS.Adpopcorn.setAdpopcornOfferwallEventListener();
        
        IgaworksUnityAOS.IgaworksUnityPluginAOS.OnGetRewardInfo = mOnGetRewardInfo;
        // LiveOps popups are set up only when the settings flag is on; OnApplicationPause checks
        // the same flag before resuming LiveOps.
        if (BecomeSettings.Instance.OfferwallAdpopcornLiveOps)
        {
            IgaworksUnityAOS.IgaworksUnityPluginAOS.LiveOps.initialize();
            IgaworksUnityAOS.IgaworksUnityPluginAOS.LiveOps.requestPopupResource();
        }
        
    }
    
    public void ShowPopup(string popupKey)
    {
        IgaworksUnityAOS.IgaworksUnityPluginAOS.LiveOps.showPopUp (popupKey);
    }

    
    public void ShowOfferwall()
    {
        IgaworksUnityAOS.IgaworksUnityPluginAOS.Adpopcorn.openOfferwall();
    }

    public virtual void OnApplicationQuit() 
    {
        IgaworksUnityAOS.IgaworksUnityPluginAOS.Common.endSession();
    }
    
    private void OnApplicationPause(bool pauseStatus)
    {
        if (pauseStatus)
        {
            IgaworksUnityAOS.IgaworksUnityPluginAOS.Common.endSession();
        }
        else
        {
            IgaworksUnityAOS.IgaworksUnityPluginAOS.Common.startSession();
            if (BecomeSettings.Instance.OfferwallAdpopcornLiveOps)
            {
                IgaworksUnityAOS.IgaworksUnityPluginAOS.LiveOps.resume();
            }
        }
    }

    
    /// <summary>
    /// Asks the plugin for client rewards still pending; mOnGetRewardInfo is the handler registered
    /// for reward info.
    /// </summary>
    private void mOnClosedOfferwallPage()
    {
        IgaworksUnityAOS.IgaworksUnityPluginAOS.Adpopcorn.getClientPendingRewardItems();
    }

    
    private void mOnGetRewardInfo(string campaignkey, string campaignname, string quantity, string cv, string rewardkey)
    {   
        // quantity must be an integer string, since int.Parse throws otherwise.
        int reward = int.Parse(quantity);
        // The last granted reward key is kept, so after a grant of 50 under key k1, a repeat
        // callback for k1 returns here without granting again.
        if (rewardkey.Equals(oldRewardKey)) 
        {
            return;
        }
        
        // The key is stored and didGiveRewardItem sent only when the point listener accepted the
        // reward; otherwise the same reward can arrive again later.
        if (reward > 0 && BecomeOfferwallAds.Instance.GivePointForUser(reward)) 
        {
            oldRewardKey = rewardkey;
            BecomeOfferwallAds.Instance.SendRetention("Adpopcorn");
            IgaworksUnityAOS.IgaworksUnityPluginAOS.Adpopcorn.didGiveRewardItem(cv, rewardkey);
        }
    }
}
