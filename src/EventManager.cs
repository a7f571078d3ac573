/// <summary>
/// Handles the app's reactions to menu, gameplay, pause, result and death-popup events through
/// static methods, using a single instance that is kept alive across scene loads. Entering the menu
/// raises a persisted counter. On every third entry past the third, when the network is reachable,
/// it then picks one popup in priority order: daily reward, review request, social request, then a
/// fetched news item. Gameplay, pause and result events show or hide the banner ad unless the
/// RemoveAd preference key exists, and most events are logged through StatManager. The static
/// methods that reach the instance need Awake to have run first.
/// </summary>
[System.Serializable]
public class EventManager : UnityEngine.MonoBehaviour {
    /// <summary>
    /// Set by OnLoadGamePlay and read only in OnEnterMenu; nothing in this class clears it, so once
    /// set it stays true for the session.
    /// </summary>
    [System.NonSerialized]
    private static bool toShowVideo;
    [System.NonSerialized]
    private static EventManager instance;
    public EventManager() {
    }
    private void Awake() {
        // A later copy only disables itself; the first instance remains the one the static methods
        // use.
        if ((UnityEngine.Object)EventManager.instance != (UnityEngine.Object)null) {
            this.enabled = false;
        } else {
            UnityEngine.Object.DontDestroyOnLoad((UnityEngine.Object)this.gameObject);
            EventManager.instance = this;
        }
    }
    public static void OnEnterMenu() {
        // The counter grows on every menu entry, not only on app start; a missing key reads as 0,
        // so the first call stores 1.
        UnityEngine.PlayerPrefs.SetInt("LaunchCount", UnityEngine.PlayerPrefs.GetInt("LaunchCount") + 1);
        if (UnityEngine.PlayerPrefs.GetInt("LaunchCount") == 1) {
            ShareManager.ReportScore(1);
        }
        // Popups appear only on entries 6, 9, 12 and so on: the count must exceed 3, it must be a
        // multiple of 3, and some network must be available.
        if (UnityEngine.Application.internetReachability != UnityEngine.NetworkReachability.NotReachable && UnityEngine.PlayerPrefs.GetInt("LaunchCount") > 3 && UnityEngine.PlayerPrefs.GetInt("LaunchCount") % 3 == 0) {
            // This call claims the reward when one is due, so a positive result means the streak
            // has already advanced and the next claim time has moved forward.
            int dailyReward = RewardManager.GetDailyReward();
            if (dailyReward > 0) {
                // The streak is capped at 5 for display, so a 7-day streak shows as 5.
                if (dailyReward > 5) {
                    dailyReward = 5;
                }
                DailyRewardController.Show(dailyReward);
            } else {
                if (!UnityEngine.PlayerPrefs.HasKey("GameReviewed")) {
                    // Accepting sets GameReviewed through OpenReviewHandler, which stops this
                    // request from being shown again; declining leaves the key unset.
                    CheerController.Cheer(0, "http://url.studio.example/untold-legend-3", TextManager.GetText("AskForReview"), null, new ActionCallable<bool>(EventManager.OpenReviewHandler));
                } else if (!UnityEngine.PlayerPrefs.HasKey("FacebookConnected")) {
                    CheerController.Cheer(0, "social", TextManager.GetText("AskForSocial"), null, null);
                } else {
                    // Runs on the kept instance because static methods cannot start coroutines
                    // themselves.
                    EventManager.instance.StartCoroutine(EventManager.instance.GetNews());
                }
            }
        }
        // Needs both more than three menu entries and a prior OnLoadGamePlay call, so no video
        // plays before gameplay has been loaded once.
        if (!UnityEngine.PlayerPrefs.HasKey("RemoveAd") && UnityEngine.PlayerPrefs.GetInt("LaunchCount") > 3 && EventManager.toShowVideo) {
            AdManager.ShowVideo(new ActionCallable(EventManager.instance.VideoCallback));
        }
        StatManager.StartSession();
        StatManager.LogEvent("OnEnterMenu");
    }
    public static void OnExitMenu() {
    }
    public static void OnEnterGameplay() {
    }
    public static void OnLoadGamePlay() {
        EventManager.toShowVideo = true;
    }
    public static void OnExitGameplay() {
        if (!UnityEngine.PlayerPrefs.HasKey("RemoveAd")) {
            AdManager.HideBannerAd();
        }
        StatManager.LogEvent("OnExitGameplay");
    }
    public static void OnShowResult() {
        if (!UnityEngine.PlayerPrefs.HasKey("RemoveAd")) {
            AdManager.ShowBannerAd();
        }
        StatManager.LogEvent("OnShowResult");
    }
    public static void OnPause() {
        if (!UnityEngine.PlayerPrefs.HasKey("RemoveAd")) {
            AdManager.ShowBannerAd();
        }
        StatManager.LogEvent("OnPause");
    }
    public static void OnUnpause() {
        if (!UnityEngine.PlayerPrefs.HasKey("RemoveAd")) {
            AdManager.HideBannerAd();
        }
        StatManager.LogEvent("OnUnpause");
    }
    public static void OnEnterPopupDead() {
        StatManager.LogEvent("OnEnterPopupDead");
    }
    public static void OnExitPopupDead() {
        StatManager.LogEvent("OnExitPopupDead");
    }
    private static void DoNothingForCheer(bool val) {
    }
    private static void OpenReviewHandler(bool ok) {
        if (ok) {
            UnityEngine.PlayerPrefs.SetInt("GameReviewed", 1);
        }
    }
    public virtual void VideoCallback() {
        UnityEngine.Debug.Log("VideoCallback");
    }
    private System.Collections.IEnumerator GetNews() {
        string url = "http://news.studio.example/appnews/?app_id=YOUR_APP_ID";
        UnityEngine.WWW www = new UnityEngine.WWW(url);
        yield return www;
        // A network error ends the coroutine without showing anything.
        if (string.IsNullOrEmpty(www.error)) 
        {
            System.Collections.IDictionary response = MiniJSONDecode.Json.Deserialize(www.text) as System.Collections.IDictionary;
            // A falsy code field counts as success; any truthy code skips the news.
            if (!Boo.Lang.Runtime.RuntimeServices.ToBool(response["code"])) 
            {
                if (Boo.Lang.Runtime.RuntimeServices.ToBool(response["image"])) 
                {
                    UnityEngine.WWW request = new UnityEngine.WWW((string)response["image"]);
                    yield return request;
                    // If the image download fails, no popup is shown at all; there is no fallback
                    // to the text-only version.
                    if (string.IsNullOrEmpty(request.error)) 
                    {
                        CheerController.Cheer(1, (string)response["url"], (string)response["message"], request.texture, new ActionCallable<bool>(EventManager.DoNothingForCheer));
                    }
                }
                else 
                {
                    CheerController.Cheer(0, (string)response["url"], (string)response["message"], null, new ActionCallable<bool>(EventManager.DoNothingForCheer));
                }
            }
        }
    }
}
