/*
 * Hosts the four offerwall handlers and carries points between them and the game. Start waits one
 * second, gets a persistent user id and creates one child object per handler, each set up with
 * that id. Handlers report earned points through GivePointForUser, which passes them to
 * Event_OfferwallSuccess listeners. They use SendRetention to log the reward source through the
 * Adbrix plugin.
 */
using UnityEngine;
using System.Collections;

public class BecomeOfferwallAds : MonoBehaviour 
{
    private static BecomeOfferwallAds _instance;
    private TnkHandler _tnkHandler;
    private AdpopcornHandler _adpopcornHandler;
    private NasHandler _nasHandler;
    private TapjoyHandler _tapjoyHandler;
    
    public static System.Action<int> Event_OfferwallSuccess;
    
    /// <summary>
    /// Looks the component up in the scene on first use and never creates one, so it is null when
    /// no instance exists.
    /// </summary>
    public static BecomeOfferwallAds Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = FindObjectOfType(typeof(BecomeOfferwallAds)) as BecomeOfferwallAds;
            }

            return _instance;
        }
    }

    /// <summary>
    /// Returns true only if some listener is subscribed; the handlers acknowledge or spend the
    /// reward with their network only on true, so points stay pending while nothing listens.
    /// </summary>
    public bool GivePointForUser(int point)
    {
        if(Event_OfferwallSuccess != null)
        {
            Event_OfferwallSuccess(point);
            return true;
        }
        return false;
    }
    
    private GameObject AddChildObject(string componentName)
    {
        var obj = new GameObject();
        obj.transform.parent = this.gameObject.transform;
        obj.name = componentName;
        
        return obj;
    }
    
    /// <summary>
    /// The handler fields stay null until this finishes, so the Show methods need Start to have run
    /// first.
    /// </summary>
    IEnumerator Start()
    {
        yield return new WaitForSeconds(1f);
        
        string userId = getUserId();
        
        _tnkHandler = AddChildObject("TnkHandler").AddComponent<TnkHandler>();
        _tnkHandler.InitOfferwall(userId);
        
        _adpopcornHandler = AddChildObject("AdpopcornHandler").AddComponent<AdpopcornHandler>();
        _adpopcornHandler.InitOfferwall(userId); 
        
        _nasHandler = AddChildObject("NasHandler").AddComponent<NasHandler>();
        _nasHandler.InitOfferwall(userId); 

        _tapjoyHandler = AddChildObject("TapjoyHandler").AddComponent<TapjoyHandler>();
        _tapjoyHandler.InitOfferwall(userId);
    }
    
    public void ShowPopup(string popupKey)
    {
        _adpopcornHandler.ShowPopup (popupKey);
    }
    
    /// <summary>
    /// Picks the network from PelraRaPlugin's offerwall setting, ignoring case: "tnk" shows TNK and
    /// anything else shows Adpopcorn, while ShowOfferwall2 shows the other one.
    /// </summary>
    public void ShowOfferwall1()
    {
        string type = SA.Common.Pattern.Singleton<PelraRaPlugin>.Instance.getOfferwall();
        if (type.ToUpper().Equals ("TNK")) {
            ShowOfferwallTnk();
        } else {
            ShowOfferwallAdpopcorn();
        }        
    }
    
    public void ShowOfferwall2()
    {
        string type = SA.Common.Pattern.Singleton<PelraRaPlugin>.Instance.getOfferwall();
        if (type.ToUpper().Equals ("TNK")) {
            ShowOfferwallAdpopcorn();
        } else {
            ShowOfferwallTnk();
        }        
    }
    
    public void ShowOfferwall3()
    {
        ShowOfferwallNas();
    }
    
    public void ShowOfferwall4()
    {
        ShowOfferwallTapjoy();
    }
    
    public void ShowOfferwallTnk()
    {
        _tnkHandler.ShowOfferwall();
    }

    public void ShowOfferwallAdpopcorn()
    {
        _adpopcornHandler.ShowOfferwall ();
    }
    
    public void ShowOfferwallNas()
    {
        _nasHandler.ShowOfferwall ();
    }
    
    public void ShowOfferwallTapjoy()
    {
        _tapjoyHandler.ShowOfferwall ();
    }
    
    public void SendFirstTimeExperience(string name)
    {
        IgaworksUnityAOS.IgaworksUnityPluginAOS.Adbrix.firstTimeExperience(name);
    }

    public void SendFirstTimeExperience(string name, string param)
    {
        IgaworksUnityAOS.IgaworksUnityPluginAOS.Adbrix.firstTimeExperience(name, param);
    }

    /// <summary>
    /// Reports the product cost as a KRW mobile payment.
    /// </summary>
    public void SendBuy(BecomeInappManager.Product product)
    {
        IgaworksUnityAOS.IgaworksUnityPluginAOS.Adbrix.purchase(
            product.product_id, 
            product.product_cost,
            IgaworksUnityAOS.IgaworksUnityPluginAOS.Adbrix.Currency.KR_KRW,
            IgaworksUnityAOS.IgaworksUnityPluginAOS.Adbrix.IgawPaymentMethod.MOBILE_PAYMENT
        );
    }
    
    public void SendRetention(string name)
    {
        IgaworksUnityAOS.IgaworksUnityPluginAOS.Adbrix.retention(name);
    }
    
    public void SendRetention(string name, string param)
    {
        IgaworksUnityAOS.IgaworksUnityPluginAOS.Adbrix.retention(name, param);
    }
    
    /// <summary>
    /// Returns the GUID stored under SYSTEM_GUID, creating and saving one on the first call, so
    /// every network gets the same id across launches.
    /// </summary>
    public string getUserId()
    {
        string uuid = PlayerPrefs.GetString("SYSTEM_GUID", string.Empty);
        if (uuid.Length == 0)
        {
            uuid = System.Guid.NewGuid().ToString();
			PlayerPrefs.SetString("SYSTEM_GUID", uuid);
			PlayerPrefs.Save ();
        }
        return uuid;
    }
}
