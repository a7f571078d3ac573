/*
 * Shows the daily reward panel for a given day count and credits that many gems when the player
 * collects. Show goes through the static instance set in Awake, and ShowInClass stores the amount
 * and marks the days. CollectReward later reads that stored amount, saves the profile and hides
 * the panel.
 */
using UnityEngine;
using System.Collections.Generic;

[System.Serializable]
public class DailyRewardController : MonoBehaviour {
    [System.NonSerialized]
    static DailyRewardController instance;
    public GameObject mainpanel;
    public List<GameObject> rewardList = new List<GameObject>();
    public UILabel amountLabel;
    private int currentAmount;

    public virtual void Awake() {
        instance = this;
    }

    public virtual void Start() {
    }

    public virtual void Update() {
    }

    /// <summary>
    /// Needs Awake to have run on the scene instance first; until then instance is null.
    /// </summary>
    public static void Show(int amount) {
        instance.ShowInClass(amount);
    }

    public virtual void ShowInClass(int amount) {
        mainpanel.SetActive(true);
        currentAmount = amount;
        amountLabel.text = amount+"";
        
        int i = 1;
        foreach (GameObject reward in rewardList) {
            // A skipped null entry does not advance i, so later day numbers count only non-null
            // entries, while the highlight and Active checks below use the entry's real list
            // index.
            if (!reward) {
                Debug.LogError("Have null on rewardList!!");
                continue;
            }
            
            (((reward.transform.FindChild("Label")).GetComponent(typeof(UILabel))) as UILabel).text = TextManager.GetText("Day") + " " + i;
            if (i == 5) {
                (((reward.transform.FindChild("Label")).GetComponent(typeof(UILabel))) as UILabel).text = (((reward.transform.FindChild("Label")).GetComponent(typeof(UILabel))) as UILabel).text + "+";
            }
            // IndexOf returns the first match, so a GameObject listed twice is treated at its
            // first position. The NGUI color tag goes on the day equal to amount; for example,
            // amount 3 tags index 2, labelled "Day 3".
            if (amount-1 == rewardList.IndexOf(reward)) {
                var _currentText = (((reward.transform.FindChild("Label")).GetComponent(typeof(UILabel))) as UILabel).text;
                (((reward.transform.FindChild("Label")).GetComponent(typeof(UILabel))) as UILabel).text = "[00FF00]" + _currentText;
            }
            // Days up to and including amount get Active turned on: amount 3 shows it on indices
            // 0, 1 and 2 and hides it on the rest.
            if (amount > rewardList.IndexOf(reward)) {
                (reward.transform.FindChild("Active")).gameObject.SetActive(true);
            } else {
                (reward.transform.FindChild("Active")).gameObject.SetActive(false);
            }
            i++;
        }
    }

    public virtual void CollectReward() {
        // Adds the amount from the last ShowInClass call, or 0 if Show has not run.
        DataManager.hero.Gem = DataManager.hero.Gem + currentAmount;
        MoneyAndGemScript.SetMoneyAndGem();
        StatManager.LogEvent("Collect - Daily " + currentAmount);
        DataManager.SaveProfile();
        mainpanel.SetActive(false);
    }
}
