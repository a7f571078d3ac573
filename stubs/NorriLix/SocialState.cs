// Stand-in for the social back end behind the NorriLix / PlayBento SDK: one local state shared by both names.
// Sign-in logs in the local user named by the environment variable GAME_USER (default "player"); UserID = that name.
// Friends, world scores and gifts live in <Application.persistentDataPath>/social.json, read on every call, e.g.:
// {
//   "users": {
//     "player": { "firstName": "player", "lastName": "", "score": 120, "friends": ["anna"], "giftsSent": { "anna": 1700000000 } },
//     "anna":   { "firstName": "Anna", "lastName": "Lee", "score": 300, "friends": [] }
//   },
//   "gifts":   [ { "requestId": "g1", "senderId": "anna", "receiverId": "player", "time": 1700000000 } ],
//   "invites": [ { "from": "player", "time": 1700000000 } ]
// }
// Every key is optional (firstName defaults to the id, lastName to ""). Friendship holds if either user lists the other. "time" values are Unix seconds. A friend's cloud save is a Parse
// "Save" object with "uid" = that friend's id (see stubs/Parse). The login lasts while the data folder stays the same.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.Json;

namespace NorriLix.Cloud
{
	internal static class SocialState
	{
		internal class User
		{
			public string firstName, lastName;
			public int score;
			public List<string> friends = new List<string>();
			public Dictionary<string, long> giftsSent = new Dictionary<string, long>();
		}
		internal class Gift { public string requestId, senderId, receiverId; public long time; }
		internal class InviteRecord { public string from; public long time; }
		internal class Data
		{
			public Dictionary<string, User> users = new Dictionary<string, User>();
			public List<Gift> gifts = new List<Gift>();
			public List<InviteRecord> invites = new List<InviteRecord>();
		}

		// Seconds before the same friend can be sent another gift.
		internal const int GiftDelay = 3600;
		static readonly JsonSerializerOptions options = new JsonSerializerOptions { IncludeFields = true, WriteIndented = true };
		static string sessionUser, sessionPath;

		static string Folder { get { return UnityEngine.Application.persistentDataPath; } }
		static string FilePath { get { return Path.Combine(Folder, "social.json"); } }
		internal static long Now { get { return DateTimeOffset.UtcNow.ToUnixTimeSeconds(); } }

		internal static bool LoggedIn { get { return sessionUser != null && sessionPath == Folder; } }
		internal static string UserId { get { return LoggedIn ? sessionUser : null; } }

		internal static Data Load()
		{
			Data d = File.Exists(FilePath) ? JsonSerializer.Deserialize<Data>(File.ReadAllText(FilePath), options) : null;
			d = d ?? new Data();
			d.users = d.users ?? new Dictionary<string, User>();
			d.gifts = d.gifts ?? new List<Gift>();
			d.invites = d.invites ?? new List<InviteRecord>();
			foreach (KeyValuePair<string, User> p in d.users)
			{
				User u = p.Value;
				u.firstName = u.firstName ?? p.Key;
				u.lastName = u.lastName ?? "";
				u.friends = u.friends ?? new List<string>();
				u.giftsSent = u.giftsSent ?? new Dictionary<string, long>();
			}
			return d;
		}

		internal static void Save(Data d)
		{
			Directory.CreateDirectory(Folder);
			File.WriteAllText(FilePath, JsonSerializer.Serialize(d, options));
		}

		internal static User Get(Data d, string id)
		{
			User u;
			if (id == null) return null;
			if (!d.users.TryGetValue(id, out u))
				d.users[id] = u = new User { firstName = id, lastName = "" };
			return u;
		}

		internal static bool Login()
		{
			string name = Environment.GetEnvironmentVariable("GAME_USER");
			sessionUser = string.IsNullOrEmpty(name) ? "player" : name;
			sessionPath = Folder;
			Data d = Load();
			Get(d, sessionUser);
			Save(d);
			return true;
		}

		internal static User Me { get { return LoggedIn ? Get(Load(), sessionUser) : null; } }

		internal static List<string> Friends(Data d, string id)
		{
			if (id == null) return new List<string>();
			IEnumerable<string> mine = d.users.ContainsKey(id) ? d.users[id].friends : Enumerable.Empty<string>();
			return mine.Concat(d.users.Where(p => p.Value.friends.Contains(id)).Select(p => p.Key))
				.Where(f => f != id).Distinct().ToList();
		}

		internal static void SubmitScore(int score)
		{
			if (!LoggedIn) return;
			Data d = Load();
			Get(d, sessionUser).score = score;
			Save(d);
		}

		// Answers (sent, seconds until the next gift to this friend may be sent).
		internal static bool SendGift(string receiver, out int delay)
		{
			delay = 0;
			if (!LoggedIn || string.IsNullOrEmpty(receiver)) return false;
			Data d = Load();
			User me = Get(d, sessionUser);
			long last;
			if (me.giftsSent.TryGetValue(receiver, out last) && Now - last < GiftDelay)
			{
				delay = (int)(GiftDelay - (Now - last));
				return false;
			}
			me.giftsSent[receiver] = Now;
			Get(d, receiver);
			d.gifts.Add(new Gift { requestId = Guid.NewGuid().ToString("N").Substring(0, 12), senderId = sessionUser, receiverId = receiver, time = Now });
			Save(d);
			delay = GiftDelay;
			return true;
		}

		internal static List<Gift> Inbox() { return LoggedIn ? Load().gifts.Where(g => g.receiverId == sessionUser).ToList() : new List<Gift>(); }

		internal static bool AcceptGift(string requestId)
		{
			if (!LoggedIn) return false;
			Data d = Load();
			int n = d.gifts.RemoveAll(g => g.requestId == requestId && g.receiverId == sessionUser);
			Save(d);
			return n > 0;
		}

		internal static bool Invite()
		{
			if (!LoggedIn) return false;
			Data d = Load();
			d.invites.Add(new InviteRecord { from = sessionUser, time = Now });
			Save(d);
			return true;
		}
	}
}
