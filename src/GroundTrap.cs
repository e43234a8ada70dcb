/*
 * Hurts the player on contact. It deactivates itself if it starts left of x 7.5 and is destroyed
 * by any collision.
 */
using UnityEngine;

public class GroundTrap : MonoBehaviour {
	void Start () {
		if(transform.position.x < 7.5f){
			gameObject.SetActive(false);
		}
	}
	
	void OnTriggerEnter2D(Collider2D col){
		if(col.gameObject.tag == "Player"){
			Player.player.Hurt();
		}
	}
	
	void OnCollisionEnter2D(Collision2D col){
		Destroy(this.gameObject);
	}
}
