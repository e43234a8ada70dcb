/*
 * A kill zone: a player entering it ends the game and disables the zone, while a zombie entering
 * it just stops moving.
 */
using UnityEngine;

public class Deep : MonoBehaviour {
	private GameManager gameManager;
	
	void Awake () {
		gameManager = GameManager.gManager;
	}
	
	void OnTriggerEnter2D(Collider2D col){
		
		if(col.gameObject.tag == "Player"){
			
			gameManager.GameOver();
			
			gameObject.SetActive(false);
		}
		
		if(col.CompareTag("Zombie")){
			try {
				col.GetComponent<ZombieMoving>().enabled = false;
			} catch {
				
			}
		}

	}
}
