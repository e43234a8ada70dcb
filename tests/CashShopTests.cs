/*
 * Checks the cash shop. A run of 100 coins is opened through the main menu, and each paid pack
 * must add its coins to both the saved Coin pref and the coinText label. Unpaid store answers must
 * leave coins and the ads flag untouched, and both back routes must return to the Shop scene. Each
 * test sets the store's paying flag on or leaves it false, then drives the game with Run commands
 * and reads prefs, UI text and the Seen output.
 */
using CodeStage.AntiCheat.ObscuredTypes;
using UnityEngine.UI;
using Xunit;

public class CashShopTests : GameTest
{
    /// <summary>
    /// Seeds 100 coins before Start so the shop shows them, walks MainMenu to Shop to CashShop, and
    /// drains the output so later Seen calls hold only what the test itself caused.
    /// </summary>
    void OpenCashShop()
    {
        ObscuredPrefs.SetInt("Coin", 100);
        Start();
        Run("click MainMenu Shop", "click ShopManager CashShop");
        Seen();
    }

    [Fact]
    public void CoinShopOpensAndSetsBillingUpOnce()
    {
        // A purchase is made before the shop opens, and opening is expected to settle it: coinText
        // reads 2600, which is the 100 seeded plus 2500, and the product no longer counts as
        // owned.
        AndroidInAppPurchaseManager.paying = true;
        AndroidInAppPurchaseManager.instance.purchase(BillingManager.ITEM_2);
        OpenCashShop();
        Assert.Equal("2600", Get<Text>("coinText").text);
        Assert.True(BillingManager.isInited);
        Assert.False(AndroidInAppPurchaseManager.instance.inventory.IsProductPurchased(BillingManager.ITEM_2));
        // Leaving and reopening must not set billing up again; the inventory still holding 6
        // products after the reopen is the check.
        Run("click CashShop BackToShop", "click ShopManager CashShop");
        Assert.Equal(6, AndroidInAppPurchaseManager.instance.inventory.products.Count);
    }

    [Theory]
    [InlineData("PurchaseItem1", 1000)]
    [InlineData("PurchaseItem2", 2500)]
    [InlineData("PurchaseItem3", 6000)]
    [InlineData("PurchaseItem4", 10000)]
    [InlineData("PurchaseItem5", 25000)]
    public void APaidPackAddsItsCoins(string button, int coins)
    {
        OpenCashShop();
        // Paying is switched on only after the shop is open, so just this click is charged; for
        // example PurchaseItem3 must leave 100 + 6000 = 6100 in the pref and on the label.
        AndroidInAppPurchaseManager.paying = true;
        Run("click CashShop " + button);
        Assert.Equal(100 + coins, ObscuredPrefs.GetInt("Coin"));
        Assert.Equal((100 + coins).ToString(), Get<Text>("coinText").text);
    }

    [Fact]
    public void TheStoreAnswersUnpaid()
    {
        OpenCashShop();
        // With paying left false both clicks get the cancel answer, so coins stay at 100 and
        // RemovedAds stays false. Splitting on the message gives one more piece than occurrences,
        // hence Length - 1 must be 2.
        Run("click CashShop PurchaseItem1", "click CashShop PurchaseItem6");
        Assert.Equal(100, ObscuredPrefs.GetInt("Coin"));
        Assert.False(ObscuredPrefs.GetBool("RemovedAds"));
        Assert.Equal(2, Seen().Split("[message] Purchased Responce: User pressed back or canceled a dialog").Length - 1);
    }

    [Fact]
    public void RemovingAdsIsBoughtOnce()
    {
        OpenCashShop();
        AndroidInAppPurchaseManager.paying = true;
        Run("click CashShop PurchaseItem6");
        Assert.True(ObscuredPrefs.GetBool("RemovedAds"));
        // A second click on the ads pack once it is owned is expected to log this purchased
        // message.
        Run("click CashShop PurchaseItem6");
        Assert.Contains("[message] Purchased: You purchased this item!", Seen());
    }

    [Theory]
    [InlineData("click CashShop BackToShop")]
    [InlineData("key Escape")]
    public void BackReturnsToTheShop(string command)
    {
        OpenCashShop();
        // The 0.6 s wait gives the scene change time to happen before Scene is read.
        Run(command, "wait 0.6");
        Assert.Equal("Shop", Scene);
    }
}
