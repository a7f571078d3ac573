	using UnityEngine;
	using System.Collections;

[System.Serializable]
public class LoadSceneController : MonoBehaviour{
	public UISlider slider;
	public UILabel loadingLB;
	public UILabel detailLB;
	private bool needLoad;
	private bool isLoading;

	[System.NonSerialized]
	public static int kilobyte = 1024;
	[System.NonSerialized]
	public static int megabyte = kilobyte * 1024;
	[System.NonSerialized]
	public static int gigabyte = megabyte * 1024 ;
	[System.NonSerialized]
	public static long terabyte = (long)gigabyte * 1024;
	
	public virtual void Start(){
		
		if(ScreenController.currentScene != string.Empty){

		if(DataManager.hero.PlayTimes == 1){
			if(ScreenController.currentScene == "Level 01"){
				ScreenController.currentScene = "CutScene";
			}else if(ScreenController.currentScene == "Menu Scene"){
				ScreenController.currentScene = "Level 01";
			}
			StartCoroutine("LoadScene");
		}else{
			
		if(ScreenController.currentScene.Contains("Level")){
			EventManager.OnLoadGamePlay();
		}
			
		loadingLB.text = TextManager.GetText("PleaseWait");
		
		if(Application.CanStreamedLevelBeLoaded(ScreenController.currentScene) == false){
			
			needLoad = true;
			
			if(!CheckInternetConnect()){
				return;
			}
			
			string bundleName = ScreenController.currentScene.ToLower().Replace(" ", string.Empty);
					Debug.Log(bundleName);
			StartCoroutine("LoadBundle",bundleName);
		}else{
			StartCoroutine("LoadScene");
		}
			
		}
			
		}
	}
	
	public virtual bool CheckInternetConnect(){
		if(Application.internetReachability == NetworkReachability.NotReachable){
			loadingLB.text = TextManager.GetText("UpdateRequire");
			return false;
		}
		return true;
	}
	
	public virtual IEnumerator LoadBundle(string bundleName){
		isLoading = true;
		WWW download = null;
		string url =  null;
		#if UNITY_IPHONE
		url = "https://bundles.example/strikeback/bundle/ios/"+bundleName;
		#elif UNITY_ANDROID
		url = "https://bundles.example/strikeback/bundle/android/"+bundleName;
		#endif
		
		WWWForm form = new WWWForm();
		form.AddField("url",url);
		WWW w = new WWW(DataManager.app.serverURL+"/utility/getmd5.php",form);
		yield return w;
		IDictionary result = MiniJSONDecode.Json.Deserialize(w.text) as IDictionary;
		if(result != null && result["status"].Equals("succeeded")){
			if(PlayerPrefs.HasKey("BundleHash"+"-"+bundleName)){
				string hash = PlayerPrefs.GetString("BundleHash"+"-"+bundleName);
				if(!result["data"].Equals(hash)){
					Caching.CleanCache();
					PlayerPrefs.SetString("BundleHash"+"-"+bundleName,(string)result["data"]);
				}
			}else{
				PlayerPrefs.SetString("BundleHash"+"-"+bundleName,(string)result["data"]);
			}
			download = WWW.LoadFromCacheOrDownload(url, 0);
		}
		
		if(download == null){
			loadingLB.text = TextManager.GetText("UpdateError");
			isLoading = false;
			yield break;
		}
		
		while(!download.isDone){
			slider.sliderValue = download.progress;
			loadingLB.text = TextManager.GetText("Updating");
			yield return null;
		}
		
		if(download.error != null){
			loadingLB.text = TextManager.GetText("UpdateError");
			isLoading = false;
			yield break;
		}
		
		AssetBundle bundle = download.assetBundle;
				
		StartCoroutine("LoadScene");	
	}
	
	public virtual IEnumerator LoadScene(){
		loadingLB.text = TextManager.GetText("Loading");
		AsyncOperation async = Application.LoadLevelAsync(ScreenController.currentScene);
		async.allowSceneActivation = false;
		while(async.progress < 0.9f){
			slider.sliderValue = async.progress;
			yield return null;
		}
		slider.sliderValue = 1.0f;
		yield return null;
		async.allowSceneActivation = true;
	}
	
	public virtual void Update(){
		
	}
	
	public virtual void OnApplicationPause(bool ispaused){
		if(ispaused == false && needLoad == true && isLoading == false){
			if(!CheckInternetConnect()){
				return;
			}
			
			StartCoroutine("LoadBundle",ScreenController.currentScene.ToLower().Replace(" ", string.Empty));
		}
	}
	
	public virtual string bytesToSize(float bytes){
		if(bytes >= 0 && bytes < kilobyte){
			return bytes+" B";
		}else if(bytes >= kilobyte && bytes < megabyte){
			return System.Math.Round(bytes/kilobyte,2)+" KB";
		}else if(bytes >= megabyte && bytes < gigabyte){
			return System.Math.Round(bytes/megabyte,2)+" MB";
		}else if(bytes >= gigabyte && bytes < terabyte){
			return System.Math.Round(bytes/gigabyte,2)+" GB";
		}else if(bytes < terabyte){
			return bytes+" B";
		}else {
			return System.Math.Round(bytes/terabyte,2)+" TB";
		}
	}
}
