using UnityEngine;

public class BulletEffect : MonoBehaviour {
    public int layer;

	// Use this for initialization
	void Start () {
        // Applies the inspector value as the sorting order; otherwise the particles stay at order
        // 0 against sprites.
        GetComponent<ParticleSystem>().renderer.sortingOrder = layer;
	}
	
}
