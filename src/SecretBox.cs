/*
 * A pickup box that, on first contact with the player, switches to a random gun and plays a
 * board-wide effect. Grounds and zombies get their box effect, traps are hidden, and zombie and
 * item spawning pause for one second. The gun is chosen at Start, and changed makes later contacts
 * do nothing.
 */
using UnityEngine;

public class SecretBox : MonoBehaviour {
    [HideInInspector]
    public int gunID;
    private Player player;
    private GameManager gameManager;
    private bool changed;
    public GameObject bgEffect;
    public GameObject[] gunEffect;

	// Use this for initialization
	void Start () {
	  player = Player.player;
      gameManager = GameManager.gManager;
      do
      {
        // Integer Random.Range excludes its maximum, so gunID runs from 1 to guns.Length, and it
        // is rerolled while it matches the last or equipped gun. Example: with 4 guns, last 2 and
        // equipped 3, only 1 or 4 is kept.
        gunID = Random.Range(1, player.guns.Length + 1);
      }
      while (gunID == player.lastGunID || gunID == CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.GetInt("EquipedGun"));
	}
    
	void OnTriggerEnter2D(Collider2D col)
	{
        if(changed)
        {
          return;
        }
		if (col.gameObject.tag == "Player")
		{
           SoundSystem.soundSystem.MakeChangeGunSound();
           try{
             gameManager.effectFlag = true;
             }
           catch{}
           player.ChangeGun(gunID);
		   player.BoxEffect();
           ChangeGunEffect();
           try{
           GameObject[] grounds = GameObject.FindGameObjectsWithTag("Ground");
			foreach(GameObject ground in grounds)
			{
				ground.GetComponent<MoveBackground>().BoxEffect();
			}
			grounds = null;
			}catch{}
			try{
            GameObject[] zombies = GameObject.FindGameObjectsWithTag("Zombie");
			foreach(GameObject zombie in zombies)
			{
				ZombieMoving zM = zombie.GetComponent<ZombieMoving>();
				if(zM != null)
				{
                zM.BoxEffect();
				}
				else
				{
				FlappyBird fB = zombie.GetComponent<FlappyBird>();
				if(fB!=null)
				{
				fB.BoxEffect();
				}
				}
			}
			zombies = null;
			}catch{}
			try{
            GameObject[] traps = GameObject.FindGameObjectsWithTag("Trap");
			foreach(GameObject trap in traps)
			{
				// Traps are deactivated, not destroyed.
				trap.SetActive(false);
			}
			traps = null;
			}catch{}
            PauseSpawnZombie();
            PauseSpawnItem();
            // Alpha 0 hides the box while its collider stays active; changed blocks any repeat
            // trigger.
            GetComponent<SpriteRenderer>().color = new Color(1,1,1,0);
            // These static flags are shared with the spawners, and after one second they are set
            // back to true.
            Invoke("ResumeSpawnZombie",1f);
            Invoke("ResumeSpawnItem",1f);
            changed = true;
		}
	}
    private void PauseSpawnZombie()
    {
        SpawnZombieLand.spawnAble = false;
        SpawnZombieSky.spawnAble = false;
    }
    private void ResumeSpawnZombie()
    {
        SpawnZombieLand.spawnAble = true;
        SpawnZombieSky.spawnAble = true;
    }
    private void PauseSpawnItem()
    {
        ItemsSpawner.spawnAble = false;
    }
    private void ResumeSpawnItem()
    {
        ItemsSpawner.spawnAble = true;
    }

    private void ChangeGunEffect()
    {
        Instantiate(bgEffect);
        // gunEffect is indexed by gunID-1, so it needs one entry per gun.
        Instantiate(gunEffect[gunID-1]);
    }
}
