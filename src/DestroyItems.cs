using UnityEngine;

public class DestroyItems : MonoBehaviour {
	// Use this for initialization
	void Start () {
		// Removes the attached object five seconds after it starts.
		Destroy(this.gameObject, 5f);
	}
}
