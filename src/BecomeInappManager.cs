/*
 * Drives Google Play in-app billing against a billing server. Init hooks billing events and runs
 * InitProcess, which fetches the product list from the server, registers each product id with the
 * billing client and connects with the public key. Once billing setup succeeds, product details
 * are retrieved. Leftover inventory purchases and newly successful ones are then posted to the
 * server for verification. A verified purchase raises PurchaseSucceedEvent for the matching
 * product and is then consumed. Server replies are JSON whose first Item element carries msgcode,
 * which must equal MSGCODE.successed.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using UnityEngine;

public class BecomeInappManager : SA.Common.Pattern.Singleton<BecomeInappManager>
{
    public enum MSGCODE
    {
        successed = 10000,
        exception_api = 20000,
        disconnect_db = 30001,
        overlap_nickname = 10001,
        non_user = 10002,
        overlap_udid = 10003,
        non_user_no = 10004,
        non_rank_plan = 10005,
        non_rank_data = 10006,
    }
    
    /// <summary>
    /// Keeps each field as a string and converts on access, so an int getter throws if the stored
    /// text is not an integer; a Product whose field was never set holds null there, and int.Parse
    /// of null throws.
    /// </summary>
    public class Product
    {
        private string mProduct_idx;
        private string mProduct_id;
        private string mProduct_type;
        private string mProduct_cost;
        private string mProduct_give_cash;
        private string mProduct_bonus;

        public int product_idx
        {
            get { return int.Parse(mProduct_idx); }
            set { mProduct_idx = value.ToString(); }
        }
        public string product_id
        {
            get { return mProduct_id; }
            set { mProduct_id = value.ToString(); }
        }
        public int product_type
        {
            get { return int.Parse(mProduct_type); }
            set { mProduct_type = value.ToString(); }
        }
        public int product_cost
        {
            get { return int.Parse(mProduct_cost); }
            set { mProduct_cost = value.ToString(); }
        }
        public int product_give_cash
        {
            get { return int.Parse(mProduct_give_cash); }
            set { mProduct_give_cash = value.ToString(); }
        }
        public int product_bonus
        {
            get { return int.Parse(mProduct_bonus); }
            set { mProduct_bonus = value.ToString(); }
        }
    }
    
    private bool _isInited = false;
    public string UserId = string.Empty;
    public string PackageName;
    /// <summary>
    /// Filled by InitProductList; PurchaseVerification looks up verified product ids here, so a
    /// purchase of an id absent from it is consumed without raising PurchaseSucceedEvent.
    /// </summary>
    public List<Product> ProductList = new List<Product>();
    private string BillingServerURL = "https://billing.vendor.example/";
    public string AndroidBase64PublicKey = string.Empty;
    
    public static event System.Action<Product> PurchaseSucceedEvent;
    public static event System.Action<string> RestoreSucceedEvent;
        
    
    public void Init()
    {
        AndroidInAppPurchaseManager.ActionProductPurchased += OnProductPurchased;
        AndroidInAppPurchaseManager.ActionProductConsumed += OnProductConsumed;
        AndroidInAppPurchaseManager.ActionBillingSetupFinished += OnBillingConnected;
        // Events are hooked before InitProcess connects the client, so the setup result reaches
        // OnBillingConnected.
        StartCoroutine(InitProcess());
    }

    public void RestorePurchasedItem()
    {
    }
    
    public void InappPurchase(string sku)
    {
        // A new purchase starts only when the inventory holds no purchases; an earlier purchase
        // stays there until verification consumes it, and until then it holds back new ones.
        if(AndroidInAppPurchaseManager.Client.Inventory.Purchases.Count == 0) {
            AndroidInAppPurchaseManager.Client.Purchase(sku);
        }
    }
    
    /// <summary>
    /// Receives the product ids collected by GetPurchasesList; it is not called when the server
    /// returns no bill logs.
    /// </summary>
    public System.Action<string[]> GetPurchasesListSuccess;
    
    public bool IsInited
    {
        get { return _isInited; }
    }
    
    IEnumerator InitProcess()
    {
        yield return StartCoroutine(InitProductList());
        foreach (Product product in ProductList)
        {    
           AndroidInAppPurchaseManager.Client.AddProduct(product.product_id);
        }
        // Connects even if all three product list attempts failed, in which case no products were
        // added; _isInited turns true as soon as Connect is issued, not when setup finishes.
        AndroidInAppPurchaseManager.Client.Connect (AndroidBase64PublicKey );
        _isInited = true;
    }
    
    IEnumerator InitProductList()
    {
        // Up to three attempts, each preceded by a one second wait; a network error or a msgcode
        // other than successed uses up one attempt, and after the third failure ProductList is
        // left as it was.
        int retryCount = 3;
        while (retryCount > 0)
		{
            yield return new WaitForSeconds(1f);
            
            WWWForm form = new WWWForm();
            form.AddField("packageName", PackageName);
            
            WWW www = new WWW(BillingServerURL + "ProductList", form);
            yield return www;
                
            if(www.error != null)
            {
                Debug.Log("www connection error : " + www.error);
                retryCount--;
                continue;
            }
            
            string packet = Regex.Unescape(www.text);
            JSONObject json = new JSONObject(packet);
            if(json == null)
            {
                Debug.LogError("Failed Result:" + packet);
                retryCount--;
                continue;
            }

            JSONObject jsonFirst = json["Item"][0];
            // GetJsonField turns a missing or empty msgcode into "0", which fails the check below
            // and counts as a retry.
            int msgCode = int.Parse(GetJsonField(json , "msgcode"));
            if (msgCode != (int)MSGCODE.successed)
            {
                Debug.LogError("msgCode : " + msgCode);
                retryCount--;
                continue;
            }

            JSONObject itemJsonData = jsonFirst["productlist"];
            
            // Cleared only after a successful reply, then rebuilt from Item[0].productlist, whose
            // numeric fields arrive as JSON numbers and are cast to int.
            ProductList.Clear();
            for (int i = 0; i < itemJsonData.Count; i++) 
            {
                Product p = new Product();
                p.product_idx = (int)itemJsonData[i].GetField("product_idx").n;
                p.product_id = itemJsonData[i].GetField("product_id").str;
                p.product_type = (int)itemJsonData[i].GetField("product_type").n;
                p.product_cost = (int)itemJsonData[i].GetField("product_cost").n;
                p.product_give_cash = (int)itemJsonData[i].GetField("product_give_cash").n;
                p.product_bonus = (int)itemJsonData[i].GetField("product_bonus").n;
                ProductList.Add(p);
            }
            
            break;
        }
    }
    
    
    /// <summary>
    /// Uses the same retry scheme as InitProductList but also posts the user id and os, and reports
    /// the product ids in the user's bill log through GetPurchasesListSuccess.
    /// </summary>
    public IEnumerator GetPurchasesList()
    {
        int retryCount = 3;
			while (retryCount > 0)
			{
				yield return new WaitForSeconds(1f);
			
				WWWForm form = new WWWForm();
				form.AddField("packageName", PackageName);
				form.AddField("user_id", UserId);
				form.AddField("os", "1");
				WWW www = new WWW(BillingServerURL + "UserBillLogList", form);
				yield return www;
				
				if(www.error != null)
				{
					Debug.Log("www connection error : " + www.error);
					retryCount--;
					continue;
				}
			
				string packet = Regex.Unescape(www.text);
				JSONObject json = new JSONObject(packet);
				if(json == null)
				{
					Debug.LogError("Failed Result:" + packet);
					retryCount--;
					continue;
				}
				
				JSONObject jsonFirst = json["Item"][0];
				int msgCode = int.Parse(GetJsonField(json , "msgcode"));
				if (msgCode != (int)MSGCODE.successed)
				{
					Debug.LogError("msgCode : " + msgCode);
					retryCount--;
					continue;
				}
			
				JSONObject itemJsonData = jsonFirst["billLogList"];
				
				// An empty or missing billLogList ends the loop as a success without invoking the
				// callback.
				if(itemJsonData != null && itemJsonData.Count > 0)
				{
					string[] result = new string[itemJsonData.Count];
					for (int i = 0; i < itemJsonData.Count; i++) 
					{
						result[i] = itemJsonData[i].GetField("product_id").str;
					}
				
					if(GetPurchasesListSuccess != null)
					{
						GetPurchasesListSuccess(result);
					}
					
				}
			
				break;
			}
    }
    
    /// <summary>
    /// Reads a string field from the first element of json["Item"]. A missing Item gives an empty
    /// string, while a missing or empty field gives "0"; for example msgcode "10000" returns
    /// "10000" and no msgcode returns "0".
    /// </summary>
    private string GetJsonField(JSONObject json, string field)
    {
        string result = string.Empty;
        if (json == null || json["Item"] == null)
        {
            Debug.LogError("Faild Format Json:" + field);
            return string.Empty;
        }
        
        JSONObject jsonFirst = json["Item"][0];
        if (jsonFirst != null)
        {
            JSONObject jsonV = jsonFirst.GetField(field);
            if (jsonV != null)
            {
                result = jsonV.str;
            }
        }
        
        if(string.IsNullOrEmpty(result))
        {
            result = "0";
        }
        
        return result;
    }
    
    
    /// <summary>
    /// Verifies each inventory purchase in turn, waiting for one verification to finish before
    /// starting the next.
    /// </summary>
    IEnumerator InventoryPurchaseVerification() 
    {
        foreach(GooglePurchaseTemplate purchase in AndroidInAppPurchaseManager.Client.Inventory.Purchases) 
        {
            yield return StartCoroutine(PurchaseVerification(purchase.OriginalJson, purchase.SKU, null));
        }
    }
    
	/// <summary>
	/// Posts the purchase's original JSON with a language code and user id for server verification.
	/// Unlike the list fetches, it tries at once and waits one second only after a failure, for up
	/// to three attempts. After three failures the purchase is neither reported nor consumed, so it
	/// stays in the inventory for the next check.
	/// </summary>
	IEnumerator PurchaseVerification(string jsonstring, string productId, string transactionId)
	{
        int retryCount = 3;
        string user_id = string.Empty;
        string adid =this.UserId;
        // An empty UserId is sent as a fixed user_id text instead.
        if(string.Empty.Equals(adid)) {
            user_id = "NULL_ADID_ANDROID_USER";
        }
        else {
            user_id = adid;
        }
        
        // The language code defaults to EN; Chinese and ChineseTraditional both map to TW, and
        // ChineseSimplified maps to CH.
        string code = "EN";
        if(Application.systemLanguage.Equals(SystemLanguage.Korean)) {
            code = "KOR";
        }
        else if(Application.systemLanguage.Equals(SystemLanguage.English)) {
            code = "EN";
        }
        else if(Application.systemLanguage.Equals(SystemLanguage.Japanese)) {
            code = "JP";
        }
        else if(Application.systemLanguage.Equals(SystemLanguage.Chinese) || Application.systemLanguage.Equals(SystemLanguage.ChineseTraditional)) {
            code = "TW";
        }
        else if(Application.systemLanguage.Equals(SystemLanguage.ChineseSimplified)) {
            code = "CH";
        }
        
		while (retryCount > 0)
		{
			WWWForm form = new WWWForm();
			form.AddField("json", jsonstring);
			form.AddField("code", code);
			form.AddField("user_id", user_id);
			form.AddField("udid", "NULL_ADID_ANDROID_USER");
			form.AddField("serverType", "0");
			form.AddField("os", "1");
			
            string itemUrl = string.Format("{0}{1}", BillingServerURL, "v3/PurchaseVerification");
			WWW www = new WWW(itemUrl, form);
			yield return www;
			
			if(www.error != null)
			{
                Debug.Log("PurchaseVerification Error : " + www.error);
				retryCount--;
				yield return new WaitForSeconds(1f);
				continue;
			}
			
			string packet = Regex.Unescape(www.text);
			JSONObject json = new JSONObject(packet);
			if(json == null)
			{
				Debug.LogError("Failed Result:" + packet);
				retryCount--;
				yield return new WaitForSeconds(1f);
				continue;
			}
			
            int msgCode = int.Parse(GetJsonField(json , "msgcode"));
            if (msgCode != (int)MSGCODE.successed)
            {
                Debug.LogError("msgCode :" + msgCode);
                retryCount--;
				yield return new WaitForSeconds(1f);
                continue;
            }
			
            // Fires once for each ProductList entry whose id equals productId, so duplicate
            // entries raise it more than once and an unlisted id raises it not at all.
            if(PurchaseSucceedEvent != null)
            {
                foreach(Product product in ProductList)
                {
                    if(product.product_id.Equals(productId))
                    {
                        PurchaseSucceedEvent(product);
                    }
                }    
                
			}
            // Consumption follows a successful verification whether or not anyone listened, which
            // removes the purchase from the inventory that InappPurchase checks.
            AndroidInAppPurchaseManager.Client.Consume (productId);
			break;
		}
	}
    
    /// <summary>
    /// Every purchase in the inventory is verified again, not only the one just reported.
    /// </summary>
    private void OnProductPurchased(BillingResult result) {
        if(result.IsSuccess) {
            StartCoroutine(InventoryPurchaseVerification());
        } 

    }
    
    /// <summary>
    /// A failed consume is reissued for the same SKU, and each further failure reissues it again.
    /// </summary>
    private void OnProductConsumed(BillingResult result) {
        
        if(result.IsSuccess) {
           
            
        } else {
            AndroidInAppPurchaseManager.Client.Consume(result.Purchase.SKU);
        }
        
         
    }

    
    /// <summary>
    /// Unsubscribes first, so it handles one setup result per subscription; on success it waits for
    /// product details before checking for leftover purchases.
    /// </summary>
    private void OnBillingConnected(BillingResult result) {
        
        AndroidInAppPurchaseManager.ActionBillingSetupFinished -= OnBillingConnected;       
        if(result.IsSuccess) {
            AndroidInAppPurchaseManager.ActionRetrieveProducsFinished += OnRetrieveProductsFinised;    
            AndroidInAppPurchaseManager.Client.RetrieveProducDetails();
        } 

    }

    /// <summary>
    /// Runs once per retrieval; unconsumed purchases found here, such as ones whose verification
    /// failed earlier, are sent for verification.
    /// </summary>
    private void OnRetrieveProductsFinised(BillingResult result) {
        AndroidInAppPurchaseManager.ActionRetrieveProducsFinished -= OnRetrieveProductsFinised;
        
        if (result.IsSuccess && AndroidInAppPurchaseManager.Client.Inventory.Purchases.Count > 0) {
            StartCoroutine(InventoryPurchaseVerification());
        }
    }
}
