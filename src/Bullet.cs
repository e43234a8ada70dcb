/*
 * Moves a projectile along its local right axis and resolves hits by tag. Zombies get an effect
 * and a sound, ground stops the bullet, and traps are destroyed for a coin reward when
 * destroyTrapCapable is set. Effect and sound spawning sits in try blocks, so a missing prefab or
 * clip does not stop the rest of the collision handling.
 */
using UnityEngine;

public class Bullet : MonoBehaviour {
	public float speed;
	
	private Transform transBullet;
	
	public bool xuyen;
	public bool destroyTrapCapable;
	
	public int damage;
	
	public AudioClip explosionSound;
	
	private GameManager gameManager;
	
	public Transform effect;
	
	void Awake () {
		transBullet = GetComponent<Transform>();
	}
	
	void Start () {
		gameManager = GameManager.gManager;
	}
	
	void FixedUpdate () {
		transBullet.Translate(Vector3.right * speed * Time.deltaTime);
	}
	
	
	void OnBecameInvisible(){
		Destroy(this.gameObject);
	}
	
	public void DestroyAtEnd(){
		Destroy(this.gameObject);
	}
	
	
	void OnTriggerEnter2D(Collider2D col){
		
		// The bullet is not destroyed here; the zombie's own trigger handler removes it unless it
		// is piercing.
		if(col.gameObject.tag == "Zombie"){
			try {
				Instantiate(effect, col.transform.position, Quaternion.identity);
				// Sound is skipped whenever the stored MuteSound preference is true.
				if(!CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.GetBool("MuteSound")){
					AudioSource.PlayClipAtPoint(explosionSound, transBullet.position);
				}
			} catch {
				
			}
		}
		
		if(col.gameObject.tag == "Ground"){
			
			try {
				Instantiate(effect, transform.position, Quaternion.identity);
				
				if(!CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.GetBool("MuteSound")){
					AudioSource.PlayClipAtPoint(explosionSound, transBullet.position);	
				}
			} catch {
				
			}
			
			Destroy(this.gameObject);
		}
		
		// Each trap destroyed this way adds 5 coins. With xuyen set the bullet keeps flying after
		// removing the trap; otherwise both are destroyed.
		if(col.gameObject.tag == "Trap" && destroyTrapCapable){
			
			gameManager.AddCoin(5);
			
			if(xuyen){
				
			try {
				Instantiate(effect, transform.position, Quaternion.identity);
				
				if(!CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.GetBool("MuteSound")){
					AudioSource.PlayClipAtPoint(explosionSound, transBullet.position);	
				}
			} catch {
				
			}
			
				Destroy(col.gameObject);
				
			}else{
				
			try {
				Instantiate(effect, transform.position, Quaternion.identity);
				
				if(!CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.GetBool("MuteSound")){
					AudioSource.PlayClipAtPoint(explosionSound, transBullet.position);	
				}
			} catch {
				
			}
				
				Destroy(col.gameObject);
				Destroy(gameObject);
			}
		}
		

	}

	public void InitEffect(){
		try {
			Instantiate(effect, transform.position, Quaternion.identity);
			
			if(!CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.GetBool("MuteSound")){
				AudioSource.PlayClipAtPoint(explosionSound, transBullet.position);	
			}
		} catch {

		}
	}
}
