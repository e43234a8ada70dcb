/*
 * Controls one gun entry in the shop. Start shows the owned mark if the "Own" key for this gun
 * exists, collects every object that has the same tag, and selects this entry if it is the
 * equipped gun. SelectGun highlights this entry, clears the highlight on the others, and passes
 * this gun's id and price to the buy and equip buttons. Unlock refreshes the owned mark after a
 * purchase writes the key.
 */
using UnityEngine;
using UnityEngine.UI;
using CodeStage.AntiCheat.ObscuredTypes;

public class SelectedItem : MonoBehaviour {
    #region Variables Declaration
    public GameObject imgBGName;
    GameObject[] selector;
    public int gunID;
    public GameObject imgGold, imgCheck;
    public GameObject buttonBuy, buttonEquip;
    public int price;
    public Text priceText;
    public AudioClip selectSound;
    #endregion

    #region Method Difination
    // Use this for initialization
    void Start () {
        if (ObscuredPrefs.HasKey("Own" + gunID))
        {
            imgGold.SetActive(false);
            imgCheck.SetActive(true);
        }
        // Every object with this tag should be a shop entry; SelectGun goes through the list to
        // clear their highlights.
        selector = GameObject.FindGameObjectsWithTag(gameObject.tag);
        priceText.text = price.ToString();
        if (ObscuredPrefs.GetInt("EquipedGun") == gunID)
        {
            SelectGun();
        }
    }

    public void SelectGun()
    {
        if (!ObscuredPrefs.GetBool("MuteSound"))
        {
            AudioSource.PlayClipAtPoint(selectSound, transform.position);
        }
        imgBGName.SetActive(true);
        try
        {
            // If an object has no SelectedItem, the exception stops the loop and the empty catch
            // ignores it. The buy and equip buttons are still updated afterward.
            foreach (GameObject item in selector)
            {
                if (item != this.gameObject)
                {
                    item.GetComponent<SelectedItem>().imgBGName.SetActive(false);
                }
            }
        }
        catch
        {
        }

        // CheckBuyCapablity runs before receivedID and receivedPrice are set.
        buttonBuy.GetComponent<ButtonBuy>().CheckBuyCapablity(gunID);
        buttonBuy.GetComponent<ButtonBuy>().receivedID = gunID;
        buttonBuy.GetComponent<ButtonBuy>().receivedPrice = price;

        buttonEquip.GetComponent<ButtonEquip>().CheckEquipCapablity(gunID);
        buttonEquip.GetComponent<ButtonEquip>().receivedID = gunID;
    }
    
    public void Unlock()
    {
        if (ObscuredPrefs.HasKey("Own" + gunID))
        {
            imgGold.SetActive(false);
            imgCheck.SetActive(true);
        }
    }
    #endregion
}
