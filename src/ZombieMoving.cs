/*
 * A zombie that walks at a speed tied to game speed. It hurts the player once on contact and dies
 * from a bullet or from physical contact with the player. A random value sets its facing and speed
 * band, and the shadow it hides on leaving the ground only starts tracking after one second.
 */
using UnityEngine;

public class ZombieMoving : MonoBehaviour {
	public float moveSpeed;
	private Transform transZom;
	private float randDirection;
	private Vector3 localScale;
	private GameManager gameManager;
	private Player playerObj;
	public GameObject zombieHead;

	public Transform blood;
	
	private bool hitPlayer;

	public GameObject shadow;
	private bool showShadow;
	
	void Awake () {
		playerObj = Player.player;
		transZom = GetComponent<Transform>();
		
		localScale = transZom.localScale;
		
		// The head starts solid; touching the player turns it into a trigger.
		zombieHead.GetComponent<BoxCollider2D>().isTrigger = false;
	}

	// Use this for initialization
	void Start () {
		gameManager = GameManager.gManager;
		
		Destroy(gameObject, 10f);

		// The range -1 to 1.3 makes a flipped, slower zombie about 43 percent likely.
		randDirection = Random.Range(-1f, 1.3f);
		
		if(randDirection < 0f){
			
			localScale.x *= -1;
			
			transZom.localScale = localScale;
		}
		
		UpdateSpeed();
		
		if(transZom.position.y > 3f){
			shadow.SetActive(false);
		}else{
			shadow.SetActive(true);
		}
		
		Invoke("EnableShadow", 1f);
	}
	
	void FixedUpdate () {
		transZom.Translate(Vector3.left * moveSpeed * Time.fixedDeltaTime);
	}

	void OnTriggerEnter2D(Collider2D col){
		
		if(col.gameObject.tag == "Player"){
			
			zombieHead.GetComponent<BoxCollider2D>().isTrigger = true;
			
			if(!hitPlayer){
				try {
					playerObj.Hurt();
				} catch {
					
				}
				
				hitPlayer = true;
			}
		}
		
		if(col.gameObject.tag == "Bullet"){

			try {

				// Piercing bullets survive the hit. If the collider has no Bullet component, the
				// exception path treats it as a JetpackBullet and only plays its effect.
				if(!col.GetComponent<Bullet>().xuyen){
					Destroy(col.gameObject);
				}

			} catch {

				col.GetComponent<JetpackBullet>().InitEffect();

			}

			Die();
		}
		
	}
	
	void OnCollisionEnter2D(Collision2D col){
		
		if(col.gameObject.tag == "Player"){
			Die();
		}
	}

	public void Die () {
		try {
			gameManager.AddCoin(5);

			SoundSystem.soundSystem.MakeZombieDieSound();
			
			gameManager.killedCounter++;
		} catch {
			
		}

	    
		Instantiate(blood, transZom.position, Quaternion.identity);

		Destroy(this.gameObject);	
		
    }
	
	/// <summary>
	/// Freezes the zombie in place and kills it one second later.
	/// </summary>
	public void BoxEffect(){
		Invoke("DieOfEffect", 1f);
		rigidbody2D.isKinematic = true;
		enabled = false;
	}
	
	void DieOfEffect(){
		enabled = true;
		Die();
	}

	public void UpdateSpeed(){

		if(randDirection < 0f){
			// For example, gameSpeed 5 gives 8 for flipped zombies and 12 for normal ones; after
			// game over they drift at -2 or 2.
			moveSpeed = gameManager.gameSpeed + 5f - 2f;
		}else{
			moveSpeed = gameManager.gameSpeed + 5f + 2f;
		}
		
		if(gameManager.gameOver){
			if(randDirection < 0f){
				moveSpeed = - 2f;
			}else{
				moveSpeed = 2f;
			}
		}
	}
	
	void OnCollisionExit2D(Collision2D col){
		
		if(col.gameObject.tag == "Ground" && showShadow){
			shadow.SetActive(false);
			
			showShadow = false;
		}
		
	}

	
	void EnableShadow(){
		shadow.SetActive(true);
		showShadow = true;
	}
}
