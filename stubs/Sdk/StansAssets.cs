// Stand-in for Stan's Assets (Android billing, iOS store restore and pop-ups, SPTwitter, the Singleton pattern); no store or device here.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace SA.Common.Pattern
{
	/// <summary>One component of T for the whole game: the one in the scene, else a new object kept across scenes.</summary>
	public abstract class Singleton<T> : MonoBehaviour where T : MonoBehaviour
	{
		static T instance;

		public static T Instance
		{
			get
			{
				if (instance == null)
				{
					instance = FindObjectOfType(typeof(T)) as T;
					if (instance == null)
					{
						GameObject go = new GameObject(typeof(T).Name);
						DontDestroyOnLoad(go);
						instance = go.AddComponent<T>();
					}
				}
				return instance;
			}
		}
	}
}

namespace SA.Common.Models
{
	public class Error
	{
		public int Code;
		public string Message;
	}
}

namespace SA.IOSNative.StoreKit
{
	public class RestoreResult
	{
		public bool IsSucceeded;
		public SA.Common.Models.Error Error;
	}

	/// <summary>An iOS store: never restores anything on Android.</summary>
	public static class PaymentManager
	{
		public static event Action<RestoreResult> OnRestoreComplete;
	}
}

/// <summary>Google Play's answer to a billing call.</summary>
public class BillingResult
{
	public BillingResult(bool isSuccess, GooglePurchaseTemplate purchase = null)
	{
		IsSuccess = isSuccess;
		Purchase = purchase;
	}

	public bool IsSuccess { get; private set; }
	public GooglePurchaseTemplate Purchase { get; private set; }
}

public class GooglePurchaseTemplate
{
	public string SKU;
	public string OriginalJson;
}

public class GoogleInventory
{
	internal readonly List<GooglePurchaseTemplate> held = new List<GooglePurchaseTemplate>();

	/// <summary>The purchases not yet consumed (a copy, so a consume while the game walks it does not disturb it).</summary>
	public List<GooglePurchaseTemplate> Purchases { get { return new List<GooglePurchaseTemplate>(held); } }
}

/// <summary>
/// The Play store: connecting and fetching products succeed; a purchase is refused (unpaid) unless a test has
/// set TestStorePays, then it enters Inventory until consumed. Answers come on the next frame.
/// </summary>
public class AndroidInAppPurchaseManager : SA.Common.Pattern.Singleton<AndroidInAppPurchaseManager>
{
	/// <summary>For tests only: true makes Purchase pay. Nothing else sets it.</summary>
	public static bool TestStorePays;

	public static event Action<BillingResult> ActionBillingSetupFinished;
	public static event Action<BillingResult> ActionRetrieveProducsFinished;
	public static event Action<BillingResult> ActionProductPurchased;
	public static event Action<BillingResult> ActionProductConsumed;

	public static AndroidInAppPurchaseManager Client { get { return Instance; } }

	public GoogleInventory Inventory { get; } = new GoogleInventory();
	readonly List<string> products = new List<string>();
	static int orders;

	public void AddProduct(string sku)
	{
		if (!products.Contains(sku))
			products.Add(sku);
	}

	public void Connect(string base64PublicKey)
	{
		Debug.Log("billing: connect");
		SdkRunner.Later(() => ActionBillingSetupFinished?.Invoke(new BillingResult(true)));
	}

	public void RetrieveProducDetails()
	{
		Debug.Log("billing: product details for " + string.Join(", ", products));
		SdkRunner.Later(() => ActionRetrieveProducsFinished?.Invoke(new BillingResult(true)));
	}

	public void Purchase(string sku)
	{
		Debug.Log("billing: purchase " + sku + (TestStorePays ? " (test store pays)" : " (unpaid)"));
		SdkRunner.Later(() =>
		{
			if (!TestStorePays)
			{
				ActionProductPurchased?.Invoke(new BillingResult(false));
				return;
			}
			orders++;
			GooglePurchaseTemplate purchase = new GooglePurchaseTemplate { SKU = sku };
			purchase.OriginalJson = string.Format("{{\"orderId\":\"{0}\",\"productId\":\"{1}\",\"purchaseTime\":{2},\"purchaseState\":0,\"purchaseToken\":\"{3}\"}}",
				"GPA.0000-" + orders, sku, DateTimeOffset.UtcNow.ToUnixTimeMilliseconds(), Guid.NewGuid().ToString("N"));
			Inventory.held.Add(purchase);
			ActionProductPurchased?.Invoke(new BillingResult(true, purchase));
		});
	}

	public void Consume(string sku)
	{
		GooglePurchaseTemplate purchase = Inventory.held.Find(p => p.SKU == sku);
		Inventory.held.Remove(purchase);
		Debug.Log("billing: consume " + sku);
		SdkRunner.Later(() => ActionProductConsumed?.Invoke(new BillingResult(true, purchase)));
	}
}

public static class IOSNativePopUpManager
{
	public static void showMessage(string title, string message)
	{
		EngineHost.Report("popup", title + ": " + message);
	}

	public static void dismissCurrentAlert()
	{
		Debug.Log("popup dismissed");
	}
}

public class TWResult
{
	public TWResult(bool succeeded)
	{
		IsSucceeded = succeeded;
	}

	public bool IsSucceeded { get; private set; }

	public override string ToString() { return "TWResult(" + IsSucceeded + ")"; }
}

/// <summary>Twitter through Stan's Assets: init and sign-in succeed, a post is written to GAME_DATA_DIR/posts.</summary>
public class SPTwitter : SA.Common.Pattern.Singleton<SPTwitter>
{
	public event Action<TWResult> OnTwitterInitedAction;
	public event Action<TWResult> OnAuthCompleteAction;
	public event Action<TWResult> OnPostingCompleteAction;

	public bool IsInited { get; private set; }
	public bool IsAuthed { get; private set; }

	public void Init(string consumerKey, string consumerSecret)
	{
		Init();
	}

	public void Init()
	{
		SdkRunner.Later(() =>
		{
			IsInited = true;
			if (OnTwitterInitedAction != null)
				OnTwitterInitedAction(new TWResult(true));
		});
	}

	public void AuthenticateUser()
	{
		SdkRunner.Later(() =>
		{
			IsAuthed = true;
			if (OnAuthCompleteAction != null)
				OnAuthCompleteAction(new TWResult(true));
		});
	}

	public void Post(string status, Texture2D picture = null)
	{
		SdkRunner.Later(() =>
		{
			SocialPosts.Write(status, picture, null);
			if (OnPostingCompleteAction != null)
				OnPostingCompleteAction(new TWResult(true));
		});
	}
}
