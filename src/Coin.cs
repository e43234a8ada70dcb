/*
 * A pickup that, on touching the player, adds one coin, plays the coin sound, spawns an effect and
 * removes itself.
 */
using UnityEngine;

public class Coin : MonoBehaviour {
	
	private GameManager gameManager;
	
	public GameObject coinEffect;
	
	void Awake () {
		gameManager = GameManager.gManager;
	}
	
	void OnTriggerEnter2D(Collider2D col){
		
		if(col.gameObject.tag == "Player"){
			try {
				gameManager.AddCoin(1);
			} catch {
				
			}

			SoundSystem.soundSystem.MakeCoinSound();

			Instantiate(coinEffect, transform.position, Quaternion.identity);
			Destroy(this.gameObject);
		}
		
	}
}
