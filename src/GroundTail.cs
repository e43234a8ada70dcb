/*
 * Destroys the whole parent ground segment once this trailing part leaves view.
 */
using UnityEngine;

public class GroundTail : MonoBehaviour {
	
	void OnBecameInvisible(){
		Destroy(transform.parent.gameObject);
	}
}
