/*
 * Runs one gameplay session. It seeds or restores the run stats from ObscuredPrefs, and drives the
 * distance counter on a self-rescheduling Invoke whose milestones raise speed, summon the UFO and
 * spawn the boss. It also rebuilds the background, ground and music for the current scene set.
 * Other scripts reach it through the static gManager to add coins, take health and end the run.
 * GameOver snapshots the run via PreSaveMe, and SaveMe reloads the scene with the SaveMe pref set,
 * so Start restores that snapshot and ChangingTheScene replays the same set.
 */
using UnityEngine;
using UnityEngine.UI;
using CodeStage.AntiCheat.ObscuredTypes;
using System;

public class GameManager : MonoBehaviour
{
    /// <summary>
    /// Assigned in Awake, so the most recently loaded instance replaces any earlier one.
    /// </summary>
    public static GameManager gManager;
    private const string ADS_INTERSTITIAL = "ca-app-pub-0000000000000000/0000000000";
    private const string ADS_BANNER = "ca-app-pub-0000000000000000/0000000001";

    [HideInInspector]
    public bool gameOver;                          // checking GameOver 

    [HideInInspector]
    public int coinEarned;                         // number coin was created

    [HideInInspector]
    public int timeSurvive;                    // distance player ran

    public float gameSpeed;                     // game speed

    [HideInInspector]
    public int coin;                               // number coin character have

    [HideInInspector]
    public int killedCounter;                      // show how many zombie charactor killed

    public int heathValue;                        // number health 

    public GameObject pausePanel;
    public GameObject jumpButton;
    public GameObject shootButton;
    public GameObject saveMePanel;
    public GameObject flappyBird;
    public GameObject healthImage;

    public GameObject[] backGround;
    public GameObject[] ground;
    public Transform player;

    /// <summary>
    /// Index of the scene set to build. It stays 3 when no GroundID has been stored yet, so the
    /// first run takes the default branch of ChangingTheScene.
    /// </summary>
    [HideInInspector]
    public int currentScene = 3;
    private int nextScene;

    public GameObject UFO;
    public GameObject Boss;

    public Text coinUIText;
    public Text distanceRan;
    public Text killedText;
    public Text ranText;
    public Text coinEarnedText;

    public GameObject lazerSound;
    public GameObject jetPackSound;

    private bool adsIsLoaded = false;
    public GameObject fadeScreen;

    /// <summary>
    /// Set at each 810 milestone and cleared at the end of ChangingTheScene; while it is true,
    /// InitBird spawns nothing.
    /// </summary>
    public bool gonnaChange = false;
    /// <summary>
    /// When another script sets this, the next distance tick adds nothing and the following one
    /// waits a full second, then the flag clears.
    /// </summary>
    public bool effectFlag = false;
    private GameObject calledUFO;

    [HideInInspector]
    public bool enableTrap = false;

    public GameObject[] bgMusic;

    /// <summary>
    /// Guards PreSaveMe so the stats are written once per scene load; a reload creates a fresh
    /// instance with this back to false.
    /// </summary>
    bool savedMe = false;

    void Awake()
    {

        gManager = this;
        Application.targetFrameRate = 60;


        // Creates SaveMe as false on first launch, so Start and ChangingTheScene always read a
        // stored value.
        if (!ObscuredPrefs.HasKey("SaveMe"))
        {
            ObscuredPrefs.SetBool("SaveMe", false);
        }

        // Re-enables the Escape-to-pause check on every load, since PauseGame and GameOver leave
        // it false.
        if (!ObscuredPrefs.HasKey("PressKeyBack") || ObscuredPrefs.GetBool("PressKeyBack") == false)
        {
            ObscuredPrefs.SetBool("PressKeyBack", true);
        }

    }

    /// <summary>
    /// Starts the banner and hooks the interstitial events. Start calls it only on runs where the
    /// ShowAds count is even and ads are not removed.
    /// </summary>
    void init()
    {
        AndroidAdMobController.instance.Init(ADS_BANNER);
        AndroidAdMobController.instance.SetInterstisialsUnitID(ADS_INTERSTITIAL);
        AndroidAdMobController.instance.OnInterstitialLoaded += OnInterstisialsLoaded;
        AndroidAdMobController.instance.OnInterstitialClosed += OnInterstisialsClosed;
    }

    // Use this for initialization
    void Start()
    {
        AndroidGoogleAnalytics.Instance.SendView("Gameplay Screen");
        AndroidGoogleAnalytics.instance.SendEvent("Screen", "Open", "Gameplay");

        // Counts gameplay starts. Ads run on every second start, e.g. on counts 2 and 4 but not on
        // 1 or 3.
        ObscuredPrefs.SetInt("ShowAds", ObscuredPrefs.GetInt("ShowAds") + 1);

        //banner
        if (ObscuredPrefs.GetInt("ShowAds") % 2 == 0 && !ObscuredPrefs.GetBool("RemovedAds", false))
        {
            init();
        }

        //Ads interstitials
        adsIsLoaded = false;
        // LoadInterstitial repeats the same even-count and RemovedAds test, so a load is requested
        // only on runs where init subscribed the handlers.
        LoadInterstitial();
        if (!ObscuredPrefs.HasKey("Coin"))
        {
            coin = 0;
        }

        heathValue = 3;

        // SaveMe is read here and again in ChangingTheScene before it is cleared further down.
        if (!ObscuredPrefs.GetBool("SaveMe"))
        {
            // A fresh run starts the counter at 1 and the speed at 3.
            coinEarned = 0;
            killedCounter = 0;
            timeSurvive = 1;
            gameSpeed = 3f;
        }
        else
        {
            // A save-me reload resumes from the values PreSaveMe wrote at the previous GameOver.
            coinEarned = ObscuredPrefs.GetInt("CoinEarnedSaved");
            timeSurvive = ObscuredPrefs.GetInt("MetterSaved");
            killedCounter = ObscuredPrefs.GetInt("KilledSaved");
            gameSpeed = ObscuredPrefs.GetFloat("GameSpeedSaved");
        }

        gameOver = false;
        coin = ObscuredPrefs.GetInt("Coin");
        coinUIText.text = coin.ToString();
        distanceRan.text = "" + timeSurvive;
        // Starts the distance chain; the first bird waits 10 seconds and traps stay off for 13
        // seconds.
        Invoke("TimeSurviveCounter", 0.1f);
        Invoke("InitBird", 10f);
        // This must run while the SaveMe pref is still set, so that a resumed run rebuilds the
        // same scene set; the pref is cleared right after.
        ChangingTheScene();
        ObscuredPrefs.SetBool("SaveMe", false);
        enableTrap = false;
        Invoke("EnableTrap", 13.0f);
        ObscuredPrefs.SetInt("PlayTimeCounter", ObscuredPrefs.GetInt("PlayTimeCounter") + 1);
    }

    void Update()
    {


        // PressKeyBack is false while paused and after GameOver, so Escape then does nothing here.
        if (ObscuredPrefs.GetBool("PressKeyBack") && Input.GetKeyDown(KeyCode.Escape))
        {
            PauseGame();
        }
    }

    /// <summary>
    /// Order matters: PreSaveMe captures gameSpeed before it is zeroed below, so a resumed run
    /// continues at the speed it ended at.
    /// </summary>
    public void GameOver()
    {
        ObscuredPrefs.SetBool("PressKeyBack", false);
        PreSaveMe();
        ObscuredPrefs.SetInt("Coin", coin);


        //save highscore
        if (timeSurvive > ObscuredPrefs.GetInt("LongestTimeSurvive"))
        {
            ObscuredPrefs.SetInt("LongestTimeSurvive", timeSurvive);
        }

        try
        {
            // The save-me panel appears 2 seconds after the run ends.
            Invoke("SetActiveGOPanel", 2f);
        }
        catch
        {

        }

        gameOver = true;
        gameSpeed = 0f;

        // Each cleanup step has its own try, so one failure, such as a tagged object lacking the
        // expected component, does not skip the remaining steps.
        try
        {
            GameObject[] zombies = GameObject.FindGameObjectsWithTag("Zombie");
            foreach (var zombie in zombies)
            {
                zombie.GetComponent<ZombieMoving>().UpdateSpeed();
            }
            zombies = null;
        }
        catch
        {

        }

        try
        {
            // Disabling MoveBackground on every Ground-tagged object stops the scrolling.
            GameObject[] grounds = GameObject.FindGameObjectsWithTag("Ground");
            foreach (var ground in grounds)
            {
                ground.GetComponent<MoveBackground>().enabled = false;
            }
            grounds = null;
        }
        catch
        {

        }

        try
        {
            jetPackSound.SetActive(false);
            lazerSound.SetActive(false);
        }
        catch
        {

        }

        try
        {
            ElectricTrap.electricTrap.UpdateSpeed();
        }
        catch
        {

        }
    }

    void SetActiveGOPanel()
    {
        shootButton.SetActive(false);
        jumpButton.SetActive(false);
        saveMePanel.SetActive(true);
    }

    /// <summary>
    /// Reschedules itself on every tick. At speed 3 the delay is 1/3/5, about 0.067 s, which is
    /// roughly 15 meters per second, and the rate grows with speed.
    /// </summary>
    void TimeSurviveCounter()
    {

        if (effectFlag)
        {
            Invoke("TimeSurviveCounter", 1f);
            effectFlag = false;
            return;
        }

        Invoke("TimeSurviveCounter", 1f / gameSpeed / 5f);
        // After GameOver the chain keeps running, but the count stops.
        if (!gameOver)
        {
            timeSurvive++;

            // Pads to five digits and adds a trailing M, e.g. 42 shows as 00042M.
            if (timeSurvive < 10)
            {
                distanceRan.text = "0000" + timeSurvive;
            }
            else if (timeSurvive < 100)
            {
                distanceRan.text = "000" + timeSurvive;
            }
            else if (timeSurvive < 1000)
            {
                distanceRan.text = "00" + timeSurvive;
            }
            else if (timeSurvive < 10000)
            {
                distanceRan.text = "0" + timeSurvive;
            }
            else
            {
                distanceRan.text = "" + timeSurvive;
            }
            distanceRan.text += "M";
        }

        // Each milestone bumps timeSurvive past the multiple so it fires once; without the bump,
        // the stalled count after GameOver would retrigger it on every tick. Every multiple of 810
        // starts a scene change, with the UFO arriving 3 seconds later.
        if (timeSurvive % 810 == 0)
        {
            gonnaChange = true;
            timeSurvive++;
            Invoke("CallUFO", 3f);
        }

        // Every multiple of 150 raises the speed by 0.1, e.g. from 3.0 to 3.1 at 150.
        if (timeSurvive % 150 == 0)
        {
            gameSpeed += 0.1f;
            timeSurvive++;
        }

        if (timeSurvive % 990 == 0)
        {
            Instantiate(Boss, new Vector3(9.5f, 3f, 0f), transform.rotation);
            timeSurvive++;
        }
    }

    /// <summary>
    /// coin is the stored balance shown in the UI, while coinEarned counts only this run; the
    /// balance is written back to prefs in GameOver.
    /// </summary>
    public void AddCoin(int value)
    {
        coin += value;
        coinEarned += value;
        coinUIText.text = coin.ToString();
    }

    /// <summary>
    /// Returns early once health is 0. A negative amount heals, capped at 3, and the health image
    /// is refreshed with the new value.
    /// </summary>
    public void LoseHealth(int heal)
    {
        if (heathValue == 0)
        {
            return;
        }
        heathValue -= heal;
        if (heathValue > 3)
        {
            heathValue = 3;
        }
        healthImage.GetComponent<HealthImage>().ShowHealth(heathValue);
    }

    public void PauseGame()
    {
        AndroidGoogleAnalytics.instance.SendEvent("Gameplay Button", "Click", "Pause button");
        ObscuredPrefs.SetBool("PressKeyBack", false);

        SoundSystem.soundSystem.MakePressButton();

        // A timeScale of 0 also freezes Invoke timers, so the distance count and spawns wait while
        // paused.
        Time.timeScale = 0;

        pausePanel.SetActive(true);
    }

    public void ResumeGame()
    {
        AndroidGoogleAnalytics.instance.SendEvent("Gameplay Button", "Click", "Resume button");
        ObscuredPrefs.SetBool("PressKeyBack", true);
        SoundSystem.soundSystem.MakePressButton();

        Time.timeScale = 1f;

        pausePanel.SetActive(false);
    }

    public void RetryGame()
    {
        AndroidGoogleAnalytics.instance.SendEvent("Gameplay Button", "Click", "Retry button");
        ObscuredPrefs.SetBool("PressKeyBack", true);
        // Clears SaveMe and resets SaveMeTime, so the reloaded scene starts a fresh run.
        ObscuredPrefs.SetBool("SaveMe", false);
        SoundSystem.soundSystem.MakePressButton();
        ObscuredPrefs.SetInt("SaveMeTime", 1);
        Application.LoadLevel(Application.loadedLevel);
        // Time.timeScale persists across scene loads, so it is restored here in case the run was
        // paused.
        Time.timeScale = 1f;
    }

    public void QuitGame()
    {
        AndroidGoogleAnalytics.instance.SendEvent("Gameplay Button", "Click", "Menu button");
        ObscuredPrefs.SetBool("SaveMe", false);
        SoundSystem.soundSystem.MakePressButton();

        Time.timeScale = 1f;

        Application.LoadLevel("MainMenu");
    }

    public void Shop()
    {
        AndroidGoogleAnalytics.instance.SendEvent("Gameplay Button", "Click", "Shopitem button");
        ObscuredPrefs.SetBool("SaveMe", false);
        SoundSystem.soundSystem.MakePressButton();

        Time.timeScale = 1f;
        ObscuredPrefs.SetInt("SaveMeTime", 1);
        Application.LoadLevel("Shop");
    }

    /// <summary>
    /// Spawns a bird at this object's x and at a random height between -1 and 2. While a scene
    /// change is pending it returns before rescheduling, so the spawn chain ends there.
    /// </summary>
    void InitBird()
    {
        if (gonnaChange)
        {
            return;
        }
        Instantiate(flappyBird, new Vector3(transform.position.x, UnityEngine.Random.Range(-1f, 2f), 0f), Quaternion.identity);
        // Birds come more often as speed rises: at speed 3 every 7 seconds, and from speed 9 on
        // every second.
        Invoke("InitBird", Mathf.Max(1f, 10f - gameSpeed));
    }

    /// <summary>
    /// Skipped after GameOver. The UFO is kept in calledUFO so ChangingTheScene can destroy it and
    /// hide the fade screen again.
    /// </summary>
    void CallUFO()
    {
        if (gameOver)
        {
            return;
        }

        calledUFO = Instantiate(UFO, new Vector3(player.position.x, 4f, 0f), Quaternion.identity) as GameObject;
        fadeScreen.SetActive(true);
    }

    /// <summary>
    /// GroundID holds the set for the next run, so each normal start plays the stored set and
    /// advances the pref, wrapping at backGround.Length. For example, with 4 sets a stored 3 plays
    /// set 3 and stores 0.
    /// </summary>
    public void ChangingTheScene()
    {
        if (ObscuredPrefs.HasKey("GroundID"))
        {
            currentScene = ObscuredPrefs.GetInt("GroundID");
            if (!ObscuredPrefs.GetBool("SaveMe"))
            {
                nextScene = currentScene + 1;
                if (nextScene == backGround.Length)
                {
                    nextScene = 0;
                }
                ObscuredPrefs.SetInt("GroundID", nextScene);
            }
            else
            {
                // On a save-me reload the stored value was already advanced, so the current set
                // steps back one with wrapping. For example, with 4 sets a stored 0 plays set 3
                // and keeps 0.
                nextScene = currentScene;
                currentScene = (nextScene + backGround.Length - 1) % backGround.Length;
                ObscuredPrefs.SetInt("GroundID", nextScene);
            }

        }
        else
        {
            // On first launch this stores 0 and starts track 0, while currentScene keeps its
            // initial 3.
            ObscuredPrefs.SetInt("GroundID", 0);
            ChangeBGMusic(0);
        }

        fadeScreen.SetActive(false);
        Destroy(calledUFO);
        player.rigidbody2D.isKinematic = false;
        // Old ground and items are destroyed before the new set is placed.
        try
        {
            GameObject[] grounds = GameObject.FindGameObjectsWithTag("Ground");

            foreach (var ground in grounds)
            {
                Destroy(ground);
            }
        }
        catch
        {
        }
        try
        {
            GameObject[] items = GameObject.FindGameObjectsWithTag("Item");
            foreach (var item in items)
            {
                Destroy(item);
            }
        }
        catch
        {
        }

        // Set 0 places its ground at x 0 and the others at 0.5; any index above 2 uses element 3.
        switch (currentScene)
        {
            case 0:
                Instantiate(backGround[0], Vector3.zero, Quaternion.identity);
                Instantiate(ground[0], new Vector3(0f, -4.5f, 0f), Quaternion.identity);
                break;
            case 1:
                Instantiate(backGround[1], Vector3.zero, Quaternion.identity);
                Instantiate(ground[1], new Vector3(0.5f, -4.5f, 0f), Quaternion.identity);
                break;
            case 2:
                Instantiate(backGround[2], Vector3.zero, Quaternion.identity);
                Instantiate(ground[2], new Vector3(0.5f, -4.5f, 0f), Quaternion.identity);
                break;
            default:
                Instantiate(backGround[3], Vector3.zero, Quaternion.identity);
                Instantiate(ground[3], new Vector3(0.5f, -4.5f, 0f), Quaternion.identity);
                break;
        }

        player.position = new Vector3(-3.5f, 1.5f, 0f);

        try
        {
            ChangeBGMusic(currentScene);
        }
        catch
        {
        }

        gonnaChange = false;
    }


    public void EnableTrap()
    {
        enableTrap = true;
    }

    /// <summary>
    /// Random.Range with ints excludes the maximum, so traps come back after 16 to 20 whole
    /// seconds.
    /// </summary>
    public void DisableTrap()
    {
        enableTrap = false;
        Invoke("EnableTrap", UnityEngine.Random.Range(16, 21));
    }

    /// <summary>
    /// Does nothing while music is muted. Otherwise only the entry at bgID stays active, and an
    /// index outside the array turns every track off.
    /// </summary>
    public void ChangeBGMusic(int bgID)
    {
        if (ObscuredPrefs.GetBool("MuteMusic"))
        {
            return;
        }

        for (int i = 0; i < bgMusic.Length; i++)
        {
            if (i != bgID)
            {
                bgMusic[i].SetActive(false);
            }
            else
            {
                bgMusic[i].SetActive(true);
            }
        }
    }

    private void LoadInterstitial()
    {
        if (!ObscuredPrefs.GetBool("RemovedAds", false) && ObscuredPrefs.GetInt("ShowAds") % 2 == 0)
        {
            AndroidAdMobController.instance.LoadInterstitialAd();
        }
    }
    void OnInterstisialsLoaded()
    {
        adsIsLoaded = true;
    }

    /// <summary>
    /// Unsubscribes both handlers so later ad events no longer reach this instance, and clears
    /// adsIsLoaded so ShowInterstitialAds will not show the ad again.
    /// </summary>
    void OnInterstisialsClosed()
    {
        adsIsLoaded = false;

        AndroidAdMobController.Instance.OnInterstitialLoaded -= OnInterstisialsLoaded;
        AndroidAdMobController.Instance.OnInterstitialClosed -= OnInterstisialsClosed;
    }

    void PreSaveMe()
    {
        if (savedMe)
        {
            return;
        }

        ObscuredPrefs.SetFloat("GameSpeedSaved", gameSpeed);
        ObscuredPrefs.SetInt("MetterSaved", timeSurvive);
        ObscuredPrefs.SetInt("KilledSaved", killedCounter);
        ObscuredPrefs.SetInt("CoinEarnedSaved", coinEarned);
        savedMe = true;
    }

    /// <summary>
    /// Sets the flag that Start and ChangingTheScene read after the reload to restore the snapshot
    /// and the scene set, and counts each use in SaveMeTime.
    /// </summary>
    public void SaveMe()
    {

        ObscuredPrefs.SetBool("SaveMe", true);
        ObscuredPrefs.SetInt("SaveMeTime", ObscuredPrefs.GetInt("SaveMeTime") + 1);
        Application.LoadLevel(Application.loadedLevel);
    }

    /// <summary>
    /// Shows only once a load event has arrived and ads are not removed.
    /// </summary>
    public void ShowInterstitialAds()
    {
        if (!ObscuredPrefs.GetBool("RemovedAds", false) & adsIsLoaded)
        {
            AndroidAdMobController.instance.ShowInterstitialAd();
            Debug.Log("showAds");
        }
    }
}
