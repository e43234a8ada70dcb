/*
 * Freezes the player's physics, plays the scene switch sound and pulls the player toward a point
 * one unit below the ship at 3 units per second. ChangingScene switches scenes unless the game is
 * over.
 */
using UnityEngine;

public class UFO : MonoBehaviour {
	
	private GameManager gameManager;
	
	private Transform player;

	void Awake () {
		player = Player.player.gameObject.GetComponent<Transform>();
		gameManager = GameManager.gManager;
	}
	
	void Start () {
		player.rigidbody2D.isKinematic = true;
		
		SoundSystem.soundSystem.MakeSceneSwitchSound();
	}

	void Update () {
		player.position = Vector3.MoveTowards(player.position, transform.position + Vector3.down, 3f * Time.deltaTime);
	}
	
	public void ChangingScene(){
		if(gameManager.gameOver){
			return;
		}
		
		gameManager.ChangingTheScene();
	}
}
