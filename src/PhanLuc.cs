/*
 * Drives the jetpack's downward beam. While flyUp is set, each frame casts a ray straight down,
 * acts on hits as LayzerGun does, and draws a line to the hit point. FlyUp and UnFlyUp toggle that
 * flag, the hit effect and the jetpack sound, and the static phanLuc exposes the latest instance.
 */
using UnityEngine;

public class PhanLuc : MonoBehaviour {

	public Transform rayOrigin;
	private Vector3 rayDestination;
	public LayerMask layerMask;
	private LineRenderer lineRenderer;
	public GameObject JetpackSound;
    public static PhanLuc phanLuc;
	public GameObject effect;
	private GameManager gameManager;
    [HideInInspector]
    public bool flyUp;

	void Awake () {
		phanLuc = this;
	}

	void Start () {
		lineRenderer = GetComponent<LineRenderer>();
		// A sorting order of 100 draws the beam above renderers with a lower order.
		lineRenderer.sortingOrder = 100;
		lineRenderer.SetWidth(1f, 1f);
		gameManager = GameManager.gManager;
	}
	
	// Update is called once per frame
	void Update () {
		if(flyUp)
		{
			MakeRayCast();
			lineRenderer.SetPosition(0, rayOrigin.position);
			lineRenderer.SetPosition(1, rayDestination);
		}
		else
		{
			lineRenderer.SetPosition(0, rayDestination);
			lineRenderer.SetPosition(1, rayDestination);
		}
	}
	
	public void MakeRayCast()
	{
		// -Vector2.up points straight down.
		RaycastHit2D hit = Physics2D.Raycast(rayOrigin.position, -Vector2.up, 1000f , layerMask);
		if(hit.collider != null)
		{
			rayDestination = new Vector3(hit.point.x, hit.point.y, 0);
			effect.SetActive(true);
			effect.transform.position = rayDestination;
			lineRenderer.SetPosition(0, rayOrigin.position);
			lineRenderer.SetPosition(1, rayDestination);

			if(hit.collider.tag == "ZomBody")
			{
				hit.collider.transform.parent.GetComponent<ZombieMoving>().Die();
			}
			else if(hit.collider.tag == "Zombie")
			{
				try{hit.collider.GetComponent<FlappyBird>().Die();}catch{}
				try{hit.collider.GetComponent<Boss>().LoseHealth();}catch{}
			}
			else if(hit.collider.tag == "Trap")
			{
				try{hit.collider.GetComponent<TrapScript>().BeDestroyed();}catch{hit.collider.GetComponent<OnOffElectric>().BeDestroyed();}
			}
		}
		else
		{
			// With no hit the beam shows 4 units below the origin.
			rayDestination = rayOrigin.position + Vector3.down * 4f;
			effect.SetActive(false);
		}
	}

	public void FlyUp() {
		try{
		// flyUp is set before the active check, so an object enabled later starts raycasting in
		// Update straight away.
		flyUp = true;
		if(!gameObject.activeInHierarchy)
		{
			effect.SetActive(false);
			return;
		}
		// The sound is skipped when the game is muted or already over; any exception is swallowed.
		if(CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.GetBool("MuteSound")==false && !GameManager.gManager.gameOver)
		{
			JetpackSound.SetActive(true);
		}
		}catch{}
	}
	
	public void UnFlyUp() {
		try{
		flyUp = false;
		effect.SetActive(false);
		JetpackSound.SetActive(false);
		}catch{}
	}
}
