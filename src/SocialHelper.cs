/*
 * Exposes static social calls to callers that pass callables. Each call forwards to the social
 * service, copies results into the static topWorld, topFriend and gift lists, then invokes the
 * callable. A single instance, created on the first Awake and kept across scenes, holds the login
 * callback. Awake must run before any call, since the methods read instance and the lists it
 * creates.
 */
using UnityEngine;
using System.Collections.Generic;

[System.Serializable]
public class SocialHelper : MonoBehaviour
{
	[System.NonSerialized]
	[HideInInspector]
	public static List<UserData> topWorld;
	
	[System.NonSerialized]
	[HideInInspector]
	public static List<UserData> topFriend;
	
	[System.NonSerialized]
	[HideInInspector]
	public static List<UserData> invite;
	
	[System.NonSerialized]
	[HideInInspector]
	public static List<RequestData> gift;
	
	private Boo.Lang.ICallable loginCallback;
	private Boo.Lang.ICallable getMeAndFriendCallback;
	private Boo.Lang.ICallable getGiftCallback;
	private Boo.Lang.ICallable inviteCallback;
	
	private string inviteReceiver;
	
	[System.NonSerialized]
	private static SocialHelper instance;
	
	/// <summary>
	/// Later copies disable themselves but stay in the scene; only the first keeps the instance and
	/// survives scene loads.
	/// </summary>
	private void Awake() {
		if (instance != null) {
			enabled = false;
			return;
		}
		
		DontDestroyOnLoad(gameObject);
		
		instance = this;
		
		topWorld = new List<UserData>();
		topFriend = new List<UserData>();
		invite = new List<UserData>();
		gift = new List<RequestData>();
	}
	
	public static void Login(Boo.Lang.ICallable callback) {
		// Only one login callback is kept, so a second Login before the first finishes replaces
		// it.
		instance.loginCallback = callback;
		
		// An existing session skips Connect and reports success at once.
		if (SocialManager.IsLoggedIn())
			instance.LoginSucceededHandler();
		else
			SocialManager.Connect(new ActionCallable(instance.LoginSucceededHandler), new ActionCallable(instance.LoginFailedHandler));
	}

	public static void GetGift(Boo.Lang.ICallable callback) {
		// The list is cleared inside the completion handler, so old gifts stay readable until the
		// new ones arrive.
		NorriLix.Social.GetGift(() => {
			SocialHelper.gift.Clear();
			RequestData r;
			foreach (NorriLix.RequestInfo request in NorriLix.Social.Gifts) {
				r = new RequestData();
				r.id = request.requestId;
				r.sender = request.senderId;
				SocialHelper.gift.Add(r);
			}
			callback.Call(new object[0]);
		});
	}
	
	public static void SendGift(Boo.Lang.ICallable callback, string receiver) {
		NorriLix.Social.SendGift(receiver, string.Empty, (success, delay) => {
			callback.Call(new object[] { success, delay });
		});
	}
	
	public static void AcceptGift(Boo.Lang.ICallable callback, string giftId) {
		NorriLix.Social.AcceptGift(giftId, (success) => {
			// Callers receive success plus an empty string, matching SendGift's two-argument
			// shape.
			callback.Call(new object[] { success, string.Empty });
		});
	}
	
	public static void GetInvite(Boo.Lang.ICallable callback) {
		callback.Call(new object[0]);
	}
	
	/// <summary>
	/// Reports failure at once, as false with a delay of 0, without sending anything.
	/// </summary>
	public static void SendInvite(Boo.Lang.ICallable callback, string receiver) {
		callback.Call(new object[] { false, 0 });
	}
	
	public static void GetTopWorld(Boo.Lang.ICallable callback, int limit) {
		NorriLix.Social.GetTopWorld(limit, () => {
			topWorld.Clear();
			UserData v;
			foreach (NorriLix.UserInfo user in NorriLix.Social.TopWorlds) {
				v = new UserData();
				v.id = user.id;
				v.firstName = user.firstName;
				v.lastName = user.lastName;
				// Scores are stored as strings in UserData.
				v.score = user.score.ToString();
				SocialHelper.topWorld.Add(v);
			}
			callback.Call(new object[0]);
		});
	}
	
	public static void GetTopFriend(Boo.Lang.ICallable callback, int limit) {
		NorriLix.Social.GetTopFriend(limit, () => {
			topFriend.Clear();
			UserData v;
			foreach (NorriLix.UserInfo user in NorriLix.Social.TopFriends) {
				v = new UserData();
				v.id = user.id;
				v.firstName = user.firstName;
				v.lastName = user.lastName;
				v.score = user.score.ToString();
				SocialHelper.topFriend.Add(v);
			}
			callback.Call(new object[0]);
		});
	}
	
	/// <summary>
	/// Starts the me-and-friends request, then reports true to the login callback.
	/// </summary>
	private void LoginSucceededHandler() {
		SocialManager.GetMeAndFriends();
		loginCallback.Call(new object[] { true });
	}
	
	private void LoginFailedHandler() {
		loginCallback.Call(new object[] { false });
	}
}
