// Plain stand-in for the NorriLix SDK (namespace NorriLix): Social through the local state in SocialState.cs, ads that
// show nothing and close at once (each call recorded in Ad.Calls), Local.GetConfig from JSON files in the data folder, PB.Init.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.Json;
using NorriLix.Cloud;

namespace NorriLix
{
	public enum SocialNetwork { None, Facebook }

	public class UserInfo
	{
		public string id, firstName, lastName;
		public int score;
	}

	public class RequestInfo
	{
		public string requestId, senderId, receiverId;
	}

	public static class Social
	{
		public static SocialNetwork Network = SocialNetwork.Facebook;
		public static string UserID { get { return SocialState.UserId; } }
		public static List<RequestInfo> Gifts = new List<RequestInfo>();
		public static List<UserInfo> TopWorlds = new List<UserInfo>();
		public static List<UserInfo> TopFriends = new List<UserInfo>();

		public static void SubmitScore(int score) { SocialState.SubmitScore(score); }

		public static void GetGift(Action callback)
		{
			Gifts = SocialState.Inbox().Select(g => new RequestInfo { requestId = g.requestId, senderId = g.senderId, receiverId = g.receiverId }).ToList();
			if (callback != null) callback();
		}

		public static void SendGift(string receiver, string data, Action<bool, int> callback)
		{
			int delay;
			bool ok = SocialState.SendGift(receiver, out delay);
			if (callback != null) UnityEngine.Engine.Later(() => callback(ok, delay));
		}

		public static void AcceptGift(string requestId, Action<bool> callback)
		{
			bool ok = SocialState.AcceptGift(requestId);
			if (callback != null) UnityEngine.Engine.Later(() => callback(ok));
		}

		public static void GetTopWorld(int limit, Action callback)
		{
			SocialState.Data d = SocialState.Load();
			TopWorlds = Top(d, d.users.Keys, limit);
			if (callback != null) callback();
		}

		public static void GetTopFriend(int limit, Action callback)
		{
			SocialState.Data d = SocialState.Load();
			TopFriends = Top(d, SocialState.Friends(d, SocialState.UserId), limit);
			if (callback != null) callback();
		}

		static List<UserInfo> Top(SocialState.Data d, IEnumerable<string> ids, int limit)
		{
			if (!SocialState.LoggedIn) return new List<UserInfo>();
			return ids.Select(id => { SocialState.User u = SocialState.Get(d, id); return new UserInfo { id = id, firstName = u.firstName, lastName = u.lastName, score = u.score }; })
				.OrderByDescending(u => u.score).ThenBy(u => u.id, StringComparer.Ordinal).Take(limit).ToList();
		}
	}

	public static class Ad
	{
		public enum Format { Interstitial, Video }

		// Every call that reached the stand-in, e.g. "Ready Video", "Show Interstitial", "Closed Video".
		public static readonly List<string> Calls = new List<string>();
		static Action videoClosed;

		// A handler added twice is kept once (managers subscribe again after an engine reset).
		public static event Action OnVideoClosed
		{
			add { videoClosed -= value; videoClosed += value; }
			remove { videoClosed -= value; }
		}

		public static bool Ready(Format format) { Calls.Add("Ready " + format); return true; }

		// Nothing is drawn: the ad counts as shown and closed at once.
		public static void Show(Format format)
		{
			Calls.Add("Show " + format);
			Calls.Add("Closed " + format);
			if (format == Format.Video && videoClosed != null) videoClosed();
		}
	}

	public class AdConfig
	{
		public class AdMobConfig { public string AdUnit = ""; }
		public class PlatformConfig { public AdMobConfig AdMob = new AdMobConfig(); }
		public PlatformConfig Android = new PlatformConfig();
	}

	public static class Local
	{
		// Reads <persistentDataPath>/<type name in lower case>.json (adconfig.json: {"Android":{"AdMob":{"AdUnit":"..."}}}),
		// or gives the type's empty values when there is no such file.
		public static object GetConfig(Type type)
		{
			string file = Path.Combine(UnityEngine.Application.persistentDataPath, type.Name.ToLowerInvariant() + ".json");
			object o = File.Exists(file) ? JsonSerializer.Deserialize(File.ReadAllText(file), type, new JsonSerializerOptions { IncludeFields = true }) : null;
			return o ?? Activator.CreateInstance(type);
		}
	}

	public static class PB
	{
		public static bool Initialized;
		public static void Init() { Initialized = true; }
	}
}
