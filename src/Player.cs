/*
 * Controls the runner: ground detection, jumping or thrust flight, weapon switching, damage and
 * death. Awake publishes the instance statically and caches components, and Start equips the saved
 * weapon with unlimited ammo. FixedUpdate tests for ground each physics step and applies thrust
 * while the jump button is held. Weapons are objects in guns indexed by ID; code tries the Gun
 * component first and falls back to LayzerGun when that throws. Death and leaving the camera view
 * both call GameOver.
 */
using UnityEngine;

public class Player : MonoBehaviour {


	private GameManager gameManager;

	public float jumpForce;
	public float flyForce;
	private Rigidbody2D rigidPlayer;
	public Transform groundCheck;
	public float groundRadius;
	public LayerMask whatIsGround;
	private bool grounded;

	private Animation run;
	public GameObject than;
	public GameObject[] guns;
	[HideInInspector]
	public int lastGunID;
	private Animation animThan;
	private Transform transPlayer;
	private bool jumpBtnPressed;
	public GameObject hurtImage;
	public Transform dieEffect;
	public GameObject biaMo;
	private Animator animator;
	public static Player player;
	public GameObject jetpackEffect;
	public GameObject lazerEffect;
	public bool flyable;
	public GameObject shadow;
	private bool hasShadow;


	void Awake () {
		player = this;
		animator = GetComponent<Animator>();
		rigidPlayer = GetComponent<Rigidbody2D>();
		gameManager = GameManager.gManager;
		animThan = than.GetComponent<Animation>();
		transPlayer = GetComponent<Transform>();
	}

	void Start () {
		gameManager = GameManager.gManager;
		lastGunID = CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.GetInt("EquipedGun");
		ChangeGun(lastGunID);
		try{
			Gun _gun = guns[lastGunID].GetComponent<Gun>();
			_gun.weaponTime.gameObject.SetActive(false);
			_gun.bulletLimited = false;
		}catch{
			LayzerGun _gun = guns[lastGunID].GetComponent<LayzerGun>();
			_gun.weaponTime.gameObject.SetActive(false);
			_gun.bulletLimited = false;
		}
	
	}



	void FixedUpdate () {
		// Grounded when any collider on whatIsGround overlaps a circle of groundRadius at
		// groundCheck; the shadow follows this even after game over.
		grounded = Physics2D.OverlapCircle(groundCheck.position, groundRadius, whatIsGround);

		shadow.SetActive(grounded);
		if(gameManager.gameOver)
			return;
		if(flyable){
			// While flying, vertical speed is clamped to the range -10 to 8, so a fall at -14
			// becomes -10.
			rigidPlayer.velocity = new Vector2 (rigidPlayer.velocity.x, Mathf.Clamp (rigidPlayer.velocity.y, -10f, 8f));

			if(jumpBtnPressed){
				rigidPlayer.AddForce(new Vector2(0f, flyForce));
			}
		}
	}

	void Update () {
		if(grounded)
			animThan.Play("run");
		else
			animThan.Play("jump");


	}
	public void Jump () {
		if(grounded){
			SoundSystem.soundSystem.MakeJumpSound();
			rigidPlayer.AddForce(new Vector2(0f, jumpForce));

		}
	}
	public void Fly () {
		rigidPlayer.AddForce(new Vector2(0f, flyForce));
	}

	/// <summary>
	/// The held flag for flight thrust is set in every case; a ground jump is added only for
	/// weapons that cannot fly.
	/// </summary>
	public void JumpFlyButton () {
		if(gameManager.gameOver)
			return;
		PressedJumpButton();
		if(!flyable)
			Jump();

	}
	public void PressedJumpButton () {
		jumpBtnPressed = true;
	}
	public void UnPressedJumpButton () {
		jumpBtnPressed = false;
	}

	void Die () {
		if(gameManager.gameOver)
			return;
		than.SetActive(false);
		Instantiate(dieEffect, transPlayer.position, Quaternion.identity);
		Invoke("InitBiaMo", 0.5f);
		GetComponent<SpriteRenderer>().color = new Color (1f, 1f, 1f, 1f);
		animator.SetTrigger("Die");
		gameManager.GameOver();
		rigidPlayer.velocity=Vector2.zero;
		rigidPlayer.AddForce(new Vector2(700f, 0f));
		UnPressedJumpButton();
		try{
			guns[lastGunID].GetComponent<Gun>().weaponTime.gameObject.SetActive(false);
			guns[lastGunID].GetComponent<Gun>().iconClock.gameObject.SetActive(false);
			guns[lastGunID].GetComponent<Gun>().iconBullet.gameObject.SetActive(false);
		}catch{
			guns[lastGunID].GetComponent<LayzerGun>().weaponTime.gameObject.SetActive(false);
			guns[lastGunID].GetComponent<LayzerGun>().iconClock.gameObject.SetActive(false);
			guns[lastGunID].GetComponent<LayzerGun>().iconBullet.gameObject.SetActive(false);
		}
		guns[lastGunID].SetActive(false);


		
		shadow.SetActive(false);
	}
	public void Hurt () {
		if(!gameManager.gameOver){
			if(!CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.GetBool("MuteSound"))
				SoundSystem.soundSystem.MakeHurtSound();
			hurtImage.SetActive(true);
		}
		// Health drops even after game over; Die runs only at exactly 0 and itself returns early
		// once the game is over.
		gameManager.LoseHealth(1);
		if(gameManager.heathValue == 0){
			Die();
		}

	}

	public void ChangeGun (int gunID) {		
		// An ID past the end of guns switches nothing and passes -1 to LoseHealth.
		if(gunID >= guns.Length){
			gameManager.LoseHealth(-1);
			return;
		}

		lazerEffect.SetActive(false);
		jetpackEffect.SetActive(false);
		guns[lastGunID].SetActive(false);
		guns[gunID].SetActive(true);
		try{
			Gun _gun = guns[gunID].GetComponent<Gun>();
			flyable = _gun.flyAble;
			// A weapon other than the saved one is a pickup with 30 shots and a visible limit
			// meter, gravity 7 if it flies and 6 otherwise; the saved weapon stays unlimited.
			if(gunID != CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.GetInt("EquipedGun")){
				_gun.bulletCount = 30;
				_gun.bulletLimited = true;
				_gun.weaponTime.gameObject.SetActive(true); 
				if(flyable){
					rigidPlayer.gravityScale = 7f;
					_gun.iconBullet.gameObject.SetActive(false);
					_gun.iconClock.gameObject.SetActive(true);
				}else{
					rigidPlayer.gravityScale = 6f;
					_gun.iconBullet.gameObject.SetActive(true);
					_gun.iconClock.gameObject.SetActive(false);
				}
				_gun.ShowBulletCount(30);
			}
			else{
				_gun.bulletCount = 30;
				_gun.bulletLimited = false;
				_gun.weaponTime.gameObject.SetActive(false);
				_gun.iconBullet.gameObject.SetActive(false);
				_gun.iconClock.gameObject.SetActive(false);
				if(flyable)
					rigidPlayer.gravityScale = 7f;
				else
					rigidPlayer.gravityScale = 6f;
			}
		}catch{
			LayzerGun _gun = guns[gunID].GetComponent<LayzerGun>();
			// LayzerGun weapons never fly and always use gravity 6.
			flyable = false;
			rigidPlayer.gravityScale = 6f;
			if(gunID != CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.GetInt("EquipedGun")){
				_gun.shotTime = 30;
				_gun.bulletLimited = true;
				_gun.weaponTime.gameObject.SetActive(true);
				_gun.ShowBulletCount(30);
			}
			else{
				_gun.bulletLimited = false;
				_gun.weaponTime.gameObject.SetActive(false);
			}
		}
		lastGunID = gunID;
	}
	/// <summary>
	/// Leaving the camera view ends the game without Die's effects.
	/// </summary>
	void OnBecameInvisible () {
		try{
			guns[lastGunID].GetComponent<PhanLuc>().effect.SetActive(false);
		}catch{

		}
		guns[lastGunID].SetActive(false);
		gameManager.GameOver();
	}
	public void BoxEffect () {
		// Physics stops acting on the body for one second, then it is released with an upward push
		// of 500.
		rigidPlayer.isKinematic = true;
		Invoke("BackToNormalSpeed", 1f);
	}
	private void BackToNormalSpeed () {
		rigidPlayer.isKinematic = false;
		rigidPlayer.AddForce(new Vector2(0f, 500f));
	}
	private void InitBiaMo () {
		Instantiate(biaMo, new Vector3(transPlayer.position.x, 6.8f, 0f), Quaternion.identity);
	}
}
