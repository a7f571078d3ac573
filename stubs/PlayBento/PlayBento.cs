// Plain stand-in for the PlayBento SDK (namespace PlayBento, the NorriLix SDK's other name): Social through the shared
// local state (stubs/NorriLix/SocialState.cs), a billing stand-in that answers unpaid, and recorded local notifications.
using System.Collections.Generic;
using System.Linq;
using NorriLix.Cloud;

namespace PlayBento
{
	public class UserInfo
	{
		public string id, firstName, lastName;
	}

	public static class Social
	{
		public delegate void SocialSuccessCallback(bool succeeded);

		public static bool IsLoggedIn { get { return SocialState.LoggedIn; } }
		public static string UserID { get { return SocialState.UserId; } }
		public static string FirstName { get { SocialState.User u = SocialState.Me; return u == null ? null : u.firstName; } }
		public static string LastName { get { SocialState.User u = SocialState.Me; return u == null ? null : u.lastName; } }

		public static List<UserInfo> FriendList
		{
			get
			{
				SocialState.Data d = SocialState.Load();
				return SocialState.Friends(d, SocialState.UserId)
					.Select(id => { SocialState.User u = SocialState.Get(d, id); return new UserInfo { id = id, firstName = u.firstName, lastName = u.lastName }; }).ToList();
			}
		}

		public static void Login(SocialSuccessCallback callback)
		{
			bool ok = SocialState.Login();
			if (callback != null) callback(ok);
		}

		// Recorded in social.json ("invites"); answers true when logged in.
		public static void Invite(SocialSuccessCallback callback)
		{
			bool ok = SocialState.Invite();
			if (callback != null) callback(ok);
		}
	}

	public static class IAP
	{
		public delegate void PurchaseCallback(bool succeeded, string id);
		public delegate void RestoreCallback(bool succeeded);

		// Stand-in only: a test sets this to make purchases answer paid. Default false: every purchase answers unpaid.
		public static bool TestAnswerPaid;
		// Product ids asked for, in order.
		public static readonly List<string> Purchases = new List<string>();
		public static int Restores;

		public static void Purchase(string id, PurchaseCallback callback)
		{
			Purchases.Add(id);
			if (callback != null) callback(TestAnswerPaid, id);
		}

		// The restore completes and finds nothing to restore.
		public static void Restore(RestoreCallback callback)
		{
			Restores++;
			if (callback != null) callback(true);
		}
	}

	public static class Push
	{
		public class Notification { public string id, title, message; public int delaySeconds; }

		public static readonly List<Notification> Scheduled = new List<Notification>();
		public static readonly List<string> Cancelled = new List<string>();

		public static void ScheduleLocalNotification(string id, string title, string message, int delaySeconds)
		{
			Scheduled.Add(new Notification { id = id, title = title, message = message, delaySeconds = delaySeconds });
		}

		public static void CancelLocalNotification(string id) { Cancelled.Add(id); }
	}
}
