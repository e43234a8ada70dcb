/*
 * Spawns ground zombies on a repeating random timer. Each shot casts a ray straight down from the
 * spawner and places the current scene's zombie where the ray hits a collider on layer 8. Spawning
 * is skipped while the static spawnAble flag is false or a scene change is pending.
 */
using UnityEngine;

public class SpawnZombieLand : MonoBehaviour {
    #region Variables Declaration
    public GameObject[] zombie;
    public static bool spawnAble = true;
    GameManager gameManager;
    public LayerMask layerMask;
    #endregion

    #region Method Definations
    void Awake()
    {
    }

    void Start()
    {
        gameManager = GameManager.gManager;
        // spawnAble is static, so every land spawner shares it, and it is set back to true
        // whenever a spawner starts.
        spawnAble = true;
        Invoke("SpawnZombie", 5f);
    }

    void SpawnZombie()
    {
        // The next call is scheduled first, so the loop keeps going even when spawning is skipped.
        // With gameSpeed 3, the delay is between 1 and 8 seconds.
        Invoke("SpawnZombie", Random.Range(1f, 11f - gameManager.gameSpeed));
        if (!spawnAble)
        {
            return;
        }
        if (gameManager.gonnaChange)
        {
            return;
        }
        RaycastHit2D hit = Physics2D.Raycast(transform.position, -Vector2.up, 100, layerMask);
        if (hit.collider != null)
        {
            if (hit.collider.gameObject.layer == 8)
            {
                // The zombie prefab is chosen by using currentScene as an index into the zombie
                // array.
                Instantiate(zombie[gameManager.currentScene], 
                            new Vector3(hit.point.x, hit.point.y, 0),
                            Quaternion.identity);
            }
        }
    }
    #endregion
}
