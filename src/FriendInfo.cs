/*
 * Shows one friend or request row: the name, the picture, optional level, money, star and spell
 * details, and a send-gift button with a cooldown timer. The SetInfo overloads copy ids and names
 * from a NorriLix user, a UserData or a RequestData and wire the gift button's message target, and
 * SetupDetail fills the detail group from profiles. SetBT hides the gift button and, for a nonzero
 * delay, starts a once-per-second CountDelay that updates an m:ss label and restores the button
 * when it reaches zero.
 */
using UnityEngine;
using System.Collections.Generic;

[System.Serializable]
public class FriendInfo : MonoBehaviour {
    public UILabel nameLabel;
    public UITexture showPicTexture;
    public UIImageButton sendGiftButton;
    public UILabel countLabel;
    public UILabel levelLabel;
    public UILabel moneyLabel;
    public UILabel starLabel;
    public List<UISprite> spellSet = new List<UISprite>();
    public GameObject detailGroup;
    /// <summary>
    /// Stored as object, so the name setters cast firstName back to string for the label.
    /// </summary>
    public object id;
    public object firstName;
    public object lastName;
    public object score;

    private int lastDepthCountLabel;
    private int lastDepthSendGiftButtn;
    public bool isInviteInfo = true;
    public int countDelay;
    public string reqId;

    public virtual void SetInfo(NorriLix.UserInfo info) {
        id = info.id;
        firstName = info.firstName;
        lastName = info.lastName;
        score = info.score;

        if (nameLabel!=null) {
            nameLabel.text = (string) firstName;
        }
    }

    public virtual void SetInfo(UserData info, GameObject targetObj, bool needSendGiftBT) {
        id = info.id;
        firstName = info.firstName;
        lastName = info.lastName;
        score = info.score;

        ((sendGiftButton.gameObject.GetComponent(typeof(UIButtonMessage))) as UIButtonMessage).target = targetObj;
        if (nameLabel!=null) {
            nameLabel.text = (string) firstName;
        }
        // When no gift button is wanted, both the button and its countdown label are hidden.
        if (!needSendGiftBT) {
            sendGiftButton.gameObject.SetActive(false);
            countLabel.gameObject.SetActive(false);
        }
    }

    public virtual void SetInfo(RequestData info, GameObject targetObj) {
        // Here id holds the sender and reqId the request id. firstName is not set, so the label
        // shows whatever an earlier SetInfo, SetFirstName or SetName stored.
        id = info.sender;
        reqId = info.id;

        ((sendGiftButton.gameObject.GetComponent(typeof(UIButtonMessage))) as UIButtonMessage).target = targetObj;
        if (nameLabel!=null) {
            nameLabel.text = (string) firstName;
        }
    }

    public virtual void SetFirstName(string fName) {
        firstName = fName;
        if (nameLabel!=null) {
            nameLabel.text = (string) firstName;
        }
    }

    public virtual void SetName(string fName, string lName) {
        firstName = fName;
        lastName = lName;
        if (nameLabel!=null) {
            nameLabel.text = (string) firstName;
        }
    }

    public virtual void SetupDetail(HeroProfile heroProfile, LevelProfile levelProfile) {
        // A null hero profile hides the whole detail group and leaves the labels untouched.
        if (heroProfile == null) {
            detailGroup.SetActive(false);
            return;
        }

        detailGroup.SetActive(true);
        levelLabel.text = "LV " + heroProfile.Level;
        moneyLabel.text = "" + heroProfile.Money;
        starLabel.text = "" + ExpCalculator.GetAllStarFromLevelProfile(levelProfile);

        int s = 0;
        // Sprites fill in order from SpellsUseList, and missing or "null" entries get BlankNew.
        // For example, ["Fire","null"] with three sprites gives Fire, BlankNew, BlankNew.
        foreach (UISprite spr in spellSet) {
            if (s < heroProfile.SpellsUseList.Count && heroProfile.SpellsUseList[s] != "null") {
                spr.spriteName = heroProfile.SpellsUseList[s];
            } else {
                spr.spriteName = "BlankNew";
            }
            s++;
        }
    }

    public virtual void SetTexture(Texture2D tex) {
        showPicTexture.mainTexture = tex;
    }

    public virtual void SetBT(bool succeede, int delay) {
        lastDepthSendGiftButtn = ((UIWidget) sendGiftButton.gameObject.GetComponentInChildren(typeof(UIWidget))).depth;
        // Both the collider and the GameObject are turned off, so the button cannot be clicked
        // during the cooldown.
        sendGiftButton.GetComponent<Collider>().enabled = false;
        sendGiftButton.gameObject.SetActive(false);

        // A zero delay leaves the button hidden with no timer, and nothing in this class shows it
        // again.
        if (delay != 0) {
            countLabel.gameObject.SetActive(true);

            // Formats the time as m:ss; for example, 125 gives minutes 2 and seconds 5, shown as
            // "2:05".
            int minutes = delay/60;
            int seconds = delay - (minutes * 60);
            if (seconds > 9) {
                countLabel.text = minutes + ":"+ seconds;
            } else {
                countLabel.text = minutes + ":0"+ seconds;
            }
            
            countDelay = delay;
            // The first tick comes after one second, then one every second.
            InvokeRepeating("CountDelay", 1, 1);
        }
    }

    public virtual void CountDelay() {
        // Decrements before formatting, so the first tick after SetBT with a delay of 125 shows
        // "2:04".
        Debug.Log("[[inCountDelay]]" + --countDelay);
        int minutes = countDelay/60;
        int seconds = countDelay - (minutes * 60);
        if (seconds > 9) {
            countLabel.text = minutes + ":"+ seconds;
        } else {
            countLabel.text = minutes + ":0"+ seconds;
        }
    
        // Stops at exactly zero, re-showing the button with its collider back on and hiding the timer.
        if (countDelay == 0) {
            CancelInvoke("CountDelay");
            sendGiftButton.GetComponent<Collider>().enabled = true;
            sendGiftButton.gameObject.SetActive(true);
            countLabel.gameObject.SetActive(false);
            Debug.Log("CancelInvoke");
        }
    }

    public virtual void Start() {
        lastDepthCountLabel = 6;
        // countLabel is optional; when it is present it stays hidden until SetBT shows it.
        if (countLabel!=null) {
            countLabel.gameObject.SetActive(false);
            lastDepthCountLabel = 6;
        }
    }
}
