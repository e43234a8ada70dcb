// Stand-in for the Android native plugin: the device's screens and Google's services (Play games,
// AdMob, billing, analytics) are not rebuilt. Each call does what the game needs to go on and
// writes what the phone would show on standard output. The billing store answers unpaid.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml.Linq;

public abstract class SA_Singleton<T> where T : SA_Singleton<T>, new()
{
    static T single;
    public static T instance { get { return single ?? (single = new T()); } }
    public static T Instance { get { return instance; } }
    internal static void Forget() { single = null; }
}

public static class AndroidStandIns
{
    /// <summary>Forgets every service's state, as on a fresh device.</summary>
    public static void Reset()
    {
        SA_Singleton<AndroidGoogleAnalytics>.Forget();
        SA_Singleton<AndroidAdMobController>.Forget();
        SA_Singleton<GooglePlayConnection>.Forget();
        SA_Singleton<GooglePlayManager>.Forget();
        SA_Singleton<AndroidInAppPurchaseManager>.Forget();
        GooglePlayConnection.Reset();
        GooglePlayManager.ActionScoreSubmited = GooglePlayManager.ActionScoreRequestReceived = GooglePlayManager.ActionLeaderboardsLoaded = null;
        AndroidInAppPurchaseManager.Reset();
        AndroidDialog.open = null;
    }
}

public class AndroidGoogleAnalytics : SA_Singleton<AndroidGoogleAnalytics>
{
    public readonly List<string> hits = new List<string>();
    public void StartTracking() { hits.Add("start"); }
    public void SendView(string view) { hits.Add("view " + view); }
    public void SendEvent(string category, string action, string label) { hits.Add("event " + category + "/" + action + "/" + label); }
    public void EnableAdvertisingIdCollection(bool enabled) { hits.Add("advertising id " + enabled); }
}

public class AndroidAdMobController : SA_Singleton<AndroidAdMobController>
{
    public event Action OnInterstitialLoaded, OnInterstitialOpened, OnInterstitialClosed;
    bool loaded;

    public void Init(string bannerUnitId) { Console.WriteLine("[ad] banner " + bannerUnitId); }
    /// <summary>
    /// The unit id is ignored in this stub; the real controller loads interstitials from the id set
    /// here.
    /// </summary>
    public void SetInterstisialsUnitID(string unitId) { }
    public void LoadInterstitialAd()
    {
        // Loads at once and raises OnInterstitialLoaded inside this call, whereas the real
        // controller loads over the network and raises it later.
        loaded = true;
        OnInterstitialLoaded?.Invoke();
    }
    public void ShowInterstitialAd()
    {
        if (!loaded) return;
        loaded = false;
        Console.WriteLine("[ad] interstitial");
        OnInterstitialOpened?.Invoke();
        OnInterstitialClosed?.Invoke();
    }
}

public enum GPConnectionState { STATE_UNCONFIGURED, STATE_CONNECTED, STATE_DISCONNECTED, STATE_CONNECTING }

public enum GP_ConnectionResultCode
{
    SUCCESS, SERVICE_MISSING, SERVICE_VERSION_UPDATE_REQUIRED, SERVICE_DISABLED, SIGN_IN_REQUIRED, INVALID_ACCOUNT,
    RESOLUTION_REQUIRED, NETWORK_ERROR, INTERNAL_ERROR, SERVICE_INVALID, DEVELOPER_ERROR, LICENSE_CHECK_FAILED,
    CANCELED, TIMEOUT, INTERRUPTED
}

public class GooglePlayConnectionResult
{
    public GP_ConnectionResultCode code;
}

public class GooglePlayConnection : SA_Singleton<GooglePlayConnection>
{
    public static event Action ActionPlayerConnected, ActionPlayerDisconnected;
    public static event Action<GooglePlayConnectionResult> ActionConnectionResultReceived;
    public static GPConnectionState state { get; private set; }
    /// <summary>The code that the next connect reports; set only by a test.</summary>
    public static GP_ConnectionResultCode nextResult;

    internal static void Reset()
    {
        state = GPConnectionState.STATE_DISCONNECTED;
        nextResult = GP_ConnectionResultCode.SUCCESS;
        ActionPlayerConnected = ActionPlayerDisconnected = null;
        ActionConnectionResultReceived = null;
    }

    public void connect() { connect(null); }
    public void connect(string accountName)
    {
        var result = new GooglePlayConnectionResult { code = nextResult };
        if (result.code == GP_ConnectionResultCode.SUCCESS)
        {
            state = GPConnectionState.STATE_CONNECTED;
            Console.WriteLine("[play games] signed in");
        }
        ActionConnectionResultReceived?.Invoke(result);
        if (state == GPConnectionState.STATE_CONNECTED) ActionPlayerConnected?.Invoke();
    }
}

public enum GPBoardTimeSpan { TODAY, WEEK, ALL_TIME }
public enum GPCollectionType { GLOBAL, FRIENDS }

public class GooglePlayResult
{
    public bool isSuccess;
    public string message;
}

public class GPScore
{
    public long score;
}

public class GPLeaderBoard
{
    public string id;
    internal long best;
    /// <summary>
    /// Both arguments are ignored, and the one best score kept for the board comes back; the real
    /// plugin returns the score for the requested time span and collection.
    /// </summary>
    public GPScore GetCurrentPlayerScore(GPBoardTimeSpan timeSpan, GPCollectionType collection) { return new GPScore { score = best }; }
}

public class GooglePlayManager : SA_Singleton<GooglePlayManager>
{
    public static Action<GooglePlayResult> ActionScoreSubmited, ActionScoreRequestReceived, ActionLeaderboardsLoaded;
    public List<string> deviceGoogleAccountList = new List<string>();
    /// <summary>The player's best on each board, as the service keeps it.</summary>
    public readonly Dictionary<string, long> best = new Dictionary<string, long>();
    readonly Dictionary<string, GPLeaderBoard> loaded = new Dictionary<string, GPLeaderBoard>();

    /// <summary>The game's leaderboard names to their ids, from its Play games ids resource.</summary>
    static Dictionary<string, string> Ids()
    {
        var file = Path.Combine(AppContext.BaseDirectory, "res", "games-ids.xml");
        return XDocument.Load(file).Root.Elements("string").ToDictionary(e => (string)e.Attribute("name"), e => e.Value);
    }

    public void SubmitScore(string leaderboardName, long score)
    {
        var ok = Ids().TryGetValue(leaderboardName, out var id);
        if (ok && score > (best.TryGetValue(id, out var b) ? b : 0)) best[id] = score;
        ActionScoreSubmited?.Invoke(new GooglePlayResult { isSuccess = ok, message = ok ? "score submitted" : "no leaderboard " + leaderboardName });
    }

    public void LoadLeaderBoards()
    {
        bool ok = GooglePlayConnection.state == GPConnectionState.STATE_CONNECTED;
        if (ok)
            foreach (var id in Ids().Values)
                loaded[id] = new GPLeaderBoard { id = id, best = best.TryGetValue(id, out var b) ? b : 0 };
        ActionLeaderboardsLoaded?.Invoke(new GooglePlayResult { isSuccess = ok, message = ok ? "leaderboards loaded" : "Not signed in to Google Play" });
    }

    public GPLeaderBoard GetLeaderBoard(string id) { return loaded.TryGetValue(id, out var b) ? b : null; }

    public void ShowLeaderBoardById(string id)
    {
        // Only prints the best score; the real call opens the Play games leaderboard screen.
        Console.WriteLine("[leaderboard] " + id + ": your best " + GetLeaderBoard(id).best);
    }
}

public class GooglePurchaseTemplate
{
    public string SKU;
}

public class GoogleProductTemplate
{
    public string SKU;
}

public class BillingResult
{
    public int response;
    public GooglePurchaseTemplate purchase;
    public bool isSuccess { get { return response == 0; } }
}

public class AndroidInventory
{
    public List<GoogleProductTemplate> products = new List<GoogleProductTemplate>();
    internal readonly HashSet<string> owned = new HashSet<string>();
    public bool IsProductPurchased(string SKU) { return owned.Contains(SKU); }
}

public class AndroidInAppPurchaseManager : SA_Singleton<AndroidInAppPurchaseManager>
{
    public static event Action<BillingResult> ActionProductPurchased, ActionProductConsumed, ActionBillingSetupFinished, ActionRetrieveProducsFinished;
    /// <summary>The store answers unpaid; only a test's own call sets it to pay.</summary>
    public static bool paying;
    readonly List<string> skus = new List<string>();
    public AndroidInventory inventory = new AndroidInventory();

    internal static void Reset()
    {
        paying = false;
        ActionProductPurchased = ActionProductConsumed = ActionBillingSetupFinished = ActionRetrieveProducsFinished = null;
    }

    public void addProduct(string SKU) { skus.Add(SKU); }
    public void loadStore() { ActionBillingSetupFinished?.Invoke(new BillingResult()); }

    public void retrieveProducDetails()
    {
        inventory.products = skus.Select(s => new GoogleProductTemplate { SKU = s }).ToList();
        ActionRetrieveProducsFinished?.Invoke(new BillingResult());
    }

    public void purchase(string SKU)
    {
        var result = new BillingResult { response = 1, purchase = new GooglePurchaseTemplate { SKU = SKU } };
        if (paying) result.response = inventory.owned.Add(SKU) ? 0 : 7;
        ActionProductPurchased?.Invoke(result);
    }

    public void consume(string SKU)
    {
        var result = new BillingResult { response = inventory.owned.Remove(SKU) ? 0 : 8, purchase = new GooglePurchaseTemplate { SKU = SKU } };
        ActionProductConsumed?.Invoke(result);
    }
}

public enum AndroidDialogResult { YES, NO, RATED, REMIND, DECLINED, CLOSED }

public class AndroidDialog
{
    /// <summary>The dialog on screen, until the host answers it.</summary>
    public static AndroidDialog open;
    public event Action<AndroidDialogResult> ActionComplete;

    public static AndroidDialog Create(string title, string message, string yes, string no)
    {
        Console.WriteLine("[dialog] " + title + " " + message + " [" + yes + " | " + no + "]");
        return open = new AndroidDialog();
    }

    /// <summary>The player's answer to the open dialog; false when none is open.</summary>
    public static bool Answer(AndroidDialogResult result)
    {
        var d = open;
        if (d == null) return false;
        open = null;
        d.Answered(result);
        d.ActionComplete?.Invoke(result);
        return true;
    }

    protected virtual void Answered(AndroidDialogResult result) { }
}

public class AndroidRateUsPopUp : AndroidDialog
{
    string url;

    public static AndroidRateUsPopUp Create(string title, string message, string url)
    {
        Console.WriteLine("[rate us] " + title + " " + message + " [Rate | Remind | Decline]");
        var d = new AndroidRateUsPopUp { url = url };
        open = d;
        return d;
    }

    protected override void Answered(AndroidDialogResult result)
    {
        if (result == AndroidDialogResult.RATED) AndroidNativeUtility.OpenAppRatingPage(url);
    }
}

public class AndroidMessage
{
    public static AndroidMessage Create(string title, string message)
    {
        Console.WriteLine("[message] " + title + ": " + message);
        return new AndroidMessage();
    }
}

public static class AN_PoupsProxy
{
    public static void showMessage(string title, string message) { AndroidMessage.Create(title, message); }
}

public static class SA_StatusBar
{
    static string shown;
    public static string text { get { return shown; } set { shown = value; Console.WriteLine("[status] " + value); } }
}

public enum AN_PlusBtnSize { SIZE_SMALL, SIZE_MEDIUM, SIZE_TALL, SIZE_STANDARD }
public enum AN_PlusBtnAnnotation { ANNOTATION_NONE, ANNOTATION_BUBBLE, ANNOTATION_INLINE }

public class AN_PlusButton
{
    public event Action ButtonClicked;
    int x, y;

    /// <summary>
    /// The url, size and annotation are dropped, whereas the real plugin builds the native button
    /// from them.
    /// </summary>
    public AN_PlusButton(string url, AN_PlusBtnSize size, AN_PlusBtnAnnotation annotation) { }
    public void SetPosition(int x, int y) { this.x = x; this.y = y; }
    public void Show() { Console.WriteLine("[plus button] shown at " + x + ", " + y); }
    public void Hide() { Console.WriteLine("[plus button] hidden"); }
}

public static class AndroidNativeUtility
{
    public static void OpenAppRatingPage(string url) { Console.WriteLine("[store] opens " + url); }
}
