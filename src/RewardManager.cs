/// <summary>
/// Hands out a daily reward streak stored in PlayerPrefs as a count plus the Unix time of the next
/// allowed claim. A claim is allowed when no next time is stored or when that time has passed. If
/// it passed by a further full day, the streak resets before counting. Each claim moves the next
/// time 24 hours ahead and schedules a local notification for it. Reset deletes both keys and
/// cancels the notification.
/// </summary>
[System.Serializable]
public class RewardManager : UnityEngine.MonoBehaviour {
    [System.NonSerialized]
    private static string dailyCountKey = "DailyCount";
    [System.NonSerialized]
    private static string nextDailyKey = "NextDaily";
    [System.NonSerialized]
    private static int giveRewardAtHour = 12;
    [System.NonSerialized]
    private static int giveRewardAtMin;
    /// <summary>
    /// When true, the waiting and reset periods are two minutes instead of 24 hours.
    /// </summary>
    [System.NonSerialized]
    private static bool testing;
    [System.NonSerialized]
    private static RewardManager instance;
    public RewardManager() {
    }
    private void Awake() {
        if ((UnityEngine.Object)RewardManager.instance != (UnityEngine.Object)null) {
            this.enabled = false;
        } else {
            UnityEngine.Object.DontDestroyOnLoad((UnityEngine.Object)this.gameObject);
            RewardManager.instance = this;
        }
    }
    /// <summary>
    /// Returns the new streak length after a claim, or 0 when the next claim time has not come yet.
    /// Example: claims 30 hours apart give 1, then 2. A claim 50 hours after the last one is 26
    /// hours past the stored time, so the count resets and the claim returns 1.
    /// </summary>
    public static int GetDailyReward() {
        int result;
        if (RewardManager.ShouldGetDailyReward()) {
            UnityEngine.PlayerPrefs.SetInt(RewardManager.dailyCountKey, UnityEngine.PlayerPrefs.GetInt(RewardManager.dailyCountKey) + 1);
            if (RewardManager.testing) {
                UnityEngine.PlayerPrefs.SetInt(RewardManager.nextDailyKey, RewardManager.GetTimestamp() + RewardManager.MinToSec(2));
            } else {
                UnityEngine.PlayerPrefs.SetInt(RewardManager.nextDailyKey, RewardManager.GetTimestamp() + RewardManager.HourToSec(24));
            }
            // The delay is the next claim time minus now, which is 24 hours in seconds, or 2
            // minutes when testing.
            PlayBento.Push.ScheduleLocalNotification("daily", "Daily Reward", "Daily reward is out, come and collect it", UnityEngine.PlayerPrefs.GetInt(RewardManager.nextDailyKey) - RewardManager.GetTimestamp());
            result = UnityEngine.PlayerPrefs.GetInt(RewardManager.dailyCountKey);
        } else {
            result = 0;
        }
        return result;
    }
    public static void Reset() {
        UnityEngine.PlayerPrefs.DeleteKey(RewardManager.dailyCountKey);
        UnityEngine.PlayerPrefs.DeleteKey(RewardManager.nextDailyKey);
        PlayBento.Push.CancelLocalNotification("daily");
    }
    private static bool ShouldGetDailyReward() {
        bool result;
        if (!UnityEngine.PlayerPrefs.HasKey(RewardManager.nextDailyKey)) {
            result = true;
        } else {
            // Seconds since the stored claim time; negative while that time is still ahead.
            int num = RewardManager.GetTimestamp() - UnityEngine.PlayerPrefs.GetInt(RewardManager.nextDailyKey);
            if (num >= 0) {
                int num2;
                if (RewardManager.testing) {
                    num2 = RewardManager.MinToSec(2);
                } else {
                    num2 = RewardManager.HourToSec(24);
                }
                if (num >= num2) {
                    UnityEngine.PlayerPrefs.SetInt(RewardManager.dailyCountKey, 0);
                }
                result = true;
            } else {
                result = false;
            }
        }
        return result;
    }
    private static int GetCurrentHour() {
        return RewardManager.GetTimestamp() / 60 / 60;
    }
    private static int GetMidNightHour(int offset) {
        return RewardManager.GetCurrentDay() * 24 + offset * 24;
    }
    private static int GetCurrentDay() {
        return RewardManager.GetTimestamp() / 24 / 60 / 60;
    }
    /// <summary>
    /// Unix time in whole seconds, measured from the epoch with the current time converted to UTC.
    /// </summary>
    private static int GetTimestamp() {
        return (int)(System.DateTime.Now.ToUniversalTime() - new System.DateTime(1970, 1, 1)).TotalSeconds;
    }
    private static int SecToHour(int sec) {
        return sec / 3600;
    }
    private static int HourToSec(int hour) {
        return hour * 3600;
    }
    private static int MinToSec(int min) {
        return min * 60;
    }
}
