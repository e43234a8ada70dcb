/*
 * A tracer visual that shifts its height by up to 0.22 units, randomizes its horizontal stretch
 * and disappears after half a second.
 */
using UnityEngine;

public class GatlingBullet : MonoBehaviour {
	void Start () {
		float randY = Random.Range(-0.22f, 0.22f);
		
		Vector3 curBu = transform.position;
		
		curBu.y += randY;
		
		transform.position = curBu;
		
		Vector3 local = transform.localScale;
		
		local.x = Random.Range(2.85f, 3f);
		
		transform.localScale = local;
		
		Destroy(gameObject, 0.5f);
	}
}
