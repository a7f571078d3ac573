/// <summary>
/// Holds one mission's display state as built by ProgressManager.GetMission, with done and target
/// counted from the previous level's target.
/// </summary>
[System.Serializable]
public class MissionInfo {
    public string id;
    public string title;
    public string condition;
    public int level;
    public int done;
    public int target;
    public bool completed;
    public bool canClaim;
    public System.Collections.Generic.List<MissionReward> rewards;
    public MissionInfo() {
    }
}
