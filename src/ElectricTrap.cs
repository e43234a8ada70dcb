/*
 * An electric hazard that spawns at a random rotation and slides toward a point 20 units to its
 * left at a speed derived from game speed. It hurts the player at most once and destroys itself
 * after five seconds.
 */
using UnityEngine;

public class ElectricTrap : MonoBehaviour {
	private Player player;
	
	private Transform transTrap;
	
	private float deltaSpeed;
	
	private GameManager gameManager;
	
	public static ElectricTrap electricTrap;
	
	private Vector3 dir;

	private bool hurted;
	
	void Awake () {
		electricTrap = this;
		
		transTrap = GetComponent<Transform>();
	}
	
	void Start () {
		player = Player.player;
		gameManager = GameManager.gManager;
		
		dir = new Vector3(transTrap.position.x - 20, transTrap.position.y, transTrap.position.z);
		
		float angle = Random.Range(0, 360);
		transTrap.rotation = Quaternion.Euler(new Vector3(0, 0, angle));		
		
		UpdateSpeed();
		
		Destroy(this.gameObject, 5f);
	}
	
	void FixedUpdate () {
		transTrap.position = Vector3.MoveTowards(transTrap.position, dir, deltaSpeed);
	}
	
	void OnTriggerEnter2D(Collider2D col){
		
		if(col.gameObject.tag == "Player" && hurted == false){
			player.Hurt();
			
			hurted = true;
		}
	}
	
	public void UpdateSpeed(){
		// This is the distance per physics step. For example, gameSpeed 5 gives (5+5)/53 ≈ 0.19
		// units, and game over multiplies it by zero so the trap halts.
		deltaSpeed = (gameManager.gameSpeed + 5f) * (gameManager.gameOver ? 0 : 1) /53;
	}
}
