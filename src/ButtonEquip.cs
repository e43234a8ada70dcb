/*
 * Shows and changes the equipped weapon in the shop. Awake publishes the instance through a static
 * field so other scripts, such as the buy button, can reach it, and Start shows the saved equipped
 * weapon's sprite. EquipGun saves a new equipped ID only when the matching "Own" key exists.
 * CheckEquipCapablity tints the button yellow for owned items and grey otherwise.
 */
using UnityEngine;
using UnityEngine.UI;

public class ButtonEquip : MonoBehaviour {
	public Image imgEquipedGun;
	public AudioClip equipSound;
	public static ButtonEquip buttonEquip;
	public int receivedID;
	public Image imgShotGun, imgGatling, imgUzi, imgRaigun, imgCanon, imgJetPack;
	// Use this for initialization
	void Awake () {
		buttonEquip = this;
	}
	void Start () {
		if(CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.HasKey("EquipedGun")){
			// IDs map 0 imgShotGun, 1 imgCanon, 2 imgGatling, 3 imgRaigun, 4 imgUzi, 5 imgJetPack;
			// any other ID leaves the sprite unchanged, and with no saved key the imgShotGun
			// sprite is shown.
			switch(CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.GetInt("EquipedGun")){
				case 0:
					imgEquipedGun.sprite = imgShotGun.sprite;
				break;
				case 1:
					imgEquipedGun.sprite = imgCanon.sprite;
				break;
				case 2:
					imgEquipedGun.sprite = imgGatling.sprite;
				break;
				case 3:
					imgEquipedGun.sprite = imgRaigun.sprite;
				break;
				case 4:
					imgEquipedGun.sprite = imgUzi.sprite;
				break;
				case 5:
					imgEquipedGun.sprite = imgJetPack.sprite;
				break;
			}
		}else
			imgEquipedGun.sprite = imgShotGun.sprite;
	}

	public void CheckEquipCapablity(int ID){
		if(CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.HasKey("Own"+ID))
			GetComponent<Image>().color = Color.yellow;
		else
			GetComponent<Image>().color = Color.grey;
	}

	public void EquipGun () {
		AndroidGoogleAnalytics.instance.SendEvent("Shop Button", "Click", "Equip button");
		// The analytics event and sound fire on every press, even when the item is not owned and
		// nothing changes.
		if(!CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.GetBool("MuteSound"))
			AudioSource.PlayClipAtPoint(equipSound, transform.position);
		if(CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.HasKey("Own"+receivedID)){
			CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.SetInt("EquipedGun", receivedID);
			// Uses the same ID-to-sprite mapping as Start, so the two switches must be changed
			// together.
			switch(receivedID){
				case 0:
					imgEquipedGun.sprite = imgShotGun.sprite;
				break;
				case 1:
					imgEquipedGun.sprite = imgCanon.sprite;
				break;
				case 2:
					imgEquipedGun.sprite = imgGatling.sprite;
				break;
				case 3:
					imgEquipedGun.sprite = imgRaigun.sprite;
				break;
				case 4:
					imgEquipedGun.sprite = imgUzi.sprite;
				break;
				case 5:
					imgEquipedGun.sprite = imgJetPack.sprite;
				break;
			}
		}
	}
}
