/*
 * Tiles a scrolling background. When a tile first becomes visible it spawns one copy to its right,
 * and it destroys itself once no camera sees it.
 */
using UnityEngine;

public class Background : MonoBehaviour {
	private bool inited;
	public GameObject backGround;
	
	private Transform transBack;
	private float size;
	
	void Awake () {
		transBack = GetComponent<Transform>();
		// The width is reduced by 0.2, so the next tile lands 0.2 units closer than a full width
		// and overlaps slightly.
		size = GetComponent<BoxCollider2D>().bounds.size.x - 0.2f;
	}
	
	// Use this for initialization
	void Start () {
		inited = false;
	}

	
	void OnBecameVisible(){
		if(!inited){
			Instantiate(backGround, new Vector3(transBack.position.x + size, transBack.position.y, 0f), Quaternion.identity);
			inited = true;
		}
	}
	
	void OnBecameInvisible(){
		Destroy(this.gameObject);
	}
	
}
