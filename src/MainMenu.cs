/*
 * Runs the main menu. Awake sets 60 fps and writes default values for any saved key that is
 * missing. Start syncs the mute buttons with the saved settings, shows the best score, creates the
 * social button if none exists and submits the stored best score. The public methods respond to
 * button presses: each one plays a click sound unless sound is muted, and the play, shop,
 * leaderboard and rate buttons also send an analytics event. Escape opens a quit dialog.
 */
using UnityEngine;
using CodeStage.AntiCheat.ObscuredTypes;

public class MainMenu : MonoBehaviour
{
    #region Variables Declaration
    /// <summary>
    /// This is static, so it keeps its value when scenes load. The button is made only once until
    /// HideGooglePlusButton clears the flag.
    /// </summary>
    static bool hasPlusButton = false;
    AN_PlusButton PlusButton;
    bool dialogOpen;
    public GameObject buttonMuteSound;
    public GameObject buttonMuteMusic;
    public tk2dTextMesh textHightscore;
    string leaderboardID = "com.galralio.leaderboad.stickmanvszombie";

    string PlusUrl = "https://play.google.com/store/apps/details?id=com.dalsavo.stickmanvszombie";
    #endregion

    #region Method Defination
    static bool IsInitialized = false;

    void Awake()
    {
        Application.targetFrameRate = 60;
        
        if (!ObscuredPrefs.HasKey("PlayTimeCounter"))
        {
            ObscuredPrefs.SetInt("PlayTimeCounter", 0);
        }
        if (!ObscuredPrefs.HasKey("RateGame"))
        {
            ObscuredPrefs.SetBool("RateGame", false);
        }
        if (!ObscuredPrefs.HasKey("ShowAds"))
        {
            ObscuredPrefs.SetInt("ShowAds", 0);
        }
        if (!ObscuredPrefs.HasKey("MuteSound"))
        {
            ObscuredPrefs.SetBool("MuteSound", false);
        }
        if (!ObscuredPrefs.HasKey("MuteMusic"))
        {
            // On first run, music starts muted while sound starts unmuted.
            ObscuredPrefs.SetBool("MuteMusic", true);
        }
        if (!ObscuredPrefs.HasKey("EquipedGun"))
        {
            ObscuredPrefs.SetInt("EquipedGun", 0);
        }
        if (!ObscuredPrefs.HasKey("LongestTimeSurvive"))
        {
            ObscuredPrefs.SetInt("LongestTimeSurvive", 0);
        }
        if (!ObscuredPrefs.HasKey("Coin"))
        {
            ObscuredPrefs.SetInt("Coin", 0);
        }
        if (!ObscuredPrefs.HasKey("Own0"))
        {
            // SelectedItem treats a gun as owned when the key "Own" plus its id exists, so this
            // makes gun 0 owned from the start.
            ObscuredPrefs.SetString("Own0", "Own0");
        }
        if (!ObscuredPrefs.HasKey("ScoreLoaded"))
        {
            ObscuredPrefs.SetBool("ScoreLoaded", false);
        }
        // Writes all the defaults to storage at once.
        ObscuredPrefs.Save();

        SA_Singleton<AndroidGoogleAnalytics>.Instance.StartTracking();
    }

    // Use this for initialization
    void Start()
    {
        SA_Singleton<AndroidGoogleAnalytics>.Instance.SendView("Home Screen");
        AndroidGoogleAnalytics.instance.SendEvent("Screen", "Open", "Menu");
        
        AndroidGoogleAnalytics.instance.EnableAdvertisingIdCollection(true);
        dialogOpen = false;
        ShowHighScore();
        if (ObscuredPrefs.GetBool("MuteSound"))
        {
            // When one of these button objects is active, the matching channel is muted. Pressing
            // it calls the UnMute method, which hides it again.
            buttonMuteSound.SetActive(true);
        }
        else
        {
            buttonMuteSound.SetActive(false);
        }
        if (ObscuredPrefs.GetBool("MuteMusic"))
        {
            buttonMuteMusic.SetActive(true);
        }
        else
        {
            buttonMuteMusic.SetActive(false);
        }

        if (!MainMenu.hasPlusButton)
        {
            CreateGooglePlusButton();
        }

        // Only a best score above zero is sent to the leaderboard.
        if (ObscuredPrefs.GetInt("LongestTimeSurvive") > 0)
        {
            LeaderBoard_GGPlayService.submitScore(ObscuredPrefs.GetInt("LongestTimeSurvive"));
        }
    }
    
    public void LoadGame()
    {
        AndroidGoogleAnalytics.instance.SendEvent("Menu Button", "Click", "Play button");
        if (!ObscuredPrefs.GetBool("MuteSound"))
        {
            SoundSystem.soundSystem.MakePressButton();
        }
        // Sets SaveMeTime to 1 before the GamePlay scene loads.
        ObscuredPrefs.SetInt("SaveMeTime", 1);
        Application.LoadLevel("GamePlay");
        if (PlusButton != null)
        {
            HideGooglePlusButton();
        }
    }

    public void MuteSound()
    {
        // No click sound here, because sound has just been muted.
        buttonMuteSound.SetActive(true);
        ObscuredPrefs.SetBool("MuteSound", true);
    }

    public void MuteMusic()
    {
        buttonMuteMusic.SetActive(true);
        ObscuredPrefs.SetBool("MuteMusic", true);
        if (!ObscuredPrefs.GetBool("MuteSound"))
        {
            SoundSystem.soundSystem.MakePressButton();
        }
    }

    public void UnMuteSound()
    {
        buttonMuteSound.SetActive(false);
        ObscuredPrefs.SetBool("MuteSound", false);
        // This click always plays, because sound has just been turned back on.
        SoundSystem.soundSystem.MakePressButton();
    }

    public void UnMuteMusic()
    {
        buttonMuteMusic.SetActive(false);
        ObscuredPrefs.SetBool("MuteMusic", false);
        if (!ObscuredPrefs.GetBool("MuteSound"))
        {
            SoundSystem.soundSystem.MakePressButton();
        }
    }

    public void ShowHighScore()
    {
        if (ObscuredPrefs.GetInt("LongestTimeSurvive") > 0)
        {
            int highScore = ObscuredPrefs.GetInt("LongestTimeSurvive");
            if (highScore < 10)
            {
                // Pads the score to five digits and adds "m": 42 becomes "00042m" and 12345
                // becomes "12345m".
                textHightscore.text = "0000" + highScore;
            }
            else if (highScore >= 10 && highScore < 100)
            {
                textHightscore.text = "000" + highScore;
            }
            else if (highScore >= 100 && highScore < 1000)
            {
                textHightscore.text = "00" + highScore;
            }
            else if (highScore >= 1000 && highScore < 10000)
            {
                textHightscore.text = "0" + highScore;
            }
            else if (highScore >= 10000)
            {
                textHightscore.text = highScore.ToString();
            }
            textHightscore.text += "m";
        }
        else
        {
            // A missing or non-positive best score is saved as 0 and shown as "00000m".
            ObscuredPrefs.SetInt("LongestTimeSurvive", 0);
            textHightscore.text = "00000m";
        }
        
    }

    void Update()
    {
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            // dialogOpen stops repeated Escape presses from opening more dialogs until the current
            // one closes.
            if (!dialogOpen)
            {
                dialogOpen = true;
                Invoke("exitGame", 0.3f);
            }
        }
    }

    void exitGame()
    {
        AndroidDialog dialog = AndroidDialog.Create("Quit Game?", "Do you want to quit this game?", "Yes", "No");
        dialog.ActionComplete += onDialogClose;
    }

    void onDialogClose(AndroidDialogResult result)
    {
        switch (result)
        {
            case AndroidDialogResult.YES:
                Application.Quit();
                break;
            case AndroidDialogResult.NO:
                break;
        }
        // Whatever the answer, the flag is cleared so Escape can open the dialog again.
        dialogOpen = false;
    }

    void CreateGooglePlusButton()
    {
        PlusButton = new AN_PlusButton(PlusUrl, AN_PlusBtnSize.SIZE_STANDARD, AN_PlusBtnAnnotation.ANNOTATION_BUBBLE);
        // The position is offset 200 and 70 pixels from the screen's width and height.
        PlusButton.SetPosition(Screen.width - 200, Screen.height - 70);
        ShowGooglePlusButton();
        PlusButton.ButtonClicked += ButtonClicked;
        MainMenu.hasPlusButton = true;
    }

    void ShowGooglePlusButton()
    {
        PlusButton.Show();
    }

    void HideGooglePlusButton()
    {
        if (PlusButton != null)
        {
            PlusButton.Hide();
        }
        // The flag is cleared even if there is no button, so the menu creates a new one next time
        // it starts.
        MainMenu.hasPlusButton = false;
    }

    void ButtonClicked()
    {
    }

    public void ShowLeaderboard()
    {
        AndroidGoogleAnalytics.instance.SendEvent("Menu Button", "Click", "Leaderboard button");
        if (!ObscuredPrefs.GetBool("MuteSound"))
        {
            SoundSystem.soundSystem.MakePressButton();
        }
        LeaderBoard_GGPlayService.loadLeaderBoards();
    }

    public void RateGame()
    {
        AndroidGoogleAnalytics.instance.SendEvent("Menu Button", "Click", "Rate button");
        if (!ObscuredPrefs.GetBool("MuteSound"))
        {
            SoundSystem.soundSystem.MakePressButton();
        }
        AndroidNativeUtility.OpenAppRatingPage("market://details?id=com.dalsavo.stickmanvszombie");
    }

    public void Shop()
    {
        AndroidGoogleAnalytics.instance.SendEvent("Menu Button", "Click", "Shop button");
        if (!ObscuredPrefs.GetBool("MuteSound"))
        {
            SoundSystem.soundSystem.MakePressButton();
        }
        // The social button is hidden before the Shop scene loads.
        HideGooglePlusButton();
        Application.LoadLevel("Shop");
    }
    #endregion
}
