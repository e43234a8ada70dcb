/*
 * Handles the shop's buy button. A purchase checks the "Own" plus ID key, spends the saved coin
 * balance, records ownership under that key, and then hands the item to the shared ButtonEquip so
 * it is equipped at once. The same key drives the button's grey or white tint. receivedID and
 * receivedPrice must be set before BuyGun runs, and Start must have filled the manager references.
 */
using UnityEngine;
using UnityEngine.UI;

public class ButtonBuy : MonoBehaviour {
	private ShopManager shopManager;
	private ButtonEquip buttonEquip;
	public AudioClip buySound;
	public int receivedID;
	public int receivedPrice;
	
	private int currentGold;
	void Start () {
		buttonEquip = ButtonEquip.buttonEquip;
		shopManager = ShopManager.shopManager;
	}
	public void CheckBuyCapablity(int ID){
		if(CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.HasKey("Own"+ID))
			GetComponent<Image>().color = Color.grey;
		else
			GetComponent<Image>().color = Color.white;
	}
	public void BuyGun () {
		AndroidGoogleAnalytics.instance.SendEvent("Shop Button", "Click", "Buy button");
		if(!CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.HasKey("Own"+receivedID)){
			currentGold = CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.GetInt("Coin");
			// When coins fall short, nothing is spent and the cash shop scene is loaded; for
			// example 300 coins against a price of 500 leads there.
			if(currentGold >= receivedPrice){
				currentGold -= receivedPrice;
				CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.SetInt("Coin", currentGold);
				CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.SetString("Own"+receivedID, "Own"+receivedID);
				if(!CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.GetBool("MuteSound"))
					AudioSource.PlayClipAtPoint(buySound, transform.position);
				// The equipped ID is saved here as well as inside EquipGun, so it is stored before
				// any of the UI calls below run.
				CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.SetInt("EquipedGun", receivedID);
				try{
					shopManager.UpdateCoinText();
					GameObject[] objs = GameObject.FindGameObjectsWithTag("Selector");
					foreach(GameObject obj in objs){
						obj.GetComponent<SelectedItem>().Unlock();
					}
					CheckBuyCapablity(receivedID);
					buttonEquip.CheckEquipCapablity(receivedID);
					buttonEquip.receivedID = receivedID;
					buttonEquip.EquipGun();
				}catch{

				}
			}else{
				if(!CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.GetBool("MuteSound")){
					AudioSource.PlayClipAtPoint(buySound, transform.position);
				}
				Application.LoadLevel("CashShop");
			}
		}
	}
}
