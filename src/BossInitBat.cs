/*
 * Gives the boss a hurt animation and can spawn a bat one unit below it. Boss calls Hurt on every
 * bullet hit.
 */
using UnityEngine;

public class BossInitBat : MonoBehaviour {
    public GameObject bat;
    private GameManager gameManager;

    public AnimationClip hurt;
    private Animation anim;

    void Awake()
    {
        anim = GetComponent<Animation>();
        gameManager = GameManager.gManager;
    }

    public void InitBat()
    {
        // While the game manager's effectFlag is set, no bat is spawned.
        if (gameManager.effectFlag)
        {
            return;
        }
        Instantiate(bat, transform.position + Vector3.down, transform.rotation);
    }

    public void Hurt()
    {
        anim.Play(hurt.name);
    }
}
