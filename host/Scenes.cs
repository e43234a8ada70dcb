/*
 * Holds the shared builders and the three simpler scenes: MainMenu, Shop and CashShop. Make
 * creates the objects, placing a child at its parent's position before parenting and setting its
 * active state last; Label, Sound and Art wrap it or make named assets with no data. Shop ties six
 * selectable items to one shared buy button and one equip button, drawing gun ids, prices and
 * icons from two parallel arrays.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The scene builders: the plainest objects that each scene's scripts need, named after the
/// fields that they fill, with blank placeholder art (named sprites, clips and sounds, no files).
/// </summary>
public static partial class Scenes
{
    /// <summary>A new object; a child sits at its parent's place until it is given its own.</summary>
    static GameObject Make(string name, Transform parent = null, bool active = true)
    {
        var g = new GameObject(name);
        // The position is copied before parenting, so the child starts with no offset from its
        // parent.
        if (parent != null) { g.transform.position = parent.position; g.transform.parent = parent; }
        g.SetActive(active);
        return g;
    }

    static Text Label(string name, Transform parent = null) { return Make(name, parent).AddComponent<Text>(); }
    static AudioClip Sound(string name) { return new AudioClip { name = name }; }
    static Sprite Art(string name) { return new Sprite { name = name }; }

    static SoundSystem Sounds()
    {
        var s = Make("SoundSystem").AddComponent<SoundSystem>();
        s.hurt = Sound("hurt"); s.jump = Sound("jump"); s.changeScene = Sound("changeScene");
        s.zombieDie = Sound("zombieDie"); s.coinSOund = Sound("coin"); s.rirfGunSound = Sound("rifle");
        s.changeGunSound = Sound("changeGun"); s.canonFireSound = Sound("canonFire"); s.canonExplosion = Sound("canonExplosion");
        s.pressButton = Sound("pressButton"); s.sceneSwitch = Sound("sceneSwitch");
        s.background = new AudioSource[0];
        return s;
    }

    public static void MainMenu()
    {
        Sounds();
        var menu = Make("MainMenu").AddComponent<MainMenu>();
        menu.buttonMuteSound = Make("buttonMuteSound");
        menu.buttonMuteMusic = Make("buttonMuteMusic");
        menu.textHightscore = Make("textHightscore").AddComponent<tk2dTextMesh>();
        Make("LeaderBoard_GGPlayService").AddComponent<LeaderBoard_GGPlayService>();
        var log = Make("Reporter");
        log.AddComponent<Reporter>();
        log.AddComponent<ReporterGUI>();
    }

    /// <summary>The guns in Player.guns order, as ButtonEquip maps them; prices are the host's choice.</summary>
    static readonly string[] gunNames = { "ShotGun", "Canon", "Gatling", "Raigun", "Uzi", "JetPack" };
    /// <summary>
    /// Prices pair with gunNames by index, which is also the item's gunID: Canon is id 1 at 1000,
    /// JetPack is id 5 at 5000, and ShotGun costs nothing.
    /// </summary>
    static readonly int[] gunPrices = { 0, 1000, 2000, 3000, 1500, 5000 };

    public static void Shop()
    {
        var shop = Make("ShopManager").AddComponent<ShopManager>();
        shop.goldText = Label("goldText");
        shop.pressButtonSound = Sound("pressButton");
        var buy = Make("buttonBuy");
        buy.AddComponent<Image>();
        buy.AddComponent<ButtonBuy>().buySound = Sound("buy");
        var equip = Make("buttonEquip");
        equip.AddComponent<Image>();
        var buttonEquip = equip.AddComponent<ButtonEquip>();
        buttonEquip.equipSound = Sound("equip");
        buttonEquip.imgEquipedGun = Make("imgEquipedGun").AddComponent<Image>();
        var icons = new Image[gunNames.Length];
        for (int i = 0; i < gunNames.Length; i++)
        {
            var item = Make("item" + gunNames[i]);
            // Every item is tagged Selector and shares the one buy button and the one equip
            // button.
            item.tag = "Selector";
            var s = item.AddComponent<SelectedItem>();
            s.gunID = i;
            s.price = gunPrices[i];
            // Only the gold icon starts shown; the name background and the check start inactive.
            s.imgBGName = Make("imgBGName", item.transform, false);
            s.imgGold = Make("imgGold", item.transform);
            s.imgCheck = Make("imgCheck", item.transform, false);
            s.buttonBuy = buy;
            s.buttonEquip = equip;
            s.priceText = Label("priceText", item.transform);
            s.selectSound = Sound("select");
            icons[i] = Make("img" + gunNames[i], item.transform).AddComponent<Image>();
            icons[i].sprite = Art(gunNames[i]);
        }
        // Icons go to ButtonEquip in gunNames order, so icons[3] is the Raigun's.
        buttonEquip.imgShotGun = icons[0]; buttonEquip.imgCanon = icons[1]; buttonEquip.imgGatling = icons[2];
        buttonEquip.imgRaigun = icons[3]; buttonEquip.imgUzi = icons[4]; buttonEquip.imgJetPack = icons[5];
    }

    public static void CashShop()
    {
        var cash = Make("CashShop").AddComponent<CashShop>();
        cash.pressButtonSound = Sound("pressButton");
        cash.coinText = Label("coinText");
    }
}
