/*
 * A projectile pushed up and to the right by a single force on Start that blows up traps it
 * touches, adding 5 coins for each. With xuyen set it keeps flying after a hit; otherwise it is
 * destroyed along with the trap.
 */
using UnityEngine;
using CodeStage.AntiCheat.ObscuredTypes;

public class JetpackBullet : MonoBehaviour {
	private Rigidbody2D rigid;
	public float speed;
	public bool xuyen;
	public bool destroyTrapCapable;
	public int damage;
	public AudioClip explosionSound;
	public Transform effect;
	private GameManager gameManager;
	
	// Use this for initialization
	void Awake () {
		rigid = GetComponent<Rigidbody2D>();
	}

	void Start () {
		gameManager = GameManager.gManager;

		// The force is applied once, and afterwards physics alone moves the bullet; speed is not
		// read here.
		rigid.AddForce(new Vector2(400f,300f));
	}
	
	
	void OnTriggerEnter2D(Collider2D col)
	{
		if(col.gameObject.tag=="Trap" && destroyTrapCapable)
		{
			gameManager.AddCoin(5);

			if(xuyen)
			{
				// Errors from the effect or sound are swallowed, so the trap is still destroyed
				// and the coins are already added.
				try{
					Instantiate(effect,transform.position,Quaternion.identity);
					if(ObscuredPrefs.GetBool("MuteSound")==false)
					{
						AudioSource.PlayClipAtPoint(explosionSound,transform.position);
					}
				}catch{}

				Destroy(col.gameObject);
			}
			else
			{
				try{
					Instantiate(effect,transform.position,Quaternion.identity);
					if(ObscuredPrefs.GetBool("MuteSound")==false)
					{
						AudioSource.PlayClipAtPoint(explosionSound,transform.position);
					}
				}catch{}
				
				Destroy(col.gameObject);
				Destroy(gameObject);
			}
		}
	}

	/// <summary>
	/// Lets other code detonate the bullet with the same effect and sound, then removes it without
	/// touching any trap.
	/// </summary>
	public void InitEffect()
	{
		Instantiate(effect,transform.position,Quaternion.identity);
		try{
			if(ObscuredPrefs.GetBool("MuteSound")==false)
			{
				AudioSource.PlayClipAtPoint(explosionSound,transform.position);
			}
		}catch{}
		Destroy(gameObject);
	}
}
