/*
 * Puts ads behind static calls that all go through one persistent instance, so Awake must run
 * before any of them. Banners are built directly with the Google Mobile Ads banner view, while
 * interstitials and videos go through a separate ad layer. Each show call does nothing once a
 * RemoveAd preference key exists. A video call pauses all audio and stores a callback, and the
 * video-closed event subscribed in Start resumes audio and invokes that callback.
 */
using Boo.Lang;
using UnityEngine;

[System.Serializable]
public class AdManager : MonoBehaviour{
	
	[System.NonSerialized]
	static AdManager instance;
	ICallable videoFinishCallback;
	GoogleMobileAds.Api.BannerView banner;
	
	/// <summary>
	/// The first instance becomes the shared one and survives scene loads. Any later copy only
	/// disables itself and is not destroyed.
	/// </summary>
	void Awake(){
		if (instance != null)
			enabled = false;
		else{
			DontDestroyOnLoad(gameObject);
			
			instance = this;
		}
	}

	void Start() {
		NorriLix.Ad.OnVideoClosed += OnVideoFinished;
	}

	void Update() {
	}

	public static void ShowBannerAd() {
		if (PlayerPrefs.HasKey("RemoveAd"))
			return;
		
		NorriLix.AdConfig config = NorriLix.Local.GetConfig(typeof(NorriLix.AdConfig)) as NorriLix.AdConfig;
		string AdUnitID = string.Empty;
		AdUnitID = config.Android.AdMob.AdUnit;
		if (instance.banner != null)
			instance.banner.Destroy();
		// The old banner is destroyed first, so repeated calls keep one live banner. The new one
		// stays hidden until HandleAdLoaded shows it.
		instance.banner = new GoogleMobileAds.Api.BannerView(AdUnitID, GoogleMobileAds.Api.AdSize.SmartBanner, GoogleMobileAds.Api.AdPosition.Bottom);
		instance.banner.AdLoaded += HandleAdLoaded;
		GoogleMobileAds.Api.AdRequest request = new GoogleMobileAds.Api.AdRequest.Builder().Build();
		instance.banner.LoadAd(request);
	}

	public static void HideBannerAd() {
		if (instance.banner != null)
			instance.banner.Hide();
	}

	public static void ShowInterstitial() {
		if (PlayerPrefs.HasKey("RemoveAd"))
			return;
		
		NorriLix.Ad.Show(NorriLix.Ad.Format.Interstitial);
	}

	public static void ShowVideo(ICallable callback) {
		if (PlayerPrefs.HasKey("RemoveAd"))
			return;

		if (!NorriLix.Ad.Ready(NorriLix.Ad.Format.Video))
			return;
		
		AudioListener.pause = true;
		instance.videoFinishCallback = callback;
		NorriLix.Ad.Show(NorriLix.Ad.Format.Video);
	}
	
	public static void HandleAdLoaded(object sender, System.EventArgs args) {
		instance.banner.Show();
	}
	
	static void OnVideoFinished(){
		Debug.Log("OnVideoFinished");
		AudioListener.pause = false;
		instance.videoFinishCallback.Call(new object[0]);
	}
}
