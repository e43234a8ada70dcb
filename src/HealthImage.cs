/*
 * Shows remaining health as up to three heart objects, starting full.
 */
using UnityEngine;

public class HealthImage : MonoBehaviour {

	public GameObject redHeart1, redHeart2, redHeart3;

	// Use this for initialization
	void Start () {
		ShowHealth(3);
	}
	public void ShowHealth(int health){
		// ShowHealth turns on the first N hearts; values outside 0 to 3 match no case and leave
		// the hearts unchanged.
		switch(health){
			case 0:
				redHeart1.SetActive(false);
				redHeart2.SetActive(false);
				redHeart3.SetActive(false);
				break;
			case 1:
				redHeart1.SetActive(true);
				redHeart2.SetActive(false);
				redHeart3.SetActive(false);
				break;
			case 2:
				redHeart1.SetActive(true);
				redHeart2.SetActive(true);
				redHeart3.SetActive(false);
				break;
			case 3:
				redHeart1.SetActive(true);
				redHeart2.SetActive(true);
				redHeart3.SetActive(true);
				break;
		}
	}
}
