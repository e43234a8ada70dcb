/*
 * Connects the game's coin packs and ad removal to the Android in-app purchase manager and turns
 * billing callbacks into saved rewards. init registers the six product IDs, subscribes the
 * purchase, consume and setup handlers, and starts loading the store. Once setup succeeds it
 * requests product details, and when those arrive it replays items still owned. A successful
 * coin-pack purchase only triggers a consume request, and the consume callback is what adds coins.
 * The ad-removal item is never consumed and just sets a flag, and each reward writes to obscured
 * prefs and reloads the current scene.
 */
using UnityEngine;
using CodeStage.AntiCheat.ObscuredTypes;

public class BillingManager : MonoBehaviour {

	public const string ITEM_1 = "com.dalsavo.stickmanvszombie.1000coin";
	public const string ITEM_2 = "com.dalsavo.stickmanvszombie.2500coin";
	public const string ITEM_3 = "com.dalsavo.stickmanvszombie.6000coin";
	public const string ITEM_4 = "com.dalsavo.stickmanvszombie";
    public const string ITEM_5 = "com.dalsavo.stickmanvszombie.25000coin";
    public const string ITEM_6 = "com.dalsavo.stickmanvszombie.removeads";
	
	/// <summary>
	/// Guards init so products and handlers are registered only once; the events are static, so a
	/// second subscription would run each handler twice and grant coins twice per consume.
	/// </summary>
	static bool ListnersAdded =  false;
	
	
	//--------------------------------------
	// INITIALIZE
	//--------------------------------------
	
	private static bool _isInited = false;
	
	public static void init() {
		if(ListnersAdded) {
			return;
		}
		
		SA_Singleton<AndroidInAppPurchaseManager>.instance.addProduct(BillingManager.ITEM_1);
		SA_Singleton<AndroidInAppPurchaseManager>.instance.addProduct(BillingManager.ITEM_2);
		SA_Singleton<AndroidInAppPurchaseManager>.instance.addProduct(BillingManager.ITEM_3);
		SA_Singleton<AndroidInAppPurchaseManager>.instance.addProduct(BillingManager.ITEM_4);
        SA_Singleton<AndroidInAppPurchaseManager>.instance.addProduct(BillingManager.ITEM_5);
        SA_Singleton<AndroidInAppPurchaseManager>.instance.addProduct(BillingManager.ITEM_6);
		
		AndroidInAppPurchaseManager.ActionProductPurchased += OnProductPurchased;	
		AndroidInAppPurchaseManager.ActionProductConsumed += OnProductConsumed;
		AndroidInAppPurchaseManager.ActionBillingSetupFinished += OnBillingConnected;
		
		//loading Inventory data
		
		SA_Singleton<AndroidInAppPurchaseManager>.instance.loadStore();
		
		ListnersAdded = true;
		
	}

	
	/// <summary>
	/// Nothing is returned here; the outcome arrives through OnProductPurchased, and a consume
	/// request's outcome arrives through OnProductConsumed.
	/// </summary>
	public static void purchase(string SKU) {
		SA_Singleton<AndroidInAppPurchaseManager>.instance.purchase(SKU);
	}
	
	public static void consume(string SKU) {
		SA_Singleton<AndroidInAppPurchaseManager>.instance.consume(SKU);
	}
	
	public static bool isInited {
		get {
			return _isInited;
		}
	}
	
	
	
	
	//--------------------------------------
	//  EVENTS
	//--------------------------------------
	private static void OnProcessingPurchasedProduct(GooglePurchaseTemplate purchase) {
		// Coin packs are consumed straight after purchase, so they can be bought again, and the
		// coins are granted in the consume callback. ITEM_6 stays owned and unlocks ad removal
		// directly, and unknown SKUs are ignored.
		switch(purchase.SKU) {
		case BillingManager.ITEM_1:
			consume(BillingManager.ITEM_1);
			break;
		case BillingManager.ITEM_2:
			consume(BillingManager.ITEM_2);
			break;
		case BillingManager.ITEM_3:
			consume(BillingManager.ITEM_3);
			break;
		case BillingManager.ITEM_4:
			consume(BillingManager.ITEM_4);
			break;
		case BillingManager.ITEM_5:
			consume(BillingManager.ITEM_5);
			break;
		case BillingManager.ITEM_6:
			RemoveAds();
			break;
		}
	}

	
	private static void OnProcessingConsumeProduct(GooglePurchaseTemplate purchase) {
		// Maps each consumed SKU to its coin amount, with ITEM_4 granting 10000. ITEM_6 has no
		// case because it is never consumed.
		switch(purchase.SKU) {
		case BillingManager.ITEM_1:
			AddCoins(1000);
			break;
		case BillingManager.ITEM_2:
			AddCoins(2500);
			break;
		case BillingManager.ITEM_3:
			AddCoins(6000);
			break;
		case BillingManager.ITEM_4:
			AddCoins(10000);
			break;
		case BillingManager.ITEM_5:
			AddCoins(25000);
			break;
		}
	}

	
	/// <summary>
	/// A failed result only shows a dialog and grants nothing; a success goes on to consume or ad
	/// removal.
	/// </summary>
	private static void OnProductPurchased(BillingResult result) {
		if(result.isSuccess) {
			OnProcessingPurchasedProduct(result.purchase);
		} else {
			ShowMessageResponse(result);
		}
	}
	
	private static void OnProductConsumed(BillingResult result) {
		if(result.isSuccess) {
			OnProcessingConsumeProduct(result.purchase);
		} else {
			ShowMessageResponse(result);
		}
	}

	
	
	
	
	private static void ShowMessageResponse(BillingResult responce) {
		// Any response code not listed here shows nothing.
		switch(responce.response) {
		case 1:
		case -1005:
			AndroidMessage.Create("Purchased Responce", "User pressed back or canceled a dialog");
			break;
		case 2:
			AndroidMessage.Create("Purchased Responce", "Network connection is down");
			break;
		case 8:
			AndroidMessage.Create("Purchased Responce", "Failure to consume since item is not owned");
			break;
		case 7:
			AndroidMessage.Create("Purchased Responce", "Failure to purchase since item is already owned");
			break;
		case 4:
			AndroidMessage.Create("Purchased Responce", "Requested product is not available for purchase");
			break;
		}
		
	}

	private static void OnBillingConnected(BillingResult result) {
		// The handler unsubscribes itself first, so a later setup event cannot start a second
		// details request. On failure nothing else happens and isInited stays false.
		AndroidInAppPurchaseManager.ActionBillingSetupFinished -= OnBillingConnected;
		
		
		if(result.isSuccess) {
			//Store connection is Successful. Next we loading product and customer purchasing details
			
			AndroidInAppPurchaseManager.ActionRetrieveProducsFinished+= OnRetrieveProductsFinised;
			SA_Singleton<AndroidInAppPurchaseManager>.instance.retrieveProducDetails();
			
			return;
		}
		
	}
	
	
	private static void OnRetrieveProductsFinised(BillingResult result)  {
		// This is a one-shot handler, like OnBillingConnected.
		AndroidInAppPurchaseManager.ActionRetrieveProducsFinished -= OnRetrieveProductsFinised;
		
		
		if(result.isSuccess) {
			UpdateStoreData();
			_isInited = true;
		} else {
			
		}
		
		
	}

	/// <summary>
	/// Replays the owned inventory once the details arrive. A coin pack still reported as purchased
	/// has not been consumed yet, so it is consumed now, and its coins come through the consume
	/// callback. An owned ad-removal item sets the flag again.
	/// </summary>
	private static void UpdateStoreData() {
		
		foreach(GoogleProductTemplate p  in SA_Singleton<AndroidInAppPurchaseManager>.instance.inventory.products) {
		}

		
		if(SA_Singleton<AndroidInAppPurchaseManager>.instance.inventory.IsProductPurchased(BillingManager.ITEM_1)) {
			consume (BillingManager.ITEM_1);
		}
		
		if(SA_Singleton<AndroidInAppPurchaseManager>.instance.inventory.IsProductPurchased(BillingManager.ITEM_2)) {
			consume (BillingManager.ITEM_2);
		}
		if(SA_Singleton<AndroidInAppPurchaseManager>.instance.inventory.IsProductPurchased(BillingManager.ITEM_3)) {
			consume (BillingManager.ITEM_3);
		}
		if(SA_Singleton<AndroidInAppPurchaseManager>.instance.inventory.IsProductPurchased(BillingManager.ITEM_4)) {
			consume (BillingManager.ITEM_4);
		}
        if(SA_Singleton<AndroidInAppPurchaseManager>.instance.inventory.IsProductPurchased(BillingManager.ITEM_5)) {
            consume (BillingManager.ITEM_5);
        }
        if(SA_Singleton<AndroidInAppPurchaseManager>.instance.inventory.IsProductPurchased(BillingManager.ITEM_6)) {
            RemoveAds();
        }
	}
    /// <summary>
    /// Adds to the saved total and reloads the scene, so screens that read Coin on Start, such as
    /// CashShop, show the new value. Example: 1200 saved plus a 2500 pack stores 3700.
    /// </summary>
    public static void AddCoins(int coin)
    {
        ObscuredPrefs.SetInt("Coin", ObscuredPrefs.GetInt("Coin") + coin);
        Application.LoadLevel(Application.loadedLevel);
    }

    /// <summary>
    /// Sets the flag that CashShop checks before offering this purchase again.
    /// </summary>
    public static void RemoveAds()
    {
        ObscuredPrefs.SetBool("RemovedAds", true);
        Application.LoadLevel(Application.loadedLevel);
    }
}
