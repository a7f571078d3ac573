/*
 * Runs the game menu's social screen, which has three tabs: a friend list for sending gifts, a
 * world leaderboard and an inbox of received gifts. Each tab is built from prefab rows in an NGUI
 * grid. Update watches the menu state and the camera's transition clips; when a clip into the
 * SOCIAL state stops, OpenSocialTab shows the panels and starts a Facebook login through
 * SocialHelper if none has happened. After a successful login, the cloud profile is checked and
 * the three lists are requested; their callbacks rebuild the rows. Profile pictures are cached in
 * memory and on disk by coroutines that update every row sharing a user id. Panels are hidden by
 * moving them to y = 10000 instead of deactivating them.
 */
using UnityEngine;

using System;
using System.IO;
using System.Collections;
using System.Collections.Generic;

using UnityScript.Lang;

using NorriLix;

/// <summary>
/// Public methods taking a GameObject receive the clicked button object. Other public methods are
/// passed as callbacks to SocialHelper, CustomManager and SocialManager.
/// </summary>
[Serializable]
public class SocialController : MonoBehaviour
{
	/// <summary>
	/// Prefab for each friend-list and world-list row; its FriendInfo component exposes the
	/// sendGiftButton registered in btImageInSocialList.
	/// </summary>
	public GameObject sendGiftPF;
	
	/// <summary>
	/// Prefab for each inbox row; its FriendInfo carries the reqId that AcceptGift sends back.
	/// </summary>
	public GameObject acceptGiftPF;
	
	public GameObject leftSocialPanel;
	public GameObject rightSocialPanel;
	/// <summary>
	/// Shown by moving it to the origin and hidden by moving it to y = 10000, like the tab panels.
	/// </summary>
	public GameObject panelLoading;
	
	/// <summary>
	/// A tab is shown or hidden by moving friendPanel's parent; rows are added under friendGrid,
	/// whose parent holds the UIScrollView the rows drag.
	/// </summary>
	public GameObject friendPanel;
	public GameObject friendGrid;
	
	public GameObject worldPanel;
	public GameObject worldGrid;
	
	public GameObject inboxPanel;
	public GameObject inboxGrid;
	
	/// <summary>
	/// Awake runs before Start, so this y is sampled before any other method here has run.
	/// </summary>
	public void  Awake (){
		startSendGiftScrollViewPanelY = friendGrid.transform.parent.localPosition.y;
	}
	
	/// <summary>
	/// The selected tab's button is disabled and held in currentBTTab; every other tab button stays
	/// enabled.
	/// </summary>
	public UIImageButton friendBT;
	public UIImageButton worldBT;
	public UIImageButton inboxBT;
	
	/// <summary>
	/// Both panels stay hidden until Update sees the camera finish its move into the SOCIAL state.
	/// </summary>
	public void  Start (){
		leftSocialPanel.SetActive (false);
		rightSocialPanel.SetActive (false);
		
		CheckInternetConnect ();
	}
	
	/// <summary>
	/// Takes a snapshot of reachability. It is refreshed only here, from Start and on resume, and
	/// LoginFacebook reads it.
	/// </summary>
	public void  CheckInternetConnect (){
        if (Application.internetReachability != NetworkReachability.NotReachable) {
			isConnectedInternet = true;
		} else {
			isConnectedInternet = false;
		}
	}
		
	/// <summary>
	/// Resuming arrives with pause == false, so connectivity is sampled again after the app returns
	/// from the background.
	/// </summary>
	public void  OnApplicationPause ( bool pause  ){
		if (!pause) {
			CheckInternetConnect ();
		}
	}
	
	/// <summary>
	/// Buttons switched off together while a send or accept request is pending. The Setup methods
	/// add each row's sendGiftButton, and the Clear methods remove it before destroying the row.
	/// </summary>
	public List<UIImageButton> btImageInSocialList = new List<UIImageButton>();
	public List<UIButton> btInSocialList = new List<UIButton>();
	
	public void  DisabledAllSocialBT (){
		Debug.Log (btImageInSocialList.Count);
		foreach(UIImageButton bt in btImageInSocialList){
			// Unity's overloaded == makes a destroyed button compare equal to null, so such
			// entries are skipped instead of throwing.
			if (bt != null) {
				bt.isEnabled = false;
			}
		}
		
		foreach(UIButton bt in btInSocialList){
			if (bt != null) {
				bt.isEnabled = false;
			}
		}
	}
	
	/// <summary>
	/// Reverses DisabledAllSocialBT once FinishedSendGift or FinishedAcceptGift has run.
	/// </summary>
	public void  EnabledAllSocialBT (){
		foreach(UIImageButton bt in btImageInSocialList){
			if (bt != null) {
				bt.isEnabled = true;
			}
		}
		
		foreach(UIButton bt in btInSocialList){
			if (bt != null) {
				bt.isEnabled = true;
			}
		}
	}
	
	/// <summary>
	/// True from OpenSocialTab until Update sees the menu leave SOCIAL, so opening and closing each
	/// run once per visit.
	/// </summary>
	private bool inSocialTab = false;
	
	/// <summary>
	/// Always resets to the friend tab: the previous tab button is re-enabled first, then friendBT
	/// is disabled and held as current.
	/// </summary>
	public void  OpenSocialTab (){
		leftSocialPanel.SetActive (true);
		rightSocialPanel.SetActive (true);
		
		worldPanel.transform.parent.localPosition = new Vector3 (0, 10000, 0);
		inboxPanel.transform.parent.localPosition = new Vector3 (0, 10000, 0);
		
		// isLogIn is set only by SetUpWhenLoginFinished. isLogingin blocks a second login while
		// one is pending; success, failure or the 30-second timer clears it.
		if (!isLogIn) {
			if (!isLogingin) {
				LoginFacebook ();
			} else {
				Debug.Log ("isLogingin");
				panelLoading.transform.localPosition = new Vector3 (0, 0, 0);
			}
		}
		
		// Unity object truthiness is false for null or destroyed objects, so this skips the very
		// first open.
		if(currentBTTab){
			currentBTTab.isEnabled = true;
		}
		
		currentBTTab = friendBT;
		friendBT.isEnabled = false;
		
		showTabLB.text = TextManager.GetText ("FriendMode");
		
		friendPanel.transform.parent.localPosition = new Vector3 (0, 0, 0);
	}
	
	/// <summary>
	/// Requests up to 10 top friends, the pending gifts and up to 10 world entries; each callback
	/// rebuilds only its own tab. The friend-list callback, SetUpSendGiftTab, is the one that hides
	/// the loading panel and cancels the login timer.
	/// </summary>
	public void  SetUpWhenLoginFinished (){
		isLogIn = true;
		SocialHelper.GetTopFriend (new ActionCallable(SetUpSendGiftTab), 10);
		SocialHelper.GetGift (new ActionCallable(SetUpInboxTab));
		SocialHelper.GetTopWorld (new ActionCallable(SetUpWorldTab), 10);
	}
	
	/// <summary>
	/// Remembers which transition clip was last seen playing, so a later frame can tell that it has
	/// stopped.
	/// </summary>
	private string  clipStr = string.Empty;
	public UILabel showTabLB;
	
	public void  Update (){
		if(!inSocialTab && MenuController.GetState () == "SOCIAL") {
			// On each frame in SOCIAL before opening, the first of the four clips found playing is
			// recorded.
			if (Camera.main.GetComponent<Animation> ().IsPlaying ("basttosocial_n")) {
				clipStr = "basttosocial_n";
			} else if(Camera.main.GetComponent<Animation> ().IsPlaying ("maptosocial_n")) {
				clipStr = "maptosocial_n"; 
			} else if(Camera.main.GetComponent<Animation> ().IsPlaying ("citytococial_n")) {
				clipStr = "citytococial_n"; 
			} else if(Camera.main.GetComponent<Animation> ().IsPlaying ("herotosocial_n")) {
				clipStr = "herotosocial_n"; 
			}
			
			// Until a transition clip has been seen, the tab does not open.
			if(clipStr == string.Empty) {
				return;
			}
				
			// Example: entering from the map, "maptosocial_n" plays for a few frames and clipStr
			// is set; on the first frame it has stopped, no clip matches above, clipStr keeps its
			// value and this clause is true. Because && binds tighter than ||, the unbracketed
			// first clause groups like the others.
			if(clipStr == "basttosocial_n" && !Camera.main.GetComponent<Animation> ().IsPlaying("basttosocial_n") || 
			   (clipStr == "maptosocial_n" && !Camera.main.GetComponent<Animation> ().IsPlaying("maptosocial_n")) ||
			   (clipStr == "citytococial_n" && !Camera.main.GetComponent<Animation> ().IsPlaying("citytococial_n")) ||
			   (clipStr == "herotosocial_n" && !Camera.main.GetComponent<Animation> ().IsPlaying("herotosocial_n"))) {
				
				OpenSocialTab ();
				
				MoneyAndGemScript.EnabledMoneyAndGem (true);
				
				inSocialTab = true;
			}
		} else if(inSocialTab && MenuController.GetState () != "SOCIAL") {
			leftSocialPanel.SetActive (false);
			rightSocialPanel.SetActive (false);
			
			panelLoading.transform.localPosition = new Vector3 (0, 10000, 0);
			
			inSocialTab = false;
		}
		
		// Runs on every frame in any menu state. Each empty-list label moves to y = 10000 when its
		// list has rows and back to y = 0 when empty; x and z are kept.
		if(acceptGiftBTList.Count > 0) {
			Vector3 inboxLBPos = emptyInboxLB.transform.localPosition;
			inboxLBPos.y = 10000;
			emptyInboxLB.transform.localPosition = inboxLBPos; 
		} else {
			Vector3 inboxLBPos = emptyInboxLB.transform.localPosition;
			inboxLBPos.y = 0;
			emptyInboxLB.transform.localPosition = inboxLBPos; 
		}
		
		if(sendGiftBtList.Count > 0) {
			Vector3 friendLBPos = emptyFriendLB.transform.localPosition;
			friendLBPos.y = 10000;
			emptyFriendLB.transform.localPosition = friendLBPos; 
		} else {
			Vector3 friendLBPos = emptyFriendLB.transform.localPosition;
			friendLBPos.y = 0;
			emptyFriendLB.transform.localPosition = friendLBPos; 
		}
	}
	
	public void  ChangeSocialTab ( GameObject btObj  ){
		// Drops the first "Button".Length (six) characters of the clicked object's name; a shorter
		// name makes Substring throw.
		string btObjName = btObj.name.Substring ("Button".Length);
		
		// Re-enables the previous tab's button so only the newly chosen one ends up disabled.
		if(currentBTTab) {
			currentBTTab.isEnabled = true;
		}
		
		// The tab is chosen by comparing the clicked object with the three tab buttons. The chosen
		// panel moves to the origin, the other two move to y = 10000, and its scroll view is reset
		// to the start.
		if(btObj == inboxBT.gameObject) {
			currentBTTab = inboxBT;
			inboxBT.isEnabled = false;
			
			friendPanel.transform.parent.localPosition = new Vector3 (0, 10000, 0);
			inboxPanel.transform.parent.localPosition = new Vector3 (0, 0, 0);
			worldPanel.transform.parent.localPosition = new Vector3 (0, 10000, 0);
			
			(inboxPanel.GetComponent (typeof (UIScrollView))as UIScrollView).ResetPosition ();
			
			showTabLB.text = TextManager.GetText ("InboxMode");
		} else if(btObj == friendBT.gameObject) {
			currentBTTab = friendBT;
			friendBT.isEnabled = false;
			
			friendPanel.transform.parent.localPosition = new Vector3 (0, 0, 0);
			inboxPanel.transform.parent.localPosition = new Vector3 (0, 10000, 0);
			worldPanel.transform.parent.localPosition = new Vector3 (0, 10000, 0);
			
			(friendPanel.GetComponent (typeof (UIScrollView))as UIScrollView).ResetPosition ();
			
			showTabLB.text = TextManager.GetText ("FriendMode");
		} else if(btObj == worldBT.gameObject) {
			currentBTTab = worldBT;
			worldBT.isEnabled = false;
			
			friendPanel.transform.parent.localPosition = new Vector3 (0, 10000, 0);
			inboxPanel.transform.parent.localPosition = new Vector3 (0, 10000, 0);
			worldPanel.transform.parent.localPosition = new Vector3 (0, 0, 0);
			
			(worldPanel.GetComponent (typeof (UIScrollView))as UIScrollView).ResetPosition ();
			
			showTabLB.text = TextManager.GetText ("WorldMode");
		}
    }
	
	private bool isConnectedInternet = false;
	private bool isLogingin = false;
	private bool isLogIn = false;
	
	/// <summary>
	/// Without connectivity only a popup is shown and isLogingin stays false. Otherwise the loading
	/// panel appears, AfterLogin is passed as the callback, and CountIsLogingin is scheduled 30
	/// seconds later. If no answer ever arrives, a later OpenSocialTab can then try again.
	/// </summary>
	public virtual void LoginFacebook (){
		Debug.Log ("in LoginFacebook");
		
		if(isConnectedInternet) {
			panelLoading.transform.localPosition = Vector3.zero;
			
			SocialHelper.Login (new ActionCallable<bool>(AfterLogin));
			
			isLogingin = true;
			
			Invoke ("CountIsLogingin", 30);
		} else {
			PopupSSController.ShowPopupSS ("No Internet Connect");
		}
	}
	
	/// <summary>
	/// Invoked by name through Invoke and CancelInvoke, so renaming it breaks those string
	/// references.
	/// </summary>
	public void CountIsLogingin () {
		isLogingin = false;
	}
	
	/// <summary>
	/// On success, index -1 asks LoadOtherProfileHandle to compare the cloud copy of the player's
	/// own profile with the local one. The experience score is submitted and the three lists are
	/// requested. On failure the timer is cancelled and the login state is cleared so the next
	/// opening retries.
	/// </summary>
	public void  AfterLogin ( bool succeeded  ){
		Debug.Log ("in AfterLogin [succeeded]: " + succeeded);
		
		if(succeeded) {
			Debug.Log ("[meId]: " + SocialManager.meId);
			CustomManager.LoadOtherProfile (SocialManager.meId, -1, new ActionCallable<string, int, HeroProfile, LevelProfile>(LoadOtherProfileHandle));
			
			NorriLix.Social.SubmitScore (ExpCalculator.GetExp ());
			
			SetUpWhenLoginFinished ();
		} else {
			CancelInvoke ("CountIsLogingin");
			isLogingin = false;
			panelLoading.transform.localPosition = new Vector3 (0, 10000, 0);
			PopupSSController.ShowPopupSS ("login fail");
		}
	}
	
	/// <summary>
	/// The index travels to LoadOtherProfileHandle unchanged and tells it which list the returned
	/// profile belongs to.
	/// </summary>
	public void  LoadOtherProfileData (string fbId, int index){
        CustomManager.LoadOtherProfile(fbId, index, new ActionCallable<string, int, HeroProfile, LevelProfile>(LoadOtherProfileHandle));
    }
	
	/// <summary>
	/// Dispatches on index: -1 is the post-login cloud check, -2 is the player-requested restore
	/// from LoadMyData, and friendIndex (1) or worldIndex (3) fill in a row's details.
	/// </summary>
	public void  LoadOtherProfileHandle ( string fbId, int index, HeroProfile profile, LevelProfile levelProfile  ){		
		if(index == -1) {
			// Uploads the local save when the cloud has none or lags behind. Example: local level
			// 5 with 300 exp against cloud level 5 with 200 exp uploads; a cloud level 6 does not.
			if(profile == null || profile.Level < DataManager.hero.Level || 
			   (DataManager.hero.Level == profile.Level && DataManager.hero.Exp > profile.Exp)) {			
				StartCoroutine(DataManager.SaveToCloud (null));
			}
		} else if(index == -2) {
			if(profile == null) {
				panelLoading.transform.localPosition = new Vector3 (0, 10000, 0);
				PopupSSController.ShowPopupSS ("NoDataOnProgramingCloud");
			} else {
				panelLoading.transform.localPosition = new Vector3 (0, 10000, 0);
				
				// The [lv], [money] and [gem] placeholders are filled from the cloud profile. Both
				// profiles are kept for AcceptLoadData, which the dialog calls if the player
				// confirms.
				string tempStr2 = TextManager.GetText ("HaveDataOnProgramingCloud");
				
				tempStr2 = tempStr2.Replace ("[lv]", profile.Level + String.Empty);
				tempStr2 = tempStr2.Replace ("[money]", profile.Money + String.Empty);
				tempStr2 = tempStr2.Replace ("[gem]", profile.Gem + String.Empty);
				
				currentLoadMyProfile = profile;
				currentLoadMyLevelProfile = levelProfile;
				PopupSSController.ShowDialogPopupSSDontGetText (tempStr2, new ActionCallable(AcceptLoadData));
			}
		} else if(index == friendIndex) {
			// Profiles for ids no longer in the rebuilt row dictionary are dropped.
			if(sendGiftIdToFriendInfoDic.ContainsKey (fbId)) {
				sendGiftIdToFriendInfoDic[fbId].SetupDetail (profile, levelProfile);
			}
		} else if(index == worldIndex) {
			if(worldIdToFriendInfoDic.ContainsKey (fbId)) {
				worldIdToFriendInfoDic[fbId].SetupDetail (profile, levelProfile);
			}
		}
	}
	
	/// <summary>
	/// Friend-tab rows and an id-to-row lookup used by the profile and picture callbacks; both are
	/// rebuilt by SetUpSendGiftTab.
	/// </summary>
	private List<GameObject> sendGiftBtList = new List<GameObject>();
	private Dictionary<string, FriendInfo> sendGiftIdToFriendInfoDic = new Dictionary<string, FriendInfo>();
	
	/// <summary>
	/// Each row's button is removed from the shared list before the row is destroyed. Unlike
	/// Destroy, DestroyImmediate removes the rows at once, so they are gone before new rows are
	/// added to the same grid.
	/// </summary>
	public void  ClearSendGiftBTList (){
		if(sendGiftBtList.Count == 0) {
			return;
		}

		foreach(GameObject g in sendGiftBtList) {
			btImageInSocialList.Remove ((g.GetComponent (typeof (FriendInfo))as FriendInfo).sendGiftButton);
			DestroyImmediate (g);	
		}
		
		sendGiftBtList.Clear ();
		
		sendGiftIdToFriendInfoDic.Clear ();
	}
	
	/// <summary>
	/// Callback for GetTopFriend, and the point where a login's wait ends. For each user a row is
	/// instantiated, wired to the scroll view, registered, given any cached picture, filled with
	/// SetInfo (true here, false for the world tab) and asked to load its profile.
	/// </summary>
	public void  SetUpSendGiftTab (){
		ClearSendGiftBTList ();
		
		panelLoading.transform.localPosition = new Vector3 (0, 10000, 0);
		
		if(IsInvoking ("CountIsLogingin")) {
			CancelInvoke ("CountIsLogingin");
		}
		
		isLogingin = false;
		
		Debug.Log ("in SetUpSendGiftTab [topFriend]: " + SocialHelper.topFriend.Count);
		
		if(SocialHelper.topFriend.Count > 0) {
			foreach(UserData userInfo in SocialHelper.topFriend) {
				GameObject tempGo = NGUITools.AddChild (friendGrid, sendGiftPF);
				FriendInfo tempFI = tempGo.GetComponent (typeof (FriendInfo))as FriendInfo;
				
				(tempGo.GetComponent (typeof (UIDragScrollView))as UIDragScrollView).scrollView = friendGrid.transform.parent.gameObject.GetComponent (typeof (UIScrollView))as UIScrollView;
				
				btImageInSocialList.Add (tempFI.sendGiftButton);
				
				if(friendIdToTextureDic.ContainsKey (userInfo.id)) {
					tempFI.SetTexture (friendIdToTextureDic[userInfo.id]);
				}
				
				tempFI.SetInfo (userInfo, gameObject, true);
				sendGiftBtList.Add (tempGo);
				
				// Dictionary.Add throws on a repeated key, so topFriend must list each id once.
				sendGiftIdToFriendInfoDic.Add (userInfo.id, tempFI);
				
				LoadOtherProfileData (userInfo.id, friendIndex);
				
				(friendGrid.GetComponent (typeof (UIGrid))as UIGrid).repositionNow = true;
			}
		}
		
		// Pictures load only while the cache holds fewer textures than the three lists combined.
		// Example: 10 friends, 10 world entries and 2 gifts give 22; with 22 textures cached
		// nothing starts.
		if(friendIdToTextureDic.Count < SocialHelper.topWorld.Count + SocialHelper.topFriend.Count + SocialHelper.gift.Count) {
			StartCoroutine (LoadSendGiftProfilePicture ());
		}

		// Scrolling is on only with more than three rows; with three or fewer, the scroll view is
		// disabled.
		if(sendGiftBtList.Count > 3) {
			(friendPanel.GetComponent (typeof (UIScrollView))as UIScrollView).enabled = true;
		} else {
			(friendPanel.GetComponent (typeof (UIScrollView))as UIScrollView).enabled = false;
		}
    }
	
	private List<GameObject> worldBtList = new List<GameObject>();
	private Dictionary<string, FriendInfo> worldIdToFriendInfoDic = new Dictionary<string, FriendInfo>();
	
	/// <summary>
	/// Unlike the friend clear, the lookup is emptied even when there are no rows.
	/// </summary>
	public void  ClearWorldBTList (){
		if(worldBtList.Count == 0) {
			worldIdToFriendInfoDic.Clear ();
			return;
		}

		foreach(GameObject g in worldBtList) {
			btImageInSocialList.Remove ((g.GetComponent (typeof (FriendInfo))as FriendInfo).sendGiftButton);
			DestroyImmediate (g);	
		}
		
		worldBtList.Clear ();
		
		worldIdToFriendInfoDic.Clear ();
	}
	
	/// <summary>
	/// Callback for GetTopWorld; it builds rows like SetUpSendGiftTab but keys them in
	/// worldIdToFriendInfoDic and requests profiles with worldIndex.
	/// </summary>
	public void  SetUpWorldTab (){
		ClearWorldBTList ();
		
		if(SocialHelper.topWorld.Count > 0) {
			foreach(UserData userInfo in SocialHelper.topWorld) {
				GameObject tempGo = NGUITools.AddChild (worldGrid, sendGiftPF);
				FriendInfo tempFI = tempGo.GetComponent (typeof (FriendInfo))as FriendInfo;
				
				(tempGo.GetComponent (typeof (UIDragScrollView))as UIDragScrollView).scrollView = worldGrid.transform.parent.gameObject.GetComponent (typeof (UIScrollView))as UIScrollView;
				
				btImageInSocialList.Add (tempFI.sendGiftButton);
				
				if(friendIdToTextureDic.ContainsKey (userInfo.id)) {
					tempFI.SetTexture (friendIdToTextureDic[userInfo.id]);
				}
				
				tempFI.SetInfo (userInfo, gameObject, false);
				worldBtList.Add (tempGo);
				
				worldIdToFriendInfoDic.Add (userInfo.id, tempFI);
				
				LoadOtherProfileData (userInfo.id, worldIndex);
				
				(worldGrid.GetComponent (typeof (UIGrid))as UIGrid).repositionNow = true;
			}
		}
		
		if(friendIdToTextureDic.Count < SocialHelper.topWorld.Count + SocialHelper.topFriend.Count + SocialHelper.gift.Count) {
			StartCoroutine (LoadProfilePicture ());
		}
		
		if(worldBtList.Count > 3) {
			(worldPanel.GetComponent (typeof (UIScrollView))as UIScrollView).enabled = true;
		} else {
			(worldPanel.GetComponent (typeof (UIScrollView))as UIScrollView).enabled = false;
		}
    }
	
	/// <summary>
	/// For each world user, a texture is taken from the memory cache, then from the PNG file cache,
	/// and otherwise from the Graph API. A download is both saved to disk for later runs and handed
	/// to LoadImageFormServer, which fills the memory cache and the rows.
	/// </summary>
	public virtual IEnumerator LoadProfilePicture (){
		if(!Directory.Exists (Path.Combine (Application.persistentDataPath, "img"))){
			Directory.CreateDirectory (Path.Combine (Application.persistentDataPath, "img"));
		}
			
		foreach(UserData userInfo in SocialHelper.topWorld) {
			if(friendIdToTextureDic.ContainsKey (userInfo.id)) {
				worldIdToFriendInfoDic[userInfo.id].SetTexture (friendIdToTextureDic[userInfo.id]);
			} else {
				string filePath = null;
					
				// In the editor the files go under the project's data path; on devices they go
				// under the persistent data path.
				if(Application.isEditor) {
					filePath = Path.Combine (Application.dataPath, "img/" + userInfo.id.ToString () + ".png");
				} else {
					filePath = Path.Combine (Application.persistentDataPath, "img/" + userInfo.id.ToString () + ".png");
				}
					
				if(!File.Exists (filePath) ){
					// With redirect=false the Graph picture endpoint returns JSON holding data.url
					// and data.is_silhouette instead of the image bytes.
					WWW www = new WWW (string.Concat("https://graph.facebook.com/", userInfo.id.ToString (), "/picture?redirect=false&width=120&height=120") );
					yield return www;
						
					if(www.error != null){
						Debug.Log ("error: " + www.error);
					} else {
						StartCoroutine (LoadImageFormServer (userInfo.id));
							
						IDictionary result = MiniJSONDecode.Json.Deserialize (www.text) as IDictionary;						
						IDictionary data = result["data"]as IDictionary;	
						
						// Default silhouette pictures are not written to disk.
						if(!Convert.ToBoolean (data["is_silhouette"])) {
							WWW imgUrl = new WWW (data["url"]as String);

							yield return imgUrl;
							
							File.WriteAllBytes (filePath, (imgUrl.texture as Texture2D).EncodeToPNG ());
						}
					}
				} else {
					// LoadImage resizes the texture to the decoded image, so the 50x50 size is
					// only a starting value.
					Texture2D tex = new Texture2D (50, 50);
						
					tex.LoadImage (File.ReadAllBytes (filePath));

					// Yielding an ordinary object makes the coroutine resume on the next frame.
					yield return tex;
							
					if(!friendIdToTextureDic.ContainsKey (userInfo.id)) {
						friendIdToTextureDic.Add (userInfo.id, tex);
					}
						
					worldIdToFriendInfoDic[userInfo.id].SetTexture (tex);
				}
			}
		}
	}
	
	/// <summary>
	/// The same loader for the friend tab, except that users already in the memory cache are
	/// skipped and file hits update sendGiftIdToFriendInfoDic rows.
	/// </summary>
	public virtual IEnumerator LoadSendGiftProfilePicture (){
		if(!Directory.Exists (Path.Combine (Application.persistentDataPath, "img"))){
			Directory.CreateDirectory (Path.Combine (Application.persistentDataPath, "img"));
		}
			
		foreach(UserData userInfo in SocialHelper.topFriend) {
			if(friendIdToTextureDic.ContainsKey (userInfo.id)) {

			} else {
				string filePath = null;
					
				if(Application.isEditor) {
					filePath = Path.Combine (Application.dataPath, "img/" + userInfo.id.ToString () + ".png");
				} else {
					filePath = Path.Combine (Application.persistentDataPath, "img/" + userInfo.id.ToString () + ".png");
				}
					
				if(!File.Exists (filePath) ){
					WWW www = new WWW (string.Concat("https://graph.facebook.com/", userInfo.id.ToString (), "/picture?redirect=false&width=120&height=120") );
					yield return www;
						
					if(www.error != null){
						Debug.Log ("error: " + www.error);
					} else {
						StartCoroutine (LoadImageFormServer (userInfo.id));
							
						IDictionary result = MiniJSONDecode.Json.Deserialize (www.text) as IDictionary;						
						IDictionary data = result["data"]as IDictionary;	
						
						if(!Convert.ToBoolean (data["is_silhouette"])) {
							WWW imgUrl = new WWW (data["url"]as String);

							yield return imgUrl;
							
							File.WriteAllBytes (filePath, (imgUrl.texture as Texture2D).EncodeToPNG ());
						}
					}
				} else {
					Texture2D tex = new Texture2D (50, 50);
						
					tex.LoadImage (File.ReadAllBytes (filePath));

					yield return tex;
					
					if(!friendIdToTextureDic.ContainsKey (userInfo.id)) {
						friendIdToTextureDic.Add (userInfo.id, tex);
					}
					
					sendGiftIdToFriendInfoDic[userInfo.id].SetTexture (tex);
				}
			}
		}
	}
	
	/// <summary>
	/// Fetches the sender's Graph profile for the inbox row and sets its first and last name; on a
	/// request error the row keeps its name.
	/// </summary>
	public virtual IEnumerator GetNameAcceptGift ( FriendInfo btCo  ){
		Debug.Log ("in GetNameAcceptGift");
		
		WWW www = new WWW (string.Concat("https://graph.facebook.com/", btCo.id));
		yield return www;
		
		if(www.error == null){
			IDictionary result = MiniJSONDecode.Json.Deserialize (www.text) as IDictionary;
			btCo.SetName (result["first_name"]as string, result["last_name"]as string);
		}
	}
	
	/// <summary>
	/// One sender can send several gifts, so a sender id maps to every request id from them, and
	/// each request id maps to its row. One picture per sender can then reach all of that sender's
	/// rows.
	/// </summary>
	Dictionary<string, List<string>> idToAcceptGiftInfoDic = new Dictionary<string, List<string>>();
	Dictionary<string, FriendInfo> acceptGiftInfoIdToFriendInfoDic = new Dictionary<string, FriendInfo>();
	
	/// <summary>
	/// The same loader for gift senders; a file hit is applied to every inbox row from that sender.
	/// </summary>
	public virtual IEnumerator LoadAcceptGiftProfilePicture (){
		if(!Directory.Exists (Path.Combine (Application.persistentDataPath, "img"))){
			Directory.CreateDirectory (Path.Combine (Application.persistentDataPath, "img"));
		}
			
		foreach(RequestData reqInfo in SocialHelper.gift) {
			if(friendIdToTextureDic.ContainsKey (reqInfo.sender)) {

			} else {
				string filePath = null;
					
				if(Application.isEditor) {
					filePath = Path.Combine (Application.dataPath, "img/" + reqInfo.sender.ToString () + ".png");
				} else {
					filePath = Path.Combine (Application.persistentDataPath, "img/" + reqInfo.sender.ToString () + ".png");
				}
					
				if(!File.Exists (filePath) ){
					WWW www = new WWW (string.Concat("https://graph.facebook.com/", reqInfo.sender.ToString (), "/picture?redirect=false&width=120&height=120") );
					yield return www;
						
					if(www.error != null){
						Debug.Log ("error: " + www.error);
					} else {						
						StartCoroutine (LoadImageFormServer (reqInfo.sender));
							
						IDictionary result = MiniJSONDecode.Json.Deserialize (www.text) as IDictionary;						
						IDictionary data = result["data"]as IDictionary;	
						
						if(!Convert.ToBoolean (data["is_silhouette"])) {
							WWW imgUrl = new WWW (data["url"]as String);

							yield return imgUrl;
							
							File.WriteAllBytes (filePath, (imgUrl.texture as Texture2D).EncodeToPNG ());
						}
					}
				} else {
					Texture2D tex = new Texture2D (50, 50);
							
					tex.LoadImage (File.ReadAllBytes (filePath));												
				
					yield return tex;					
					
					if(!friendIdToTextureDic.ContainsKey (reqInfo.sender)) {
						friendIdToTextureDic.Add (reqInfo.sender, tex);
					}
					
					if(idToAcceptGiftInfoDic.ContainsKey (reqInfo.sender)) {
						foreach (string reqId in idToAcceptGiftInfoDic[reqInfo.sender]) {
							acceptGiftInfoIdToFriendInfoDic[reqId].SetTexture (tex);
						}
					}	
				}
			}
		}
	}
	
	/// <summary>
	/// The only path that adds a downloaded texture to the memory cache. The texture is then pushed
	/// to every friend, inbox and world row with this id. The ContainsKey check keeps a second
	/// coroutine for the same id from throwing on Add.
	/// </summary>
	public virtual IEnumerator LoadImageFormServer (string id){
		WWW www = new WWW (string.Concat("https://graph.facebook.com/", id, "/picture?redirect=false&width=120&height=120") );
		yield return www;
		
		if(www.error != null){
			Debug.Log ("error: " + www.error);
		} else {
			IDictionary result = MiniJSONDecode.Json.Deserialize (www.text) as IDictionary;					
			IDictionary data = result["data"]as IDictionary;
			
			if(!Convert.ToBoolean (data["is_silhouette"])) {
				WWW imgUrl = new WWW (data["url"]as String);
			
				yield return imgUrl;
					
				if(!friendIdToTextureDic.ContainsKey (id)) {
					friendIdToTextureDic.Add (id, imgUrl.texture);
				}
					
				if(sendGiftIdToFriendInfoDic.ContainsKey (id)) {
					sendGiftIdToFriendInfoDic[id].SetTexture (imgUrl.texture);
				}
					
				if(idToAcceptGiftInfoDic.ContainsKey (id)) {
					foreach (string reqId in idToAcceptGiftInfoDic[id]) {
						acceptGiftInfoIdToFriendInfoDic[reqId].SetTexture (imgUrl.texture);
					}
				}
					
				if(worldIdToFriendInfoDic.ContainsKey (id)) {
					worldIdToFriendInfoDic[id].SetTexture (imgUrl.texture);
				}
			}
		}
	}
	
	private List<GameObject> acceptGiftBTList = new List<GameObject>();
		
	/// <summary>
	/// Both inbox lookups are emptied with the rows, so they cannot refer to destroyed rows.
	/// </summary>
	public void  ClearAcceptGiftBTList (){
		if(acceptGiftBTList.Count == 0) {
			return;
		}

		foreach(GameObject g in acceptGiftBTList) {
			btImageInSocialList.Remove ((g.GetComponent (typeof (FriendInfo))as FriendInfo).sendGiftButton);
			DestroyImmediate (g);	
		}
		
		acceptGiftBTList.Clear ();
		acceptGiftInfoIdToFriendInfoDic.Clear ();
		
		idToAcceptGiftInfoDic.Clear ();
	}
	
	/// <summary>
	/// Callback for GetGift, both after login and after each accepted gift. Each request gets an
	/// acceptGiftPF row, a name fetch and entries in both lookups. Example: sender A with requests
	/// r1 and r2 leaves idToAcceptGiftInfoDic[A] = [r1, r2].
	/// </summary>
	public void  SetUpInboxTab (){
		ClearAcceptGiftBTList ();
		
		Debug.Log ("in SetUpInboxTab [gift]: " + SocialHelper.gift.Count);
		
		if(SocialHelper.gift.Count > 0) {
			foreach(RequestData reqInfo in SocialHelper.gift ) {
				GameObject tempGo = NGUITools.AddChild (inboxGrid, acceptGiftPF);
				FriendInfo tempFI = tempGo.GetComponent (typeof (FriendInfo))as FriendInfo;
				
				(tempGo.GetComponent (typeof (UIDragScrollView))as UIDragScrollView).scrollView = inboxGrid.transform.parent.gameObject.GetComponent (typeof (UIScrollView))as UIScrollView;
				
				btImageInSocialList.Add (tempFI.sendGiftButton);
				
				if(friendIdToTextureDic.ContainsKey (reqInfo.sender)) {
					tempFI.SetTexture (friendIdToTextureDic[reqInfo.sender]);
				}
				
				tempFI.SetInfo (reqInfo, gameObject);
			
				StartCoroutine (GetNameAcceptGift (tempFI));
				
				acceptGiftBTList.Add (tempGo);
				// Request ids must be unique within the gift list, since Add throws on a repeated
				// key.
				acceptGiftInfoIdToFriendInfoDic.Add (reqInfo.id, tempFI);
				
				if(!idToAcceptGiftInfoDic.ContainsKey (reqInfo.sender)) {
					idToAcceptGiftInfoDic [reqInfo.sender] = new List<string>();
				}
				
				idToAcceptGiftInfoDic [reqInfo.sender].Add (reqInfo.id);
				
				(inboxGrid.GetComponent (typeof (UIGrid))as UIGrid).repositionNow = true;
			}
		}
		
		if(friendIdToTextureDic.Count < SocialHelper.topWorld.Count + SocialHelper.topFriend.Count + SocialHelper.gift.Count) {
			StartCoroutine (LoadAcceptGiftProfilePicture ());
		}
		
		if(acceptGiftBTList.Count > 3) {
			(inboxPanel.GetComponent (typeof (UIScrollView))as UIScrollView).enabled = true;
			
			Debug.Log ("inboxPanel true");
		} else {
			(inboxPanel.GetComponent (typeof (UIScrollView))as UIScrollView).enabled = false;
			
			Debug.Log ("inboxPanel false");
		}
	}
	
	public UILabel emptyInboxLB;
	public UILabel emptyFriendLB;
	
	/// <summary>
	/// The row is the FriendInfo on the clicked button's parent. All social buttons stay disabled
	/// until FinishedSendGift, and the row is kept in sendGiftBT because the callback only receives
	/// a result and a delay.
	/// </summary>
	public void  SendGift ( GameObject btObj  ){
		FriendInfo tempFI = btObj.transform.parent.GetComponent (typeof (FriendInfo))as FriendInfo;
		
		DisabledAllSocialBT ();
		
		sendGiftBT = tempFI;
		SocialHelper.SendGift (new ActionCallable<bool, int>(FinishedSendGift), (string)tempFI.id);
	}
			
	private FriendInfo sendGiftBT;
		
	/// <summary>
	/// Shows a success or failure popup and hands the result and delay to the remembered row's
	/// SetBT. A success is logged, and the social buttons are re-enabled either way.
	/// </summary>
	public void  FinishedSendGift ( bool succeeded, int delay  ){
		Debug.Log ("in FinishedSendGift [succeeded]: " + succeeded + " [delay]: " + delay);
		
		if(!succeeded) {
			PopupSSController.ShowPopupSS ("failDelay");
		} else {
			PopupSSController.ShowPopupSS ("SendGiftSucceded");
		}
		
		sendGiftBT.SetBT (succeeded, delay);
		
		if(succeeded){		
			StatManager.LogEvent ("Send - Gift");
		}
		
		EnabledAllSocialBT ();
	}
		
	/// <summary>
	/// Disables every social button plus this one and shows the loading panel while the request
	/// with the row's reqId is pending.
	/// </summary>
	public void  AcceptGift ( GameObject btObj  ){
		Debug.Log ("in AcceptGift");
		
		FriendInfo tempFI = btObj.transform.parent.GetComponent (typeof (FriendInfo))as FriendInfo;
		
		DisabledAllSocialBT ();
		
		Debug.Log ("[reqId]: " + tempFI.reqId);
		
		SocialHelper.AcceptGift (new ActionCallable<bool, string>(FinishedAcceptGift), tempFI.reqId);
		
		(btObj.GetComponent (typeof (UIImageButton))as UIImageButton).isEnabled = false;
	
		panelLoading.transform.localPosition = new Vector3 (0, 0, 0);
	}
	
	/// <summary>
	/// The inbox is refetched whatever the outcome. An empty detail rewards 1 gem; otherwise the
	/// text is split on '=' (the char "="[0]). Example: "Diamond=5" gives ["Diamond", "5"] and 5
	/// gems; any other key leaves the reward at 0.
	/// </summary>
	public void  FinishedAcceptGift ( bool succeeded, string detail  ){
		Debug.Log ("in FinishedAcceptGift [succeeded]: " + succeeded + " [detail]: " + detail);
		
		SocialHelper.GetGift (new ActionCallable(SetUpInboxTab));
		panelLoading.transform.localPosition = new Vector3 (0, 10000, 0);
		
		int diamond = 0;
		
		string[] detailSplit = null;
		
		if(succeeded) {
			if(detail == string.Empty) {
				diamond = 1;
			} else {
				detailSplit = detail.Split ("="[0]);
				
				if(detailSplit[0] == "Diamond") {
					diamond = UnityBuiltins.parseInt (detailSplit[1]);
				}
			}
			
			string tempStr1 = TextManager.GetText ("getGem");
			
			tempStr1 = tempStr1.Replace ("[gem]", diamond + string.Empty);
			
			PopupSSController.ShowPopupDontGetText (tempStr1);

			// The gems are credited to the local profile and saved, then the money and gem display
			// is refreshed.
			DataManager.hero.Gem += diamond;
			DataManager.SaveProfile ();
			
			MoneyAndGemScript.SetMoneyAndGem ();
			
			StatManager.LogEvent ("Accept - Gift");
		} else {
			PopupSSController.ShowPopupSS ("Fail detail = " + detail);
		}
		
		EnabledAllSocialBT ();
	}
	
	public void  InviteFriend (){
		Debug.Log ("InviteFriend");
		
		SocialManager.Invite (InviteHandler);
	}
	
	/// <summary>
	/// A successful invite adds 10 money, saves the profile and shows the amount in the localized
	/// "resultInvite" text.
	/// </summary>
	public void  InviteHandler ( bool succeeded  ){
		Debug.Log ("succeeded = " + succeeded);
		
		if(succeeded) {
			string tempStr1 = TextManager.GetText ("resultInvite");
			tempStr1 = tempStr1.Replace ("[money]", 10 + String.Empty);
			
			PopupSSController.ShowPopupDontGetText (tempStr1);
			
			DataManager.hero.Money += 10;
			DataManager.SaveProfile ();
			
			MoneyAndGemScript.SetMoneyAndGem ();
		}
	}
	
	public void  PostOnWall () {
		Debug.Log ("PostOnWall");
		
		ShareManager.PostRecommend ();
	}
	
	public void  OpenFacebook (){
		Debug.Log ("OpenFacebook");
		
		ShareManager.OpenFacebookURL ();
	}
	
	float startSendGiftScrollViewPanelY = 0;
	float startAcceptGiftScrollViewPanelY = 0;
	
	/// <summary>
	/// Shared in-memory picture cache keyed by user id. It is read when rows are built and never
	/// cleared in this class, so it survives tab rebuilds.
	/// </summary>
	private Dictionary<string, Texture2D> friendIdToTextureDic = new Dictionary<string, Texture2D>();
	private Dictionary<string, Texture2D> sendGiftIdToTextureDic = new Dictionary<string, Texture2D>();
	
	/// <summary>
	/// Tags passed through LoadOtherProfile; -1 and -2 are reserved for the player's own profile.
	/// </summary>
	int friendIndex = 1;
	int inboxIndex = 2;
	int worldIndex = 3;
	public void Main () {
	
	}
	
	UIImageButton currentBTTab;
	
	/// <summary>
	/// Hold the cloud profile between the restore dialog and AcceptLoadData.
	/// </summary>
	HeroProfile currentLoadMyProfile;
	LevelProfile currentLoadMyLevelProfile;
	
	/// <summary>
	/// Player-initiated restore: shows the loading panel and fetches the player's own cloud profile
	/// with index -2, which leads to the confirm dialog or a no-data popup.
	/// </summary>
	public void LoadMyData ()
	{	
		Debug.Log ("LoadMyData");
		panelLoading.transform.localPosition = new Vector3 (0, 0, 0);
		CustomManager.LoadOtherProfile (SocialManager.meId, -2, new ActionCallable<string, int, HeroProfile, LevelProfile>(LoadOtherProfileHandle));
	}
	
	/// <summary>
	/// Overwrites the local hero and level data with the cloud copy, saves it, then reloads the
	/// scene by starting the coroutine by name.
	/// </summary>
	public void AcceptLoadData ()
	{
		DataManager.hero = currentLoadMyProfile;
		DataManager.level = currentLoadMyLevelProfile;
		DataManager.SaveProfile ();
		
		StartCoroutine ("FadeAndLoadScene");
	}
	
	/// <summary>
	/// Waits 0.6 seconds, slightly longer than the 0.5-second fade, before reloading the current
	/// scene.
	/// </summary>
	public IEnumerator FadeAndLoadScene ()
	{
		BlackAlphaController.FadeOut (0.5f);
		yield return new WaitForSeconds (0.6f);
		Application.LoadLevel (Application.loadedLevelName);
	}
}
