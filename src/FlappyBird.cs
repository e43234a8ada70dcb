/*
 * Moves a bat to the left and handles its collisions. It hurts the player on its first touch. A
 * bullet hit plays the bullet's effect and kills it. Die pays 5 coins, adds one kill, spawns blood
 * and destroys the bat. BoxEffect freezes it and makes it die one second later.
 */
using UnityEngine;

public class FlappyBird : MonoBehaviour {
    #region Variables Declaration
    Transform transBird;
    GameManager gameManager;
    public float moveSpeed;
    public GameObject batBlood;
    bool hurted = false;
    #endregion

    #region Method Definations
    // Use this for initialization
    void Awake()
    {
        gameManager = GameManager.gManager;
        transBird = GetComponent<Transform>();
    }

    // Update is called once per frame
    void FixedUpdate()
    {
        // Speed is the game speed plus this bat's own speed, in units per second.
        transBird.Translate(Vector3.left * (gameManager.gameSpeed + moveSpeed)
                                * Time.fixedDeltaTime);
    }

    void OnBecameInvisible()
    {
        Destroy(gameObject);
    }

    void OnTriggerEnter2D(Collider2D col)
    {
        // The hurted flag makes sure the player is hurt only once, even if the bat touches them
        // again.
        if (col.gameObject.tag == "Player" && !hurted)
        {
            Player.player.Hurt();
            hurted = true;
        }
        else if (col.gameObject.tag == "Bullet")
        {
            try
            {
                col.GetComponent<Bullet>().InitEffect();
            }
            catch
            {
                col.GetComponent<JetpackBullet>().InitEffect();
            }
            Die();
        }
    }

    public void Die()
    {
        SoundSystem.soundSystem.MakeZombieDieSound();
        gameManager.AddCoin(5);
        gameManager.killedCounter++;
        Instantiate(batBlood, transBird.position, transBird.rotation);
        Destroy(gameObject);
    }

    public void BoxEffect()
    {
        Invoke("DieOfEffect", 1f);
        // A kinematic body stops reacting to physics. Disabling the component stops FixedUpdate,
        // so the bat hangs in place until DieOfEffect runs.
        rigidbody2D.isKinematic = true;
        enabled = false;
    }

    void DieOfEffect()
    {
        enabled = true;
        Die();
    }
    #endregion
}
