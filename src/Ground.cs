/*
 * A ground segment that spawns the following gap piece exactly once, at height -6.3, offset by
 * half of each collider width so the two sit edge to edge.
 */
using UnityEngine;

public class Ground : MonoBehaviour {

	public Transform space;
	
	private BoxCollider2D boxGround;
	private BoxCollider2D boxSpace;

	private Transform transformGround;
	
	private bool inited;

	void Awake () {
		transformGround = GetComponent<Transform>();
		
		boxSpace = space.GetComponent<BoxCollider2D>();
		boxGround = GetComponent<BoxCollider2D>();
	}

	void OnBecameVisible(){
		
		if(!inited){
			Instantiate(space, new Vector3(transformGround.position.x + (boxGround.size.x + boxSpace.size.x)/2, -6.3f, 0f), Quaternion.identity);
			inited = true;
		}
		
	}
	
	/// <summary>
	/// Does the same placement as OnBecameVisible but can be called by child parts; the shared
	/// inited flag stops the gap being spawned twice.
	/// </summary>
	public void InitSpace(){
		if(!inited){
			Instantiate(space, new Vector3(transformGround.position.x + (boxGround.size.x + boxSpace.size.x)/2, -6.3f, 0f), Quaternion.identity);
			inited = true;
		}
	}
}
