/*
 * Plays one-shot sound effects for other scripts through the static soundSystem handle. Each
 * public Make method passes its clip to MakeSound, which checks MuteSound on every call and plays
 * the clip at this object's position.
 */
using UnityEngine;
using CodeStage.AntiCheat.ObscuredTypes;

public class SoundSystem : MonoBehaviour
{
    /// <summary>
    /// Assigned in Awake, so it is null until an instance has awoken; callers such as GameManager
    /// use it directly.
    /// </summary>
    public static SoundSystem soundSystem;

    public AudioSource[] background;
    public AudioClip hurt;
    public AudioClip jump;
    public AudioClip changeScene;
    public AudioClip zombieDie;
    public AudioClip coinSOund;
    public AudioClip rirfGunSound;
    public AudioClip changeGunSound;
    public AudioClip canonFireSound;
    public AudioClip canonExplosion;
    public AudioClip pressButton;
    public AudioClip sceneSwitch;

    void Awake()
    {
        soundSystem = this;
    }

    public void MakePressButton()
    {
        MakeSound(pressButton);
    }

    public void MakeCanonFireSound()
    {
        MakeSound(canonFireSound);
    }

    public void MakeCanonExplosionSound()
    {
        MakeSound(canonExplosion);
    }

    public void MakeChangeGunSound()
    {
        MakeSound(changeGunSound);
    }

    public void MakeRitfSound()
    {
        MakeSound(rirfGunSound);
    }

    public void MakeCoinSound()
    {
        MakeSound(coinSOund);
    }

    public void MakeHurtSound()
    {
        MakeSound(hurt);
    }

    public void MakeJumpSound()
    {
        MakeSound(jump);
    }

    public void MakeChangeSceneSound()
    {
        MakeSound(changeScene);
    }

    public void MakeZombieDieSound()
    {
        MakeSound(zombieDie);
    }

    public void MakeSceneSwitchSound()
    {
        MakeSound(sceneSwitch);
    }
    /// <summary>
    /// Because MuteSound is read on each call, a change to it applies to the very next sound.
    /// PlayClipAtPoint creates a temporary source that removes itself once the clip ends.
    /// </summary>
    void MakeSound(AudioClip originalClip)
    {
        if (ObscuredPrefs.GetBool("MuteSound"))
        {
            return;
        }

        AudioSource.PlayClipAtPoint(originalClip, transform.position);
    }

    void MakeBGSound(int bgID)
    {

    }
}
