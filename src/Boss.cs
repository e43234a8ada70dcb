/*
 * Runs a boss that follows the iTween path "BossPath" and takes damage from bullets. Start saves
 * the health bar's scale, starts the path and finds BossInitBat on boss0. Each bullet hit lowers
 * health, shrinks the bar and plays that component's hurt animation. At zero the boss spawns its
 * death effect, plays its sound unless muted, pays 200 coins and is destroyed. LoseHealth takes
 * one point per call and uses the same bar and death steps but pays no coins.
 */
using UnityEngine;
using CodeStage.AntiCheat.ObscuredTypes;

public class Boss : MonoBehaviour {

    public GameObject bat;

    //Health
    public float health;

    public GameObject boss0;
    private BossInitBat bossInitBat;

    //Heath Bar
    public Transform healthBar;
    private Vector3 barScale;

    public Transform dieEffect;

    public AudioClip dieSound;

    // Use this for initialization
    void Start()
    {
        barScale = healthBar.localScale;
        Move();

        bossInitBat = boss0.GetComponent<BossInitBat>();
    }
    
    void Move()
    {
        // iTween calls the method named Destroy on this object when the 20-second linear path
        // ends, so a boss that survives the route removes itself.
        iTween.MoveTo(gameObject, iTween.Hash("path", iTweenPath.GetPath("BossPath"), "time", 20, "easetype", iTween.EaseType.linear, "oncomplete", "Destroy"));
    }

    void Destroy()
    {
        Destroy(gameObject);
    }

    void OnBecameInvisible()
    {
        Destroy(gameObject);
    }

    void OnTriggerEnter2D(Collider2D col)
    {
        // Player's bullet
        if (col.gameObject.tag == "Bullet")
        {
            try
            {
                // A jetpack shot has no Bullet component, so reading damage throws and the catch
                // reads JetpackBullet instead.
                health -= col.GetComponent<Bullet>().damage;
            }
            catch
            {
                health -= col.GetComponent<JetpackBullet>().damage;
            }
            
            if (health < 0f)
            {
                health = 0f;
            }
            // The bar is 1.5 wide at 100 health, so 40 health gives 0.6.
            barScale.x = health * 1.5f / 100;
            healthBar.localScale = barScale;
            bossInitBat.Hurt();
            Destroy(col.gameObject);
            if (health <= 0f)
            {
                Instantiate(dieEffect, transform.position, Quaternion.identity);
                if (!ObscuredPrefs.GetBool("MuteSound"))
                {
                    AudioSource.PlayClipAtPoint(dieSound, transform.position);
                }
                GameManager.gManager.AddCoin(200);
                Destroy(gameObject);
            }
        }
    }

    public void LoseHealth()
    {
        health--;
        barScale.x = health * 1.5f / 100;
        healthBar.localScale = barScale;
        if (health <= 0f)
        {
            Instantiate(dieEffect, transform.position, Quaternion.identity);
            if (!ObscuredPrefs.GetBool("MuteSound"))
            {
                AudioSource.PlayClipAtPoint(dieSound, transform.position);
            }
            Destroy(gameObject);
        }
    }
}
