/*
 * Runs a laser weapon. While pressLazerShoot is true, each frame casts a ray to the right, draws a
 * line to the first hit and kills or damages what it hits; otherwise the line collapses to a
 * point. LazerShoot and LazerUnShoot toggle that flag along with animation and sound, and the
 * static layzerGun exposes the latest instance. A limited gun counts shotTime down every 0.8
 * seconds, and at zero switches the player back to the gun saved in EquipedGun.
 */
using UnityEngine;
using CodeStage.AntiCheat.ObscuredTypes;
using tk2dRuntime.TileMap;

public class LayzerGun : MonoBehaviour {

	public Transform rayOrigin;
	private Vector3 rayDestination;
	public LayerMask layerMask;

	private Player player;
	public AnimationClip shootGun;
	public AnimationClip runGun;
	private Animation _anim;
	private float counter;
	private float dist;
	public float lineDrawSpeed;
	private LineRenderer lineRenderer;
	public tk2dTextMesh weaponTime;
	public int shotTime;
	public bool bulletLimited;
	public GameObject lazerSound;
    public static LayzerGun layzerGun;
	public GameObject effect;
	public GameObject iconBullet;
	public GameObject iconClock;
	[HideInInspector]
	public bool pressLazerShoot;

	void Awake () {
		_anim = GetComponent<Animation>();
		player = Player.player;
        layzerGun = this;
	}

	void Start () {
		_anim.Play(runGun.name);
		lineRenderer = GetComponent<LineRenderer>();
		lineRenderer.sortingOrder = 9;
		lineRenderer.SetWidth(1f, 1f);

		if(bulletLimited)
		{
			iconBullet.SetActive(false);
			iconClock.SetActive(true);
			// Example: a shotTime of 10 runs out after 10 ticks, about 8 seconds, and ticks while
			// inactive do not count.
			InvokeRepeating("DCShotTime",0.8f,0.8f);
		}
		else
		{
			iconBullet.SetActive(false);
			iconClock.SetActive(false);
		}
	}

	void Update () {
		if(pressLazerShoot)
		{
			MakeRayCast();
			lineRenderer.SetPosition(0, rayOrigin.position);
			lineRenderer.SetPosition(1, rayDestination);
		}
		else
		{
			// Putting both ends at the last hit point gives a zero-length, invisible line.
			lineRenderer.SetPosition(0, rayDestination);
			lineRenderer.SetPosition(1, rayDestination);
		}
	}

	public void MakeRayCast()
	{
		// Only colliders in layerMask are hit, up to 1000 units to the right.
		RaycastHit2D hit = Physics2D.Raycast(rayOrigin.position, Vector2.right, 1000f ,layerMask);
		if(hit.collider != null)
		{
			rayDestination = new Vector3(hit.point.x, hit.point.y, 0);
			effect.SetActive(true);
			effect.transform.position = rayDestination;
			lineRenderer.SetPosition(0, rayOrigin.position);
			lineRenderer.SetPosition(1, rayDestination);

			// A ZomBody collider is a child, so ZombieMoving is read from its parent.
			if(hit.collider.tag == "ZomBody")
			{
				hit.collider.transform.parent.GetComponent<ZombieMoving>().Die();
			}
			else if(hit.collider.tag == "Zombie")
			{
				// A Zombie-tagged collider may carry either component, so both are tried; calling
				// the missing one throws on null and is ignored.
				try{hit.collider.GetComponent<FlappyBird>().Die();}catch{}
				try{hit.collider.GetComponent<Boss>().LoseHealth();}catch{}
			}
			else if(hit.collider.tag == "Trap")
			{
				// A trap is treated as TrapScript first, and as OnOffElectric if that call throws.
				try{hit.collider.GetComponent<TrapScript>().BeDestroyed();}catch{hit.collider.GetComponent<OnOffElectric>().BeDestroyed();}
			}
		}
		else
		{
			// With no hit the beam is drawn 50 units to the right.
			rayDestination = rayOrigin.position + Vector3.right * 50f;
			effect.SetActive(false);
		}
	}

	public void LazerShoot() {
		// An inactive gun does not fire, and its hit effect is hidden so it does not linger.
		if(!gameObject.activeInHierarchy)
		{
			effect.SetActive(false);
			return;
		}
        if(ObscuredPrefs.GetBool("MuteSound")==false)
        {
            lazerSound.SetActive(true);
        }
        try{
            _anim.Play(shootGun.name);
            pressLazerShoot = true;
        }catch{}
	}

	public void LazerUnShoot() {
		lazerSound.SetActive(false);
		effect.SetActive(false);
        try
        {
            _anim.Play(runGun.name);
            pressLazerShoot = false;
        }
        catch { }
	}

	/// <summary>
	/// A count of zero or less hides the counter and switches back to the equipped gun. If that
	/// throws, execution falls through and the count is still written.
	/// </summary>
	public void ShowBulletCount(int Count)
	{
		if(Count <= 0 )
		{
			try
			{
				weaponTime.gameObject.SetActive(false);
				player.ChangeGun(ObscuredPrefs.GetInt("EquipedGun"));
				return;
			}catch{}
		}
        weaponTime.text = Count.ToString();
	}

	void DCShotTime()
	{
		if(!gameObject.activeInHierarchy)
		{
			return;
		}
		// Decrements first, then shows the count; at zero the hit effect and sound are also
		// stopped.
		shotTime--;
		ShowBulletCount(shotTime);
		if(shotTime <= 0){
			effect.SetActive(false);
			lazerSound.SetActive(false);
			weaponTime.gameObject.SetActive(false);
			player.ChangeGun(ObscuredPrefs.GetInt("EquipedGun"));
		}
	}
}
