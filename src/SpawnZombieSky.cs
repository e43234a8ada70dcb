/*
 * Spawns flying zombies at the spawner's position on the same kind of repeating random timer,
 * starting after 4 seconds. Spawning is skipped while spawnAble is false or a scene change is
 * pending.
 */
using UnityEngine;

public class SpawnZombieSky : MonoBehaviour {
    #region Variables Declaration
    public GameObject[] zombie;
    float delay;
    public static bool spawnAble = false;
    GameManager gameManager;
    #endregion

    #region Method Definations
    void Awake()
    {
    }

    void Start()
    {
        gameManager = GameManager.gManager;
        // The flag starts false but is set to true when the spawner starts.
        spawnAble = true;
        Invoke("SpawnZombie", 4f);
    }

    void SpawnZombie()
    {
        delay = Random.Range(1f, 11f - gameManager.gameSpeed);
        // Schedules the next call before checking the flags, so the timer never stops.
        Invoke("SpawnZombie", delay);
        if (!spawnAble)
        {
            return;
        }
        if (gameManager.gonnaChange)
        {
            return;
        }
        Instantiate(zombie[gameManager.currentScene], transform.position, Quaternion.identity);
    }
    #endregion
}
