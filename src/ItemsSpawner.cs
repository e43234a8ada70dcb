/*
 * Spawns pickups and traps at its own position: coins on a fixed repeat, secret boxes on a
 * jittered timer, and electric traps when its trigger overlaps a ValidArea. All spawning is
 * skipped during a scene change, after game over, or while spawnAble is off. Each spawn clears
 * that flag for one second through SpawnDelay, so two kinds of spawn cannot fire back to back.
 */
using UnityEngine;
using System.Collections;

public class ItemsSpawner : MonoBehaviour {
	public GameObject[] coins;
	public GameObject secretBox;
	public float delaySpawnBox;

	public GameObject electricTrap;
	public GameObject rotateElectric;
	public GameObject dualElectric;
	
	public float delayElectricTrap;
	
	private GameManager gameManager;
	
	/// <summary>
	/// Static, so every spawner instance shares this flag.
	/// </summary>
	public static bool spawnAble;

	private int rotateElectricTurn;
	
	private bool availablePos;
	
	public GameObject bgEffect;
	
	public GameObject gunEfect;
	
	public LayerMask Ground;
	
	void Awake () {
		gameManager = GameManager.gManager;
	}
	
	void Start () {
		spawnAble = true;
		
		// The first coin comes after 10 seconds, then one every 8 seconds.
		InvokeRepeating("SpawnCoin", 10f, 8f);
		Invoke("SpawnBox", delaySpawnBox);
		
		Invoke("EnableSpawnTrap", delayElectricTrap);
	}

	void SpawnCoin(){

		if(!spawnAble){
			return;
		}
		
		if(gameManager.gonnaChange){
			return;
		}
		
        if(gameManager.gameOver){
			return;
		}
        
        // The int range excludes its upper bound, so every coin prefab can be picked.
        int rand = Random.Range(0, coins.Length);

        Instantiate(coins[rand], transform.position, Quaternion.identity);
        StartCoroutine(SpawnDelay(1f));
    }

    void SpawnBox(){
        // The timer reschedules itself first, so it keeps running even when this tick is skipped.
        // For example, delaySpawnBox 10 gives the next try in 9 to 11 seconds.
        Invoke("SpawnBox", Random.Range(delaySpawnBox - 1f, delaySpawnBox + 1f));
        
        if (!spawnAble)
        {
            return;
        }
        
        if(gameManager.gonnaChange){
			return;
        }
        
        if(gameManager.gameOver){
			return;
		}

        Instantiate(secretBox, transform.position, Quaternion.identity);
        StartCoroutine(SpawnDelay(1f));
    }
	
	void EnableSpawnTrap(){
		GetComponent<BoxCollider2D>().enabled = true;
	}

	void OnTriggerEnter2D(Collider2D col){
		
		if(col.gameObject.tag == "ValidArea"){
			
			if(gameManager.gonnaChange){
				return;
			}
			
			if(!spawnAble){
				return;
			}
			
			if(gameManager.gameOver){
				return;
			}
			
			// Traps alternate between two kinds. First comes one plain electric trap. Next comes
			// either a rotating trap or a dual trap placed 3 units above the ground found by a
			// downward raycast, and then the counter resets.
			if(rotateElectricTurn < 1){
				
				Instantiate(electricTrap, new Vector3(transform.position.x, Random.Range(0.5f, 3.5f), 0f), Quaternion.Euler(0f, 0f, 0f));
				
				rotateElectricTurn++;

				// The trigger stays off until EnableSpawnTrap runs, so one overlap yields a single
				// trap per delayElectricTrap.
				GetComponent<BoxCollider2D>().enabled = false;
				
				Invoke("EnableSpawnTrap", delayElectricTrap);
				
			}else{
				
				float rand = Random.value;
				
				if(rand < 0.5f){
					Instantiate(rotateElectric, new Vector3(transform.position.x, Random.Range(0.5f, 3.5f), 0f), Quaternion.Euler(0f, 0f, 0f));
				}else{
					
					RaycastHit2D hit = Physics2D.Raycast(transform.position, -Vector2.up, 1000, Ground);
					
					// If the raycast hits no ground, no dual trap spawns, but the counter still
					// resets below.
					if(hit){
						Instantiate(dualElectric, new Vector3(hit.point.x, hit.point.y + 3, 0f), Quaternion.identity);
					}				    
				}

				rotateElectricTurn = 0;
				
				GetComponent<BoxCollider2D>().enabled = false;
				
				Invoke("EnableSpawnTrap", delayElectricTrap);
			}
			
			StartCoroutine(SpawnDelay(1f));
		}
    }
	
	IEnumerator SpawnDelay(float delay){
		
		spawnAble = false;
		
		yield return new WaitForSeconds(delay);
		
		spawnAble = true;
	}
}
