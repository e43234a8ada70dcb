/*
 * Fills the game-over panel with the kill count, distance with an "M" suffix and coins earned, all
 * read from the shared GameManager, and may then offer a rate prompt.
 */
using UnityEngine;
using UnityEngine.UI;

public class GameOverPanel : MonoBehaviour {

	
	public Text killedText;
	public Text ranText;
	public Text coinEarnedText;
	private GameManager gManager;
	// Use this for initialization
	void Start () {
		gManager = GameManager.gManager;
		killedText.text = gManager.killedCounter.ToString();
		ranText.text = gManager.timeSurvive.ToString()+"M";
		coinEarnedText.text = gManager.coinEarned.ToString();

		// The prompt appears only when the saved play counter is a multiple of 4 and the player
		// has not rated; a counter of 8 shows it, 6 skips it.
		if(CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.GetInt("PlayTimeCounter") % 4 == 0){
			if(!CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.GetBool("RateGame")){
				AndroidRateUsPopUp popup = AndroidRateUsPopUp.Create("Do you like this game?",
				                                                     "Please rate to support future updates!",
				                                                     "market://details?id=com.dalsavo.stickmanvszombie");
							
				popup.ActionComplete += onRatePopUpClose;
			}
		}
	}
	
	/// <summary>
	/// Only a completed rating sets RateGame, so remind or decline keeps the prompt eligible on
	/// later qualifying game-overs.
	/// </summary>
	void onRatePopUpClose (AndroidDialogResult result) {
		switch(result) {
		case AndroidDialogResult.RATED:
			CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.SetBool("RateGame", true);
			break;
		case AndroidDialogResult.REMIND:
			break;
		case AndroidDialogResult.DECLINED:
			break;
			
			
		}
	}}
