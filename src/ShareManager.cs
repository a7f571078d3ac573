/// <summary>
/// Posts share entries to the Facebook feed, builds a Twitter share link and opens social pages.
/// Share texts come from DataManager.share by id, and any empty field is filled from the entry with
/// id "default". Placeholders in the description are replaced with values passed in. A single
/// static callback receives the outcome of the latest post through PostHandler, so overlapping
/// posts report only to the last caller. The static methods need the instance set by Awake.
/// </summary>
[System.Serializable]
public class ShareManager : UnityEngine.MonoBehaviour {
    [System.NonSerialized]
    private static Boo.Lang.ICallable postCallback;
    [System.NonSerialized]
    private static ShareManager instance;
    public ShareManager() {
    }
    private void Awake() {
        if ((UnityEngine.Object)ShareManager.instance != (UnityEngine.Object)null) {
            this.enabled = false;
        } else {
            UnityEngine.Object.DontDestroyOnLoad((UnityEngine.Object)this.gameObject);
            ShareManager.instance = this;
        }
    }
    private void Start() {
    }
    public static void PostRecommend() {
        ShareManager.Post("recommend", null, null);
    }
    public static void TwitRecommend() {
        // Uses the recommend entry's own Description without the default fallback, escaped for a
        // URL query.
        string url = UnityEngine.WWW.EscapeURL(ShareManager.instance.GetShareObject("recommend").Description);
        UnityEngine.Application.OpenURL(Boo.Lang.Runtime.RuntimeServices.op_Addition("https://twitter.com/share?text=", url));
    }
    public static void PostScore(int score, Boo.Lang.ICallable callback) {
        System.Collections.Hashtable data = new System.Collections.Hashtable();
        // The key is replaced literally, so a description containing [score] with a score of 1200
        // shows 1200 in its place.
        data["[score]"] = score;
        ShareManager.Post("score", data, callback);
    }
    public static void ReportScore(int score) {
    }
    /// <summary>
    /// The share id is the achievement id itself, so a share entry must exist under that id, or
    /// Post returns without posting.
    /// </summary>
    public static void PostAchievement(string id, Boo.Lang.ICallable callback) {
        ShareManager.instance.UnlockAchievement(id);
        ShareManager.Post(id, null, callback);
    }
    /// <summary>
    /// True whenever the player's achievement list holds an entry with this id, whatever its
    /// amount; ProgressManager's lookups add zero entries for unknown ids.
    /// </summary>
    public static bool isAchievementUnlocked(string id) {
        bool result;
        System.Collections.IEnumerator enumerator = UnityScript.Lang.UnityRuntimeServices.GetEnumerator(DataManager.player.achievements);
        while (enumerator.MoveNext()) {
            object current = enumerator.Current;
            if (!(current is AchievementObject)) {
                current = Boo.Lang.Runtime.RuntimeServices.Coerce(current, typeof(AchievementObject));
            }
            AchievementObject achievementObject = (AchievementObject)current;
            if (achievementObject.ID == id) {
                result = true;
                return result;
            }
        }
        result = false;
        return result;
    }
    public static void Post(string id, System.Collections.Hashtable data, Boo.Lang.ICallable callback) {
        ShareObject shareObject = ShareManager.instance.GetShareObject("default");
        ShareObject shareObject2 = ShareManager.instance.GetShareObject(id);
        // An unknown id returns before the callback is stored, so the caller's callback is not
        // called.
        if (shareObject2 == null) {
            return;
        }
        ShareManager.postCallback = callback;
        string text = string.IsNullOrEmpty(shareObject2.Description) ? shareObject.Description : shareObject2.Description;
        string link = string.IsNullOrEmpty(shareObject2.Link) ? shareObject.Link : shareObject2.Link;
        string name = string.IsNullOrEmpty(shareObject2.Name) ? shareObject.Name : shareObject2.Name;
        string picture = string.IsNullOrEmpty(shareObject2.Picture) ? shareObject.Picture : shareObject2.Picture;
        string caption = string.IsNullOrEmpty(shareObject2.Caption) ? shareObject.Caption : shareObject2.Caption;
        // Each key is replaced everywhere it occurs, and values are turned into text by adding an
        // empty string.
        if (data != null) {
            System.Collections.IEnumerator enumerator = UnityScript.Lang.UnityRuntimeServices.GetEnumerator(data);
            while (enumerator.MoveNext()) {
                System.Collections.DictionaryEntry dictionaryEntry = (System.Collections.DictionaryEntry)enumerator.Current;
                string text2 = text;
                object key = dictionaryEntry.Key;
                if (!(key is string)) {
                    key = Boo.Lang.Runtime.RuntimeServices.Coerce(key, typeof(string));
                }
                text = text2.Replace((string)key, Boo.Lang.Runtime.RuntimeServices.op_Addition(dictionaryEntry.Value, string.Empty));
                UnityScript.Lang.UnityRuntimeServices.Update(enumerator, dictionaryEntry);
            }
        }
        FB.Feed(string.Empty, link, name, caption, text, picture, string.Empty, string.Empty, string.Empty, string.Empty, (System.Collections.Generic.Dictionary<string, string[]>)null, new Facebook.FacebookDelegate(ShareManager.instance.PostHandler));
    }
    public static void OpenFacebookURL() {
        UnityEngine.Application.OpenURL("http://play.studio.example/fb-redirect");
    }
    public static void OpenTwitterURL() {
        UnityEngine.Application.OpenURL("http://www.twitter.com/studioplay");
    }
    public virtual void PostHandler(FBResult result) {
        // Without a stored callback, the response is ignored.
        if (!Boo.Lang.Runtime.RuntimeServices.EqualityOperator(ShareManager.postCallback, null)) {
            // Success is judged by the response text containing "id". A reply containing "not
            // logged in" starts a login before failure is reported.
            if (result.Text.Contains("id")) {
                ShareManager.postCallback.Call(new object[] { true });
            } else {
                if (result.Text.Contains("not logged in")) {
                    PlayBento.Social.Login((PlayBento.Social.SocialSuccessCallback)null);
                }
                ShareManager.postCallback.Call(new object[] { false });
            }
        }
    }
    public virtual void UnlockAchievement(string id) {
    }
    /// <summary>
    /// Returns the first entry with a matching ID, or null.
    /// </summary>
    private ShareObject GetShareObject(string id) {
        ShareObject result;
        System.Collections.IEnumerator enumerator = UnityScript.Lang.UnityRuntimeServices.GetEnumerator(DataManager.share.objects);
        while (enumerator.MoveNext()) {
            object current = enumerator.Current;
            if (!(current is ShareObject)) {
                current = Boo.Lang.Runtime.RuntimeServices.Coerce(current, typeof(ShareObject));
            }
            ShareObject shareObject = (ShareObject)current;
            if (shareObject.ID == id) {
                result = shareObject;
                return result;
            }
        }
        result = null;
        return result;
    }
}
