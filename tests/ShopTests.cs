/*
 * Shop checks in which OpenShop seeds coins and owned guns, equips the last owned id, opens the
 * menu and clicks Shop. It then drains Seen so later output checks start clean. Tests select
 * items, buy, equip and leave the shop, then assert on prefs, highlight children, button colours
 * and the equipped-gun sprite.
 */
using CodeStage.AntiCheat.ObscuredTypes;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class ShopTests : GameTest
{
    void OpenShop(int coins, params int[] owned)
    {
        ObscuredPrefs.SetInt("Coin", coins);
        // Each owned id N is written as key OwnN with the same text as its value; these tests
        // later check only HasKey on such keys.
        foreach (var id in owned) ObscuredPrefs.SetString("Own" + id, "Own" + id);
        // The last owned id becomes EquipedGun, so OpenShop(1500, 0, 2) opens with the gatling
        // equipped.
        if (owned.Length > 0) ObscuredPrefs.SetInt("EquipedGun", owned[owned.Length - 1]);
        Start();
        Run("click MainMenu Shop");
        Seen();
    }

    static Color Colour(string name) { return Get<Image>(name).color; }

    [Fact]
    public void ShopOpensWithCoinsChecksAndTheEquippedGun()
    {
        OpenShop(1500, 0, 2);
        Assert.Equal("1500", Get<Text>("goldText").text);
        Assert.NotNull(Child("itemGatling", "imgCheck"));
        Assert.Null(Child("itemCanon", "imgCheck"));
        Assert.NotNull(Child("itemGatling", "imgBGName"));
        Assert.Equal("Gatling", Get<Image>("imgEquipedGun").sprite.name);
        Assert.Equal(2, Get<ButtonBuy>("buttonBuy").receivedID);
    }

    [Fact]
    public void SelectingAGunHighlightsItAloneAndColoursTheButtons()
    {
        OpenShop(0);
        Run("click itemCanon SelectGun");
        Assert.NotNull(Child("itemCanon", "imgBGName"));
        Assert.Null(Child("itemShotGun", "imgBGName"));
        // An unowned gun lights Buy white and greys Equip. An owned one, such as the shotgun here,
        // greys Buy and turns Equip yellow.
        Assert.Equal(Color.white, Colour("buttonBuy"));
        Assert.Equal(Color.grey, Colour("buttonEquip"));
        Run("click itemShotGun SelectGun");
        Assert.Null(Child("itemCanon", "imgBGName"));
        Assert.Equal(Color.grey, Colour("buttonBuy"));
        Assert.Equal(Color.yellow, Colour("buttonEquip"));
    }

    [Fact]
    public void BuyingAGunTakesItsPriceOwnsAndEquipsIt()
    {
        OpenShop(1200);
        // The canon costs 1000, so 1200 coins leave 200. The next test's 999 is one short, which
        // sends the player to CashShop with coins and ownership unchanged.
        Run("click itemCanon SelectGun", "click buttonBuy BuyGun");
        Assert.Equal(200, ObscuredPrefs.GetInt("Coin"));
        Assert.True(ObscuredPrefs.HasKey("Own1"));
        Assert.Equal(1, ObscuredPrefs.GetInt("EquipedGun"));
        Assert.Equal("200", Get<Text>("goldText").text);
        Assert.NotNull(Child("itemCanon", "imgCheck"));
        Assert.Equal(Color.grey, Colour("buttonBuy"));
        Assert.Equal(Color.yellow, Colour("buttonEquip"));
        Assert.Equal("Canon", Get<Image>("imgEquipedGun").sprite.name);
        Assert.Contains("♪ buy", Seen());
    }

    [Fact]
    public void BuyingWithTooFewCoinsGoesToTheCoinShop()
    {
        OpenShop(999);
        Run("click itemCanon SelectGun", "click buttonBuy BuyGun");
        Assert.Equal("CashShop", Scene);
        Assert.Equal(999, ObscuredPrefs.GetInt("Coin"));
        Assert.False(ObscuredPrefs.HasKey("Own1"));
    }

    [Fact]
    public void EquipEquipsOnlyAnOwnedGun()
    {
        OpenShop(0, 0, 4);
        // Selecting the unowned canon and pressing Equip must keep the uzi (id 4), while the owned
        // shotgun (id 0) can be equipped.
        Run("click itemCanon SelectGun", "click buttonEquip EquipGun");
        Assert.Equal(4, ObscuredPrefs.GetInt("EquipedGun"));
        Assert.Equal("Uzi", Get<Image>("imgEquipedGun").sprite.name);
        Run("click itemShotGun SelectGun", "click buttonEquip EquipGun");
        Assert.Equal(0, ObscuredPrefs.GetInt("EquipedGun"));
        Assert.Equal("ShotGun", Get<Image>("imgEquipedGun").sprite.name);
    }

    [Theory]
    [InlineData("click ShopManager Play", "GamePlay")]
    [InlineData("click ShopManager Menu", "MainMenu")]
    [InlineData("key Escape", "MainMenu")]
    [InlineData("click ShopManager CashShop", "CashShop")]
    public void ShopButtonsLeadOn(string command, string scene)
    {
        OpenShop(0);
        // Each exit waits 0.6 s before the scene name is checked, so every command in the theory,
        // including the Escape key, gets the same delay.
        Run(command, "wait 0.6");
        Assert.Equal(scene, Scene);
    }
}
