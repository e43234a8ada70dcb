/*
 * An electric trap that flips on and off every second and hurts the player once, on first contact
 * while it is on. BeDestroyed disables its collider, hides both visuals, stops visual changes
 * through changeAble and adds 5 coins.
 */
using UnityEngine;

public class OnOffElectric : MonoBehaviour {
    public GameObject electricOn;
    public GameObject electricOff;
	public GameObject electricExplo;
	private Player player;
	private GameManager gameManager;
	private bool hurted;
    [HideInInspector]
    public bool isOn;
	private bool changeAble;
    
	// Use this for initialization
	void Start () {
		gameManager = GameManager.gManager;
		player = Player.player;
		changeAble = true;
		InvokeRepeating("change",0.1f,1f);
    }
    
	public void ChangeState(bool on)
	{
		// isOn keeps updating after destruction; only the visuals stop, and the disabled collider
		// prevents further hurts.
		isOn = on;
		if(!changeAble)
		{
			return;
		}
		electricOn.SetActive(on);
		electricOff.SetActive(!on);
	}

	public void BeDestroyed()
	{
		GetComponent<BoxCollider2D>().enabled = false;
		electricOn.SetActive(false);
		electricOff.SetActive(false);
		changeAble = false;
		Instantiate(electricExplo,transform.position,transform.rotation);
		gameManager.AddCoin(5);
	}
    
	void OnTriggerEnter2D(Collider2D col)
	{
		if (col.gameObject.tag == "Player" && isOn && !hurted)
		{
			player.Hurt();
			// hurted is never reset, so each trap hurts the player at most once.
			hurted = true;
		}
	}

	void change()
	{
		isOn = !isOn;
		ChangeState(isOn);
	}
}
