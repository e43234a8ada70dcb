/*
 * A shell casing: flung left and up with a random force, spun clockwise each frame, and removed
 * after one second.
 */
using UnityEngine;

public class Catut : MonoBehaviour {

	private Transform transCatut;
	private Rigidbody2D rigidCatut;
	
	void Awake () {
		transCatut = GetComponent<Transform>();
		rigidCatut = GetComponent<Rigidbody2D>();
	}
	
	void Start () {
		rigidCatut.AddForce(new Vector2(Random.Range(-220, -180), Random.Range(180, 220)));
		
		Destroy(this.gameObject, 1f);
	}
	
	
	void Update () {
		transCatut.Rotate(0f, 0f, -3f);
	}
}
