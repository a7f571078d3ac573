/// <summary>
/// Wraps the PlayBento store calls for purchase and restore and routes each result to callbacks the
/// caller supplied. The callbacks are held on the single instance kept across scene loads, so only
/// one purchase and one restore can be pending at a time. A new call replaces the stored callbacks
/// of the previous one. Awake must have run before any static call.
/// </summary>
[System.Serializable]
public class IAPManager : UnityEngine.MonoBehaviour {
    private Boo.Lang.ICallable callbackGetPoint;
    private Boo.Lang.ICallable callbackPurchaseSucceeded;
    private Boo.Lang.ICallable callbackPurchaseFailed;
    private Boo.Lang.ICallable callbackRestoreSucceeded;
    private Boo.Lang.ICallable callbackRestoreFailed;
    private string purchasingItem;
    [System.NonSerialized]
    private static IAPManager instance;
    public IAPManager() {
    }
    private void Awake() {
        if ((UnityEngine.Object)IAPManager.instance != (UnityEngine.Object)null) {
            this.enabled = false;
        } else {
            UnityEngine.Object.DontDestroyOnLoad((UnityEngine.Object)this.gameObject);
            IAPManager.instance = this;
        }
    }
    /// <summary>
    /// The success or failure callback receives the product id as its only argument.
    /// </summary>
    public static void Purchase(string id, Boo.Lang.ICallable success, Boo.Lang.ICallable fail) {
        IAPManager.instance.callbackPurchaseSucceeded = success;
        IAPManager.instance.callbackPurchaseFailed = fail;
        PlayBento.IAP.Purchase(id, IAPManager.HandlePurchase);
    }
    private static void HandlePurchase(bool succeeded, string id) {
        if (succeeded) {
            IAPManager.instance.callbackPurchaseSucceeded.Call(new object[] { id });
        } else {
            IAPManager.instance.callbackPurchaseFailed.Call(new object[] { id });
        }
    }
    /// <summary>
    /// Only the two restore callbacks are stored, and each is called with no arguments.
    /// </summary>
    public static void Restore(Boo.Lang.ICallable restoreSuccess, Boo.Lang.ICallable restoreFail, Boo.Lang.ICallable purchaseSuccess, Boo.Lang.ICallable purchaseFail) {
        IAPManager.instance.callbackRestoreSucceeded = restoreSuccess;
        IAPManager.instance.callbackRestoreFailed = restoreFail;
        PlayBento.IAP.Restore(IAPManager.HandleRestore);
    }
    private static void HandleRestore(bool succeeded) {
        if (succeeded) {
            IAPManager.instance.callbackRestoreSucceeded.Call(new object[0]);
        } else {
            IAPManager.instance.callbackRestoreFailed.Call(new object[0]);
        }
    }
}
