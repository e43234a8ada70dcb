/*
 * Connects to Google Play Games and provides leaderboard access. Start subscribes instance
 * handlers to connection and score events and connects if not already connected; OnDestroy removes
 * the same handlers. The static methods form the leaderboard path: loadLeaderBoards registers a
 * one-shot callback and requests the boards. On success, that callback copies the player's
 * all-time global score into the LongestTimeSurvive pref and opens the board. Failed connections
 * are reported in a native dialog for each recognised result code.
 */
using UnityEngine;
using System.Collections.Generic;

public class LeaderBoard_GGPlayService : MonoBehaviour
{

    private const string LEADERBOARD_NAME = "leaderboard_stickman_vs_zombie";
    private const string LEADERBOARD_ID = "LEADERBOARD_ID_PLACEHOLDER";

    // Use this for initialization
    void Start()
    {

        //Subscribe for all events you are interested in
        GooglePlayConnection.ActionPlayerConnected += OnPlayerConnected;
        GooglePlayConnection.ActionPlayerDisconnected += OnPlayerDisconnected;
        GooglePlayConnection.ActionConnectionResultReceived += ActionConnectionResultReceived;


        GooglePlayManager.ActionScoreSubmited += OnScoreSubmited;
        GooglePlayManager.ActionScoreRequestReceived += OnScoreUpdated;


        //if google play is already connected
        if (GooglePlayConnection.state == GPConnectionState.STATE_CONNECTED)
        {
            OnPlayerConnected();
        }
        else
        {
            SA_Singleton<GooglePlayConnection>.Instance.connect();
        }

    }

    /// <summary>
    /// Removes every handler Start added. The events are static, so without this they would keep
    /// referencing this object after it is destroyed.
    /// </summary>
    void OnDestroy()
    {
        GooglePlayConnection.ActionPlayerConnected -= OnPlayerConnected;
        GooglePlayConnection.ActionPlayerDisconnected -= OnPlayerDisconnected;
        GooglePlayConnection.ActionConnectionResultReceived -= ActionConnectionResultReceived;
        GooglePlayManager.ActionScoreSubmited -= OnScoreSubmited;
        GooglePlayManager.ActionScoreRequestReceived -= OnScoreUpdated;
    }

    /// <summary>
    /// Expects the board to be loaded; OnLeaderBoardsLoaded calls this only after GetLeaderBoard
    /// returns non-null. The score replaces the local LongestTimeSurvive that GameManager compares
    /// new runs against, and values beyond int range wrap under the cast.
    /// </summary>
    public static void getPlayerScoreOnLeaderBoard()
    {
        GPLeaderBoard scoreList = GooglePlayManager.instance.GetLeaderBoard(LEADERBOARD_ID);
        long score = scoreList.GetCurrentPlayerScore(GPBoardTimeSpan.ALL_TIME, GPCollectionType.GLOBAL).score;

        CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.SetInt("LongestTimeSurvive", (int)score);
        CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.SetBool("ScoreLoaded", true);

        Debug.Log("score = " + score);
    }



    /// <summary>
    /// The handler is added before the request is made and removes itself when called, so each call
    /// gets exactly one callback.
    /// </summary>
    public static void loadLeaderBoards()
    {
        GooglePlayManager.ActionLeaderboardsLoaded += OnLeaderBoardsLoaded;
        GooglePlayManager.instance.LoadLeaderBoards();
    }

    public static void OnLeaderBoardsLoaded(GooglePlayResult result)
    {

        // Removed first, so the handler runs once per request, on success and on failure alike.
        GooglePlayManager.ActionLeaderboardsLoaded -= OnLeaderBoardsLoaded;


        if (result.isSuccess)
        {
            if (GooglePlayManager.instance.GetLeaderBoard(LEADERBOARD_ID) != null)
            {
                getPlayerScoreOnLeaderBoard();

                showLeaderBoard();

            }
            else
            {

                AN_PoupsProxy.showMessage("Leader boards loaded", " Leaderboard Stickman Vs Zombie not found in leader boards list");
            }

        }
        else
        {
            // On failure the message goes to both the status bar and a popup.
            SA_StatusBar.text = result.message;
            AN_PoupsProxy.showMessage("Leader-Boards Loaded Error", result.message);
        }


    }

    public static void showLeaderBoard()
    {
        GooglePlayManager.instance.ShowLeaderBoardById(LEADERBOARD_ID);
    }

    /// <summary>
    /// Submits the given score to the board named by LEADERBOARD_NAME; the result is delivered to
    /// OnScoreSubmited.
    /// </summary>
    public static void submitScore(int iscore)
    {

        GooglePlayManager.instance.SubmitScore(LEADERBOARD_NAME, iscore);
    }


    private void OnPlayerDisconnected()
    {
    }


    private void OnPlayerConnected()
    {
    }


    private void ActionConnectionResultReceived(GooglePlayConnectionResult result)
    {

        ShowMessageWhenConnectionFailed(result);
    }

    /// <summary>
    /// Only the listed failure codes raise a dialog; any other code, including success, shows
    /// nothing.
    /// </summary>
    private void ShowMessageWhenConnectionFailed(GooglePlayConnectionResult result)
    {

        switch (result.code)
        {

            case GP_ConnectionResultCode.INVALID_ACCOUNT:
                AndroidMessage.Create("Connection Response", "The client attempted to connect to the service with an invalid account name specified");
                break;

            case GP_ConnectionResultCode.DEVELOPER_ERROR:
                AndroidMessage.Create("Connection Response", "The application is misconfigured");
                break;

            case GP_ConnectionResultCode.INTERNAL_ERROR:
                AndroidMessage.Create("Connection Response", "An internal error occurred");
                break;

            case GP_ConnectionResultCode.INTERRUPTED:
                AndroidMessage.Create("Connection Response", "An interrupt occurred while waiting for the connection complete");
                break;

            case GP_ConnectionResultCode.LICENSE_CHECK_FAILED:
                AndroidMessage.Create("Connection Response", "The application is not licensed to the user");
                break;

            case GP_ConnectionResultCode.NETWORK_ERROR:
                AndroidMessage.Create("Connection Response", "A network error occurred");
                break;

            case GP_ConnectionResultCode.RESOLUTION_REQUIRED:
                AndroidMessage.Create("Connection Response", "Completing the connection requires some form of resolution");
                break;

            case GP_ConnectionResultCode.SERVICE_DISABLED:
                AndroidMessage.Create("Connection Response", "The installed version of Google Play services has been disabled on this device");
                break;

            case GP_ConnectionResultCode.SERVICE_INVALID:
                AndroidMessage.Create("Connection Response", "The version of the Google Play services installed on this device is not authentic");
                break;

            case GP_ConnectionResultCode.SERVICE_MISSING:
                AndroidMessage.Create("Connection Response", "Google Play services is missing on this device");
                break;

            case GP_ConnectionResultCode.SERVICE_VERSION_UPDATE_REQUIRED:
                AndroidMessage.Create("Connection Response", "The installed version of Google Play services is out of date");
                break;

            case GP_ConnectionResultCode.TIMEOUT:
                AndroidMessage.Create("Connection Response", "The timeout was exceeded while waiting for the connection to complete");
                break;

        }
    }



    private void OnScoreSubmited(GooglePlayResult result)
    {

    }


    private void OnScoreUpdated(GooglePlayResult result)
    {

    }



    /// <summary>
    /// Builds the text from GooglePlayManager's deviceGoogleAccountList rather than the accounts
    /// argument, and offers to sign in with the first entry.
    /// </summary>
    private void ActionAvailableDeviceAccountsLoaded(List<string> accounts)
    {

        string resultStr = "Device contains following google accounts:\n";
        foreach (string act in GooglePlayManager.instance.deviceGoogleAccountList)
        {
            resultStr += act + "\n";
        }


        AndroidDialog dialog = AndroidDialog.Create("Accounts Loaded", resultStr, "Sign With Fitst one", "Do Nothing");
        dialog.ActionComplete += SighDialogComplete;
    }

    /// <summary>
    /// Only YES acts. It reads element 0, so the list must hold at least one account.
    /// </summary>
    private void SighDialogComplete(AndroidDialogResult res)
    {
        switch (res)
        {

            case AndroidDialogResult.YES:
                SA_Singleton<GooglePlayConnection>.instance.connect(GooglePlayManager.instance.deviceGoogleAccountList[0]);
                break;
        }
    }


    void ActionOAuthTokenLoaded(string token)
    {

    }



}
