/*
 * Drives an equipped weapon. Fire plays the shoot animation and sound, spawns bullets and casings
 * through the ria coroutine, and enforces a cooldown through RefreshShoot. Limited weapons lose a
 * round per shot and switch back to the gun stored under EquipedGun at zero. Flying weapons
 * instead treat bulletCount as a timer that SuitTime decrements every 0.8 seconds, and Update
 * returns to the run animation whenever the shoot clip is not playing.
 */
using UnityEngine;
using System.Collections;

public class Gun : MonoBehaviour {
    private Player player;

    public GameObject fireEffect;
    public Transform bullet;

    private bool shootFlag;

    public AnimationClip shootGun;
    public AnimationClip runGun;

    private Animation _anim;

    public int bulletCount;
    public bool bulletLimited;
    public bool sungmay;

    public GameObject catut;

    public bool flyAble;
    private Transform transGun;

    public bool bulletChild;
    public Transform bulletPoint;

    public AudioClip fireSound;

    public GameObject iconBullet;
    public GameObject iconClock;
    
    public float shootDelay;

    public tk2dTextMesh weaponTime;

    private bool shootAble = true;
    
    void Awake () {
		transGun = GetComponent<Transform>();
		
        player = Player.player;

		_anim = GetComponent<Animation>();

    }
	
	void Start () {
		ShowBulletCount(bulletCount);
		
        try {
            // Tells the player whether this weapon allows flight; the try keeps a null player from
            // aborting Start.
            player.flyable = flyAble;
        } catch {

        }

        if(flyAble){
            SuitTime();
        }
    }

    public void SuitTime(){
        // The call reschedules itself before any check, so the 0.8 second tick keeps running while
        // the gun is inactive; inactive ticks only skip the countdown.
        Invoke("SuitTime", 0.8f);

        if(!gameObject.activeInHierarchy){
            return;
        }
        
        
        bulletCount--;
        ShowBulletCount(bulletCount);
		
        // For example, bulletCount 10 ends the flight after ten ticks, about 8 seconds.
        if(bulletCount == 0){
            weaponTime.gameObject.SetActive(false);
            
            if(bulletLimited){
                PhanLuc.phanLuc.UnFlyUp();
            }

            try {
                player.ChangeGun(CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.GetInt("EquipedGun"));
            } catch {

            }
        }
    }
	
	void Update () {
		if(!_anim){
			return;
		}
		
		
		try {
			// As soon as the shoot clip stops playing, the run clip resumes, so shooting returns
			// to running without extra state.
			if(!_anim.IsPlaying(shootGun.name)){
				_anim.Play(runGun.name);
			}
		} catch {
			
		}
    }
	
	public void Fire(){

		if(!gameObject.activeInHierarchy){
			return;
		}
		
		if(!shootAble){
			return;
		}
		
		// The flag is cleared first, so any call within shootDelay is ignored until RefreshShoot
		// sets it again.
		shootAble = false;
		
		Invoke("RefreshShoot", shootDelay);

        try {

			// Both clips are stopped first so the shoot clip restarts from its beginning even in
			// the middle of a shot.
			if(_anim.IsPlaying(runGun.name)){
				_anim.Stop(runGun.name);	
			}

			if(_anim.IsPlaying(shootGun.name)){
				_anim.Stop(shootGun.name);

			}
            _anim.Play(shootGun.name);
        } catch {

        }

        try {
            if (!CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.GetBool("MuteSound"))
            {
                AudioSource.PlayClipAtPoint(fireSound, transform.position);
            }
        } catch {

        }
		
		StartCoroutine(ria(0.1f));
		
		// Flying weapons spend bulletCount as time in SuitTime, so only non-flying limited guns
		// lose a round per shot.
		if(bulletLimited && !flyAble){

			bulletCount--;
			ShowBulletCount(bulletCount);
			
			if(bulletCount == 0){
                
				
                try {
                    iconBullet.SetActive(false);
                    iconClock.SetActive(false);

                    player.ChangeGun(CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.GetInt("EquipedGun"));
                } catch {

                }

                weaponTime.gameObject.SetActive(false);
            }
		}
	}
	
    /// <summary>
    /// Spawns one bullet, a casing and the muzzle effect. When sungmay is set it repeats this three
    /// more times, delay seconds apart, for a four-shot burst.
    /// </summary>
    IEnumerator ria(float delay){
        
        try{
            // A bullet parented to the gun follows its movement; an unparented bullet takes the
            // gun's rotation on this first shot and identity rotation on the later ones.
            if(bulletChild){
                
                Transform child = Instantiate(bullet, bulletPoint.position, Quaternion.identity) as Transform;
                child.parent = transGun;
                
            }else{

                Instantiate(bullet, bulletPoint.position, transform.rotation);
            }
            
            Instantiate(catut, transGun.position, transGun.rotation);
            
            fireEffect.SetActive(true);
        }catch{
            		
		}
        
		if(!sungmay){
			yield break;
        }

        yield return new WaitForSeconds(delay);
        
        try{
            
            if(bulletChild){
                
                Transform child = Instantiate(bullet, bulletPoint.position, Quaternion.identity) as Transform;
                child.parent = transGun;	
                
            }else{

                Instantiate(bullet, bulletPoint.position, Quaternion.identity);
            }
            
            Instantiate(catut, transGun.position, transGun.rotation);

            fireEffect.SetActive(true);

        }catch{

		}

        yield return new WaitForSeconds(delay);

        try {


            if (bulletChild)
            {

                Transform child = Instantiate(bullet, bulletPoint.position, Quaternion.identity) as Transform;
                child.parent = transGun;

            }else{

                Instantiate(bullet, bulletPoint.position, Quaternion.identity);
            }

            Instantiate(catut, transGun.position, transGun.rotation);

            fireEffect.SetActive(true);

        }catch{

		}

        yield return new WaitForSeconds(delay);

        
        try{
            
            if(bulletChild){
                
                Transform child = Instantiate(bullet, bulletPoint.position, Quaternion.identity) as Transform;
                child.parent = transGun;
                
            }else{

                Instantiate(bullet, bulletPoint.position, Quaternion.identity);
            }
                
            Instantiate(catut, transGun.position, transGun.rotation);

            fireEffect.SetActive(true);

        }catch{

		}
    }
	
	/// <summary>
	/// Writes the count into the weapon text, which shows ammo for limited guns and remaining time
	/// for flying ones.
	/// </summary>
	public void ShowBulletCount(int Count){
		weaponTime.text = Count.ToString();
	}
	
	private void RefreshShoot(){
		shootAble = true;
	}
}
