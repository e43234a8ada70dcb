/*
 * Drives the coin shop screen. Each button handler logs an analytics click, plays the press sound
 * unless muted, and hands a product ID to BillingManager. Awake seeds default pref flags and calls
 * BillingManager.init, which does nothing after its first run. Start shows the saved coin count,
 * and because BillingManager reloads the scene after every reward, this text is refreshed after
 * each purchase.
 */
using UnityEngine;
using CodeStage.AntiCheat.ObscuredTypes;
using UnityEngine.UI;

public class CashShop : MonoBehaviour {
    private const string productID1 = "stickmanvszombie.product.1000coins";
    private const string productID2 = "stickmanvszombie.product.2500coins";
    private const string productID3 = "stickmanvszombie.product.6000coins";
	private const string productID4 = "stickmanvszombie.product.10000coins";
	private const string productID5 = "stickmanvszombie.product.25000coins";
    private const string productID6 = "stickmanvszombie.product.removeAds";
    public AudioClip pressButtonSound;
    public Text coinText;
    
    private static bool IsInitialized = false;

    void Awake () {
        // Writes false only when the key is absent, so an existing true value, such as RemovedAds
        // after a purchase, is kept.
        if(!ObscuredPrefs.HasKey("Restore"))
		{
			ObscuredPrefs.SetBool("Restore", false);
		}
        if(!ObscuredPrefs.HasKey("RemovedAds"))
        {
            ObscuredPrefs.SetBool("RemovedAds", false);
        }
        // Repeated visits return early inside init, so the billing handlers are not registered
        // again.
        BillingManager.init();

    }

	// Use this for initialization
	void Start () {
        SA_Singleton<AndroidGoogleAnalytics>.Instance.SendView("Coinshop Screen");
        SA_Singleton<AndroidGoogleAnalytics>.instance.SendEvent("Screen","Open","Coinshop");
        coinText.text = ObscuredPrefs.GetInt("Coin").ToString();
	}
	
	// Update is called once per frame
	void Update () {
        // Escape is the Android back key in Unity. The scene change is delayed half a second, and
        // each further press within that time queues another call.
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            Invoke("BackToShop", 0.5f);
        }
	}

	/// <summary>
	/// Also used by the on-screen back button; it loads the Shop scene.
	/// </summary>
	public void BackToShop()
	{
        SA_Singleton<AndroidGoogleAnalytics>.instance.SendEvent("Coinshop Button", "Click", "Back button");
        if (ObscuredPrefs.GetBool("MuteSound") == false)
        {
            AudioSource.PlayClipAtPoint(pressButtonSound, transform.position);
        }
		Application.LoadLevel("Shop");
	}

	/// <summary>
	/// Every purchase button follows this pattern. The result, coins or an error dialog, arrives
	/// later through BillingManager's callbacks, not here.
	/// </summary>
	public void PurchaseItem1()
	{
        SA_Singleton<AndroidGoogleAnalytics>.instance.SendEvent("Coinshop Button", "Click", "Item1 button");
        if (ObscuredPrefs.GetBool("MuteSound") == false)
        {
            AudioSource.PlayClipAtPoint(pressButtonSound, transform.position);
        }
        BillingManager.purchase (BillingManager.ITEM_1);
	}

	public void PurchaseItem2()
	{
        SA_Singleton<AndroidGoogleAnalytics>.instance.SendEvent("Coinshop Button", "Click", "Item2 button");
        if (ObscuredPrefs.GetBool("MuteSound") == false)
        {
            AudioSource.PlayClipAtPoint(pressButtonSound, transform.position);
        }
        BillingManager.purchase (BillingManager.ITEM_2);
	}
	
	public void PurchaseItem3()
	{
        SA_Singleton<AndroidGoogleAnalytics>.instance.SendEvent("Coinshop Button", "Click", "Item3 button");
        if (ObscuredPrefs.GetBool("MuteSound") == false)
        {
            AudioSource.PlayClipAtPoint(pressButtonSound, transform.position);
        }
        BillingManager.purchase (BillingManager.ITEM_3);
	}
	
	public void PurchaseItem4()
	{
        SA_Singleton<AndroidGoogleAnalytics>.instance.SendEvent("Coinshop Button", "Click", "Item4 button");
        if (ObscuredPrefs.GetBool("MuteSound") == false) {
            AudioSource.PlayClipAtPoint(pressButtonSound, transform.position);
        }
        BillingManager.purchase (BillingManager.ITEM_4);
	}

    public void PurchaseItem5()
    {
        SA_Singleton<AndroidGoogleAnalytics>.instance.SendEvent("Coinshop Button", "Click", "Item5 button");
        if (ObscuredPrefs.GetBool("MuteSound") == false)
        {
            AudioSource.PlayClipAtPoint(pressButtonSound, transform.position);
        }
        BillingManager.purchase(BillingManager.ITEM_5);
    }

    public void PurchaseItem6()
    {
        SA_Singleton<AndroidGoogleAnalytics>.instance.SendEvent("Coinshop Button", "Click", "Item6 button");
        if (ObscuredPrefs.GetBool("MuteSound") == false)
        {
            AudioSource.PlayClipAtPoint(pressButtonSound, transform.position);
        }
        // Ad removal is never consumed, so once the flag is set the button shows a message instead
        // of starting a purchase the store would report as already owned.
        if (!ObscuredPrefs.GetBool("RemovedAds"))
        {
            BillingManager.purchase(BillingManager.ITEM_6);
        }
        else
        {
            AndroidMessage.Create("Purchased", "You purchased this item!");
        }
    }
}
