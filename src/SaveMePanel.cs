/*
 * Offers a paid continue after death. The price grows with the saves already bought, paying
 * reloads the current scene with the SaveMe flag set, and declining shows the game-over panel and
 * resets the counter.
 */
using UnityEngine;
using UnityEngine.UI;

public class SaveMePanel : MonoBehaviour {

	public GameObject GameOverPanel;
	public Text saveMeCostText;
	public int saveMeCost;
	private GameManager gManager;

	// Use this for initialization
	void Start () {
		CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.SetBool("PressKeyBack", false);
		gManager = GameManager.gManager;
		// SaveMeTime 1 to 4 costs 500, 1000, 2000 and 4000; any other value costs 8000.
		switch(CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.GetInt("SaveMeTime")){
			case 1:
				saveMeCost = 500;
				break;
			case 2:
				saveMeCost = 1000;
				break;
			case 3:
				saveMeCost = 2000;
				break;
			case 4:
				saveMeCost = 4000;
				break;
			default:
				saveMeCost = 8000;
				break;
		}
		saveMeCostText.text = saveMeCost.ToString();
	}
	public void SetActiveGOPanel () {
		CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.SetInt("SaveMeTime", 1);
		GameOverPanel.SetActive(true);
		gManager.ShowInterstitialAds();
		gameObject.SetActive(false);
	}

	public void SaveMe () {
		AndroidGoogleAnalytics.instance.SendEvent("Gameplay Button", "Click", "Save Me button");
		// Too few coins returns with no charge and no feedback.
		if(CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.GetInt("Coin") < saveMeCost)
			return;
		CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.SetInt("Coin", CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.GetInt("Coin") - saveMeCost);
		CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.SetBool("SaveMe", true);
		// Each purchase raises the counter by one, so the second save costs 1000 and the third
		// 2000, until SetActiveGOPanel resets it to 1.
		CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.SetInt("SaveMeTime", CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.GetInt("SaveMeTime")+1);
		Application.LoadLevel(Application.loadedLevel);
	}


}
