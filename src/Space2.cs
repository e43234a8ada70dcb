/*
 * A gap piece that, on first becoming visible, spawns the next ground segment to its right so the
 * ground keeps extending. During a pending scene change it spawns ground2 at height -4.5;
 * otherwise it picks one of three prefabs at random at a random height.
 */
using UnityEngine;

public class Space2 : MonoBehaviour {
	public Transform ground1;
	public Transform ground2;
	public Transform ground3;
	
	private BoxCollider2D boxSpace;
	
	private BoxCollider2D boxGround1;
	private BoxCollider2D boxGround2;
	private BoxCollider2D boxGround3;
	
	private Transform transSpace;
	
	private bool inited;
	
	private GameManager gameManager;
	
	void Awake () {
		gameManager = GameManager.gManager;
		
		transSpace = GetComponent<Transform>();
		
		boxSpace = GetComponent<BoxCollider2D>();
		
		boxGround1 = ground1.GetComponent<BoxCollider2D>();
		boxGround2 = ground2.GetComponent<BoxCollider2D>();
		boxGround3 = ground3.GetComponent<BoxCollider2D>();		
	}
	
	void Start () {
		inited = false;
	}
	
	void OnBecameVisible(){
		
		if(inited){
			return;
		}
		
		if(gameManager.gonnaChange){
			// The x offset adds half of each collider width to this position, placing the two
			// pieces edge to edge.
			Instantiate(ground2, new Vector3(transSpace.position.x + (boxSpace.size.x + boxGround2.size.x)/2, -4.5f, 0), Quaternion.identity);
			inited = true;
			return;
		}
		
		// The integer Range excludes 4, so the type is 1, 2 or 3 with equal chance.
		int groundType = Random.Range(1, 4);
		float height = Random.Range(-5f, -3f);
		
		switch(groundType){
		case 1:
			Instantiate(ground1, new Vector3(transSpace.position.x + (boxSpace.size.x + boxGround1.size.x)/2, height, 0), Quaternion.identity);
			inited = true;
			break;
		
		case 2:
			Instantiate(ground2, new Vector3(transSpace.position.x + (boxSpace.size.x + boxGround2.size.x)/2, height, 0), Quaternion.identity);
			inited = true;
			break;
			
		case 3:
			// The third ground type uses its own narrower height band, -5 to -3.9, instead of the
			// shared height.
			Instantiate(ground3, new Vector3(transSpace.position.x + boxSpace.size.x/2 + boxGround3.size.x/2, Random.Range(-5f, -3.9f), 0), Quaternion.identity);
			inited = true;
			break;

		default:
			Instantiate(ground2, new Vector3(transSpace.position.x + (boxSpace.size.x + boxGround1.size.x)/2, height, 0), Quaternion.identity);
			inited = true;
			break;
			
		}
	}	
}
