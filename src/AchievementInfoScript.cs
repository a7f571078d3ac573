/*
 * Shows one achievement row. SetupInfo stores the MissionInfo, hooks the row into the shared
 * scroll view and draws the title, condition, progress bar, stars, reward icons and claim button.
 * ClaimAchievement pays the rewards into DataManager.hero and raises the hero's level while
 * experience covers the next level's threshold. It then saves, tells ProgressManager the mission
 * is claimed and refetches the mission by id so the row redraws. At level 0 a share prompt can
 * lead to PostShare, whose success callback grants money, and UpdateTextLanguage redraws only the
 * translated texts.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityScript.Lang;
using Object = UnityEngine.Object;
using Boo.Lang.Runtime;

[System.Serializable]
public class AchievementInfoScript : UnityEngine.MonoBehaviour {
    public UISprite showSpr;
    public UIImageButton claimButton;
    public UILabel topicLB;
    public UILabel detailLB;
    public UISlider slider;
    public UILabel targetLB;
    public System.Collections.Generic.List<UISprite> rewardList;
    public System.Collections.Generic.List<UILabel> rewardLBList;
    public System.Collections.Generic.List<UISprite> starList;
    public UILabel completeLB;
    private MissionInfo missionInfo;
    private System.Collections.Generic.Dictionary<int, int> lvToHeroExpToLvDic;

    public AchievementInfoScript() {
        rewardList = new System.Collections.Generic.List<UISprite>();
        rewardLBList = new System.Collections.Generic.List<UILabel>();
        starList = new System.Collections.Generic.List<UISprite>();
        lvToHeroExpToLvDic = new System.Collections.Generic.Dictionary<int, int>();
    }

    public virtual void Start() {
    }

    public virtual void Update() {
    }

    /// <summary>
    /// Must be called before any other method that reads missionInfo; the row's UIDragScrollView is
    /// pointed at the list's scroll view so dragging the row scrolls the list.
    /// </summary>
    public virtual void SetupInfo(MissionInfo nMissionInfo, UIScrollView mainScrollView) {
        missionInfo = nMissionInfo;
        ((UIDragScrollView)(object)gameObject.GetComponent(typeof(UIDragScrollView)))
            .scrollView = mainScrollView;
        SetShowInfo();
    }

    public virtual void SetShowInfo() {
        showSpr.spriteName = missionInfo.id;
        topicLB.text = TextManager.GetText(missionInfo.title);
        // The title placeholder shows the next level as tally marks: level 0 gives
        // GetStringLevel(1), which is "l".
        topicLB.text = topicLB.text.Replace("[level]",
            GetStringLevel(missionInfo.level + 1));
        detailLB.text = TextManager.GetText(missionInfo.condition);
        detailLB.text = detailLB.text.Replace("[target]",
            RuntimeServices.op_Addition(missionInfo.target, string.Empty));
        // Both factors are multiplied by 1f so the ratio is float division; done 3 of target 4
        // gives 0.75.
        slider.sliderValue = missionInfo.done * 1f / (missionInfo.target * 1f);
        targetLB.text = RuntimeServices.op_Addition(RuntimeServices.op_Addition(missionInfo.done, "/"),
            missionInfo.target);
        UISprite star;
        System.Collections.IEnumerator starEnumerator;
        // Completed missions hide the whole star row (the parent of the first star) and show the
        // completion label instead.
        if (missionInfo.completed) {
            completeLB.gameObject.SetActive(true);
            starList[0].transform.parent.gameObject.SetActive(false);
        } else {
            completeLB.gameObject.SetActive(false);
            starList[0].transform.parent.gameObject.SetActive(true);
            starEnumerator = UnityRuntimeServices.GetEnumerator(starList);
            while (starEnumerator.MoveNext()) {
                star = (UISprite)RuntimeServices.Coerce(starEnumerator.Current, typeof(UISprite));
                // A star is filled when its index is below the level: at level 2 with three stars,
                // indices 0 and 1 show Star and index 2 shows StarHole.
                if (missionInfo.level > starList.IndexOf(star)) {
                    star.spriteName = "Star";
                    UnityRuntimeServices.Update(starEnumerator, star);
                } else {
                    star.spriteName = "StarHole";
                    UnityRuntimeServices.Update(starEnumerator, star);
                }
            }
        }
        var index = 0;
        MissionReward reward;
        // Rewards fill rewardList and rewardLBList by position, so reward n uses the nth icon and
        // label; the reward Type string doubles as the sprite name.
        var rewardEnumerator = UnityRuntimeServices.GetEnumerator(missionInfo.rewards);
        while (rewardEnumerator.MoveNext()) {
            var item = rewardEnumerator.Current;
            reward = ( item is MissionReward ? (MissionReward)item : (MissionReward)RuntimeServices.Coerce(item, typeof(MissionReward)));
            rewardList[index].spriteName = reward.Type;
            UnityRuntimeServices.Update(rewardEnumerator, reward);
            rewardLBList[index].text = RuntimeServices.op_Addition(reward.Amount, string.Empty);
            UnityRuntimeServices.Update(rewardEnumerator, reward);
            index++;
        }
        if (missionInfo.canClaim)
            claimButton.gameObject.SetActive(true);
        else
            claimButton.gameObject.SetActive(false);
    }

    /// <summary>
    /// Maps 1 to "l", 2 to "ll" and every other value, including 3, 0 and negatives, to "lll".
    /// </summary>
    public virtual string GetStringLevel(int level) {
        switch (level) {
            case 1:
                return "l";
            case 2:
                return "ll";
            default:
                return "lll";
        }
    }

    public virtual void ClaimAchievement() {
        MissionReward reward;
        var rewardEnumerator = UnityRuntimeServices.GetEnumerator(missionInfo.rewards);
        while (rewardEnumerator.MoveNext()) {
            var item = rewardEnumerator.Current;
            reward = ( item is MissionReward ? (MissionReward)item : (MissionReward)RuntimeServices.Coerce(item, typeof(MissionReward)));
            // Only Exp and Diamond rewards are paid; a reward with any other Type is skipped.
            if (reward.Type == "Exp") {
                DataManager.hero.Exp = DataManager.hero.Exp + reward.Amount;
                UnityRuntimeServices.Update(rewardEnumerator, reward);
                // Levels up repeatedly while a threshold for the next level exists and is covered,
                // carrying leftover experience: level 3 with 150 exp and a level-4 threshold of
                // 120 becomes level 4 with 30 exp and one more spell point, then stops if level 5
                // has no entry or needs more than 30.
                while (AchievementController.lvToHeroExpToLvDic.ContainsKey(DataManager.hero.Level + 1) &&
                       (DataManager.hero.Exp >= AchievementController.lvToHeroExpToLvDic[DataManager.hero.Level + 1])) {
                    DataManager.hero.Exp = DataManager.hero.Exp -
                                           AchievementController.lvToHeroExpToLvDic[DataManager.hero.Level + 1];
                    DataManager.hero.Level = DataManager.hero.Level + 1;
                    DataManager.hero.SpellPoint = DataManager.hero.SpellPoint + 1;
                    SpellController.UpdateSpellPoint();
                }
            } else if (reward.Type == "Diamond") {
                DataManager.hero.Gem = DataManager.hero.Gem + reward.Amount;
                UnityRuntimeServices.Update(rewardEnumerator, reward);
            }
        }
        // The money display is refreshed and the profile saved before ProgressManager records the
        // claim, and UpdateMission comes last so the refetched mission reflects that claim.
        MoneyAndGemScript.SetMoneyAndGem();
        StatManager.LogEvent(RuntimeServices.op_Addition(RuntimeServices.op_Addition(RuntimeServices.op_Addition("Achieve - ", missionInfo.id), "-"),
            missionInfo.level));
        DataManager.SaveProfile();
        ProgressManager.ClaimMission(missionInfo.id);
        UnityEngine.Debug.Log(RuntimeServices.op_Addition("missionInfo level",
            (missionInfo.level + 1)));
        // The share prompt appears only when the level held in missionInfo at this point is 0;
        // choosing yes runs PostShare.
        if (missionInfo.level + 1 == 1)
            PopupSSController.ShowYNPopupSS("AchievementAskShare", new ActionCallable(PostShare));
        UpdateMission();
    }

    public virtual void UpdateMission() {
        // Replaces the held MissionInfo with ProgressManager's current copy for the same id, then
        // redraws everything.
        missionInfo = ProgressManager.GetMission(missionInfo.id);
        SetShowInfo();
    }

    public virtual void UpdateTextLanguage() {
        topicLB.text = TextManager.GetText(missionInfo.title);
        topicLB.text = topicLB.text.Replace("[level]",
            GetStringLevel(missionInfo.level + 1));
        detailLB.text = TextManager.GetText(missionInfo.condition);
        detailLB.text = detailLB.text.Replace("[target]",
            RuntimeServices.op_Addition(missionInfo.target, string.Empty));
    }

    public virtual void PostShare() {
        // The shared achievement id is the app's bundle id, a dot and the mission id.
        ShareManager.PostAchievement(
            RuntimeServices.op_Addition(RuntimeServices.op_Addition(DataManager.app.bundleID, "."),
            missionInfo.id), new ActionCallable<bool>(callBackPostShare));
    }

    public virtual void callBackPostShare(bool succeeded) {
        // The 100 money bonus is given and saved only when the post reports success; a failure
        // changes nothing.
        if (succeeded) {
            PopupSSController.ShowPopupSS("AchievementAcceptShare");
            DataManager.hero.Money = DataManager.hero.Money + 100;
            DataManager.SaveProfile();
            MoneyAndGemScript.SetMoneyAndGem();
        }
    }

    public virtual void Main() {
    }
}
