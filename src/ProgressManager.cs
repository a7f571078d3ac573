/// <summary>
/// Tracks mission progress by pairing each mission definition in DataManager.mission with the
/// player's achievement record of the same id. That record stores a running Amount and a count of
/// Claimed levels. Reporting adds to Amount, claiming increments Claimed, and both save the profile
/// at once. GetMission reads both records and works out which level to show, the progress within it
/// and whether a reward can be claimed. Looking up an unknown achievement id creates a zero record
/// in the player's list.
/// </summary>
[System.Serializable]
public class ProgressManager : UnityEngine.MonoBehaviour {
    public ProgressManager() {
    }
    /// <summary>
    /// Returns true only when this report carries Amount across the target of the level it was on.
    /// Example with targets 10, 25, 50: Amount 8 plus 5 crosses 10 and returns true. A second
    /// report of 5 starts at level 1 with target 25 and returns false. Once the last target is met,
    /// later reports return false.
    /// </summary>
    public static bool ReportMission(string id, int amount) {
        MissionObject missionObject = ProgressManager.GetMissionObject(id);
        AchievementObject achievementObject = ProgressManager.GetAchievementObject(id);
        int target = missionObject.levels[ProgressManager.GetMissionCurrentLevel(id)].Target;
        int num = achievementObject.Amount;
        achievementObject.Amount = achievementObject.Amount + amount;
        DataManager.SaveProfile();
        bool result = num < target;
        if (num < target) {
            result = (achievementObject.Amount >= target);
        }
        return result;
    }
    /// <summary>
    /// Increments Claimed by one without checking Amount; GetMission uses Claimed to choose which
    /// level's reward is shown next.
    /// </summary>
    public static void ClaimMission(object id) {
        object obj = id;
        if ((id is string)) {
            obj = id;
        } else {
            obj = Boo.Lang.Runtime.RuntimeServices.Coerce(obj, typeof(string));
        }
        AchievementObject achievementObject = ProgressManager.GetAchievementObject((string)obj);
        achievementObject.Claimed = achievementObject.Claimed + 1;
        DataManager.SaveProfile();
    }
    public static MissionInfo GetMission(object id) {
        object obj = id;
        if ((id is string)) {
            obj = id;
        } else {
            obj = Boo.Lang.Runtime.RuntimeServices.Coerce(obj, typeof(string));
        }
        AchievementObject achievementObject = ProgressManager.GetAchievementObject((string)obj);
        object obj2 = id;
        if ((id is string)) {
            obj2 = id;
        } else {
            obj2 = Boo.Lang.Runtime.RuntimeServices.Coerce(obj2, typeof(string));
        }
        MissionObject missionObject = ProgressManager.GetMissionObject((string)obj2);
        MissionInfo missionInfo = new MissionInfo();
        missionInfo.id = missionObject.ID;
        missionInfo.title = missionObject.Title;
        missionInfo.condition = missionObject.Condition;
        object obj3 = id;
        if ((id is string)) {
            obj3 = id;
        } else {
            obj3 = Boo.Lang.Runtime.RuntimeServices.Coerce(obj3, typeof(string));
        }
        int missionCurrentLevel = ProgressManager.GetMissionCurrentLevel((string)obj3);
        // More levels have been reached than claimed, so the oldest unclaimed level, index
        // Claimed, is shown as full and claimable. Example with targets 10, 25, 50, Amount 30 and
        // Claimed 1: level 1, target 25 - 10 = 15, done 15.
        if (missionCurrentLevel > achievementObject.Claimed) {
            missionInfo.level = achievementObject.Claimed;
            missionInfo.target = missionObject.levels[achievementObject.Claimed].Target;
            if (achievementObject.Claimed > 0) {
                // Once something has been claimed, this level's target is shown relative to the
                // previous one, as the progress below is.
                missionInfo.target = missionObject.levels[achievementObject.Claimed].Target - missionObject.levels[achievementObject.Claimed - 1].Target;
            }
            missionInfo.done = missionInfo.target;
            missionInfo.rewards = missionObject.levels[achievementObject.Claimed].rewards;
            missionInfo.canClaim = true;
        } else {
            // Here every reached level is claimed, and progress is shown inside the current level.
            // Example: targets 10, 25, 50, Amount 30 and Claimed 2 give target 25 and done 5.
            missionInfo.level = missionCurrentLevel;
            int num = 0;
            if (missionCurrentLevel > 0) {
                num = missionObject.levels[missionCurrentLevel - 1].Target;
            }
            missionInfo.target = missionObject.levels[missionCurrentLevel].Target - num;
            missionInfo.done = achievementObject.Amount - num;
            missionInfo.rewards = missionObject.levels[missionCurrentLevel].rewards;
            // Only the last level can meet this, because GetMissionCurrentLevel stops advancing
            // there. With Amount 60 at level 2 and Claimed 2, done 35 meets target 25.
            if (missionInfo.done >= missionInfo.target && missionCurrentLevel == achievementObject.Claimed) {
                missionInfo.canClaim = true;
            }
            // After the last level is claimed, Claimed exceeds the capped current level, so the
            // mission is reported as completed.
            if (achievementObject.Claimed > missionCurrentLevel) {
                missionInfo.completed = true;
            }
        }
        return missionInfo;
    }
    /// <summary>
    /// Returns the index of the first level whose Target is above Amount, capped at the last index.
    /// With targets 10, 25, 50, Amount 9 gives 0, Amount 10 gives 1 and Amount 60 gives 2. The
    /// levels list must not be empty.
    /// </summary>
    private static int GetMissionCurrentLevel(string id) {
        int amount = ProgressManager.GetAchievementObject(id).Amount;
        MissionObject missionObject = ProgressManager.GetMissionObject(id);
        int num = 0;
        while (amount >= missionObject.levels[num].Target && num < missionObject.levels.Count - 1) {
            num++;
        }
        return num;
    }
    /// <summary>
    /// Linear search that returns the first definition with a matching ID, or null.
    /// </summary>
    private static MissionObject GetMissionObject(string id) {
        MissionObject result;
        System.Collections.IEnumerator enumerator = UnityScript.Lang.UnityRuntimeServices.GetEnumerator(DataManager.mission.objects);
        while (enumerator.MoveNext()) {
            object current = enumerator.Current;
            if (!(current is MissionObject)) {
                current = Boo.Lang.Runtime.RuntimeServices.Coerce(current, typeof(MissionObject));
            }
            MissionObject missionObject = (MissionObject)current;
            if (missionObject.ID == id) {
                result = missionObject;
                return result;
            }
        }
        result = null;
        return result;
    }
    private static AchievementObject GetAchievementObject(string id) {
        AchievementObject result;
        System.Collections.IEnumerator enumerator = UnityScript.Lang.UnityRuntimeServices.GetEnumerator(DataManager.player.achievements);
        while (enumerator.MoveNext()) {
            object current = enumerator.Current;
            if (!(current is AchievementObject)) {
                current = Boo.Lang.Runtime.RuntimeServices.Coerce(current, typeof(AchievementObject));
            }
            AchievementObject achievementObject = (AchievementObject)current;
            if (achievementObject.ID == id) {
                result = achievementObject;
                return result;
            }
        }
        // A missing record is added with zero amount and zero claimed, but this method does not
        // save the profile.
        AchievementObject achievementObject2 = new AchievementObject(id, 0, 0);
        DataManager.player.achievements.Add(achievementObject2);
        result = achievementObject2;
        return result;
    }
}
