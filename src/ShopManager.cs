/*
 * Drives the item shop screen. Awake sets the static handle and starts billing, and Start logs the
 * view and shows the stored coin balance. The buttons play a click unless MuteSound is set, then
 * load GamePlay, MainMenu or CashShop. UpdateCoinText rereads the stored balance for callers after
 * it changes.
 */
using UnityEngine;
using UnityEngine.UI;
using CodeStage.AntiCheat.ObscuredTypes;

public class ShopManager : MonoBehaviour
{
    public Text goldText;

    public static ShopManager shopManager;

    public AudioClip pressButtonSound;

    void Awake()
    {
        shopManager = this;

        BillingManager.init();
    }
    void Start()
    {
        AndroidGoogleAnalytics.Instance.SendView("Itemshop Screen");
        AndroidGoogleAnalytics.instance.SendEvent("Screen", "Open", "ShopItem");
        goldText.text = ObscuredPrefs.GetInt("Coin").ToString();
    }

    void Update()
    {
        // Escape leaves for the menu after 0.5 seconds, through the same path as the back button.
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            Invoke("Menu", 0.5f);
        }
    }

    public void Play()
    {
        AndroidGoogleAnalytics.instance.SendEvent("Shop Button", "Click", "Play button");
        // Play does nothing until EquipedGun has been stored, so the scene only loads once that
        // key exists.
        if (ObscuredPrefs.HasKey("EquipedGun"))
        {
            if (!ObscuredPrefs.GetBool("MuteSound"))
            {
                AudioSource.PlayClipAtPoint(pressButtonSound, transform.position);
            }
            Application.LoadLevel("GamePlay");
        }
    }

    public void Menu()
    {
        AndroidGoogleAnalytics.instance.SendEvent("Shop Button", "Click", "Back button");
        if (!ObscuredPrefs.GetBool("MuteSound"))
        {
            AudioSource.PlayClipAtPoint(pressButtonSound, transform.position);
        }
        Application.LoadLevel("MainMenu");
    }

    public void CashShop()
    {
        AndroidGoogleAnalytics.instance.SendEvent("Shop Button", "Click", "Coinshop button");
        if (!ObscuredPrefs.GetBool("MuteSound"))
        {
            AudioSource.PlayClipAtPoint(pressButtonSound, transform.position);
        }
        Application.LoadLevel("CashShop");
    }

    public void UpdateCoinText()
    {
        goldText.text = ObscuredPrefs.GetInt("Coin").ToString();
    }
}
