/*
 * Scrolls its object left at game speed plus its own offset and stops at game over. BoxEffect
 * freezes the scroll for one second.
 */
using UnityEngine;

public class MoveBackground : MonoBehaviour {
	private Transform transf;
	public float deltaSpeed;
	
	private GameManager gameManager;
	
	private float speed;
	
	void Awake () {
		transf = GetComponent<Transform>();		
	}
	
	void Start () {
		gameManager = GameManager.gManager;
		
		UpdateSpeed();
	}
	
	void FixedUpdate () {
		transf.Translate(Vector3.left * speed * Time.fixedDeltaTime);
	}
	
	
	void OnBecameInvisible(){
		Destroy(this.gameObject, 2f);
	}

	
	public void BoxEffect(){
		Invoke("BackToNormalSpeed", 1f);
		enabled = false;
	}
	
	void BackToNormalSpeed(){
		enabled = true;
	}

	/// <summary>
	/// The speed is cached here, so this must be called again whenever gameSpeed or gameOver
	/// changes.
	/// </summary>
	public void UpdateSpeed(){
		speed = (gameManager.gameSpeed + deltaSpeed) * (gameManager.gameOver ? 0 : 1);
	}

}
