using UnityEngine;


/// <summary>
/// Builds a plus button on the native plugin when it starts.
/// </summary>
public class GooglePlus : MonoBehaviour {

	
	AN_PlusButton PlusButton;

	
	private string PlusUrl = "https://play.google.com/store/apps/details?id=com.dalsavo.stickmanvszombie";


	void Start () {
		CreateGooglePlusButton();
	}


		

	private  void CreateGooglePlusButton()  {
		
		PlusButton = new AN_PlusButton(PlusUrl, AN_PlusBtnSize.SIZE_STANDARD, AN_PlusBtnAnnotation.ANNOTATION_BUBBLE);
		
		// Placed from the bottom-left screen origin: 150 px from the right edge and 70 px from the
		// top.
		PlusButton.SetPosition (Screen.width - 150, Screen.height - 70);
		PlusButton.Show();
		
		PlusButton.ButtonClicked +=ButtonClicked;
	}


	private void ButtonClicked () {

	}
}
