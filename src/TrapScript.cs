/*
 * A trap that, when BeDestroyed is called, spawns an explosion, adds 5 coins and removes itself;
 * DestroyTrap removes it with no reward.
 */
using UnityEngine;

public class TrapScript : MonoBehaviour {
    public GameObject explosionTrap;
	private GameManager gameManager;


	// Use this for initialization
	void Start () {
		gameManager = GameManager.gManager;
	}

	public void BeDestroyed()
	{
		Instantiate(explosionTrap,transform.position,transform.rotation);
		gameManager.AddCoin(5);
		Destroy(gameObject);
	}

	public void DestroyTrap()
	{
		Destroy(gameObject);
	}
}
