/// <summary>
/// Signs in through the PlayBento social layer and caches the user's id and name, plus friend ids
/// and names, in static fields for other code to read. Connect stores the caller's success and
/// failure callbacks on the single instance kept across scene loads. On success, the user and
/// friend data are fetched, the FacebookConnected preference that EventManager checks is set, and
/// the success callback runs. meAndFriendReady turns true once the friend lists are filled.
/// </summary>
[System.Serializable]
public class SocialManager : UnityEngine.MonoBehaviour {
    [System.NonSerialized]
    [UnityEngine.HideInInspector]
    public static string meId = string.Empty;
    [System.NonSerialized]
    [UnityEngine.HideInInspector]
    public static string meName;
    [System.NonSerialized]
    [UnityEngine.HideInInspector]
    public static System.Collections.ArrayList friendIds;
    [System.NonSerialized]
    [UnityEngine.HideInInspector]
    public static System.Collections.ArrayList friendNames;
    /// <summary>
    /// Set by GetMeAndFriends, and nothing in this class clears it, so it stays true after the
    /// first fetch.
    /// </summary>
    [System.NonSerialized]
    [UnityEngine.HideInInspector]
    public static bool meAndFriendReady;
    private string[] READ_PERMISSION = new string[] { "email" };
    private string[] WRITE_PERMISSION = new string[0];
    private string LINK = "https://www.facebook.com/ExampleFarmGamePage";
    private string LINKNAME = "Country Life | Game on iOS/Android";
    private string CAPTION = Boo.Lang.Runtime.RuntimeServices.op_Addition("Get into Thai-style country love story! If you are impressed with the way ", "Thai people live in countryside, this is the first time you will really get involved.");
    private string message;
    private string iconURL;
    private Boo.Lang.ICallable callBackSucceeded;
    private Boo.Lang.ICallable callBackFailed;
    private Boo.Lang.ICallable purchaseSucceeded;
    private Boo.Lang.ICallable purchaseFailed;
    private Boo.Lang.ICallable meAndFriendCallback;
    private Boo.Lang.ICallable requestCallback;
    private string screenshotFilename = "capture.png";
    [System.NonSerialized]
    private static SocialManager instance;
    public SocialManager() {
    }
    private void Awake() {
        if ((UnityEngine.Object)SocialManager.instance != (UnityEngine.Object)null) {
            this.enabled = false;
        } else {
            UnityEngine.Object.DontDestroyOnLoad((UnityEngine.Object)this.gameObject);
            SocialManager.instance = this;
            // The friend lists exist only after Awake, so GetMeAndFriends must not run before it.
            SocialManager.friendIds = new System.Collections.ArrayList();
            SocialManager.friendNames = new System.Collections.ArrayList();
        }
    }
    /// <summary>
    /// A second Connect before the first login returns replaces the stored callbacks.
    /// </summary>
    public static void Connect(Boo.Lang.ICallable succeeded, Boo.Lang.ICallable failed) {
        SocialManager.instance.callBackSucceeded = succeeded;
        SocialManager.instance.callBackFailed = failed;
        PlayBento.Social.Login(SocialManager.HandleLogin);
    }
    public static bool IsLoggedIn() {
        return PlayBento.Social.IsLoggedIn;
    }
    private static void HandleLogin(bool succeeded) {
        if (succeeded) {
            SocialManager.GetMeAndFriends();
            UnityEngine.PlayerPrefs.SetInt("FacebookConnected", 1);
            SocialManager.instance.callBackSucceeded.Call(new object[0]);
        } else {
            SocialManager.instance.callBackFailed.Call(new object[0]);
        }
    }
    /// <summary>
    /// Both lists are cleared and refilled in friend order, so the id and the name at the same
    /// index belong to the same friend. Names are the first and last name joined by one space. The
    /// user id is also copied to DataManager.fbId.
    /// </summary>
    public static void GetMeAndFriends() {
        SocialManager.meId = PlayBento.Social.UserID;
        SocialManager.meName = Boo.Lang.Runtime.RuntimeServices.op_Addition(Boo.Lang.Runtime.RuntimeServices.op_Addition(PlayBento.Social.FirstName, " "), PlayBento.Social.LastName);
        DataManager.fbId = SocialManager.meId;
        SocialManager.friendIds.Clear();
        SocialManager.friendNames.Clear();
        System.Collections.IEnumerator enumerator = UnityScript.Lang.UnityRuntimeServices.GetEnumerator(PlayBento.Social.FriendList);
        while (enumerator.MoveNext()) {
            object current = enumerator.Current;
            if (!(current is PlayBento.UserInfo)) {
                current = Boo.Lang.Runtime.RuntimeServices.Coerce(current, typeof(PlayBento.UserInfo));
            }
            PlayBento.UserInfo userInfo = (PlayBento.UserInfo)current;
            SocialManager.friendIds.Add(userInfo.id);
            UnityScript.Lang.UnityRuntimeServices.Update(enumerator, userInfo);
            SocialManager.friendNames.Add(Boo.Lang.Runtime.RuntimeServices.op_Addition(Boo.Lang.Runtime.RuntimeServices.op_Addition(userInfo.firstName, " "), userInfo.lastName));
            UnityScript.Lang.UnityRuntimeServices.Update(enumerator, userInfo);
        }
        SocialManager.meAndFriendReady = true;
    }
    public static void Invite(PlayBento.Social.SocialSuccessCallback callback) {
        PlayBento.Social.Invite(callback);
    }
}
