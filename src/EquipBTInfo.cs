/*
 * Represents one equipment slot button. It holds an item's id, slot position, price and
 * stat-upgrade text, shows the item sprite, and applies or removes the item's stats through a
 * StatController. SetInfo fills the slot and marks it usable when the hero owns the id, ResetInfo
 * empties it, and GetStatUpgrade parses the comma-separated upgrade text into a cached dictionary.
 * UpStat and DownStat parse the same text again on every call and push each stat to statControl,
 * updating isEquip only when the change targets the main slot.
 */
using UnityEngine;
using System.Collections.Generic;

[System.Serializable]
public class EquipBTInfo : MonoBehaviour {
    public GameObject noInBagObj;

    public UILabel label;
    public UISprite sprItem;

    public Item item;

    public string id;
    public string pos;
    public string statUpgrade;
    public string detail;

    public int money;
    public int gem;

    /// <summary>
    /// True once SetCanUse has run; SetInfo never clears it, only ResetInfo does.
    /// </summary>
    public bool has;
    public bool isEquip;
    public StatController statControl;
    public bool isMain;
    public bool clicked;
    public int setID = -1;
    public bool isSetItem;
    /// <summary>
    /// Cache for GetStatUpgrade; SetInfo and ResetInfo clear it so that the next call parses the
    /// new text instead of returning the previous item's stats.
    /// </summary>
    private Dictionary<string,float> statUpgradeDic = new Dictionary<string,float>();

    public virtual void Start() {
    }

    public virtual void Update() {
    }

    public virtual void SetInfo(string nId, string nPos, string nStatUpgrade, string nDetail, int nMoney, int nGem, int nSetID) {
        id = nId;
        pos = nPos;
        statUpgrade = nStatUpgrade;
        statUpgradeDic.Clear();
        detail = nDetail;
        money = nMoney;
        gem = nGem;
        setID = nSetID;
        // Main-slot buttons skip the ownership check. For other buttons the not-in-bag overlay is
        // hidden only when the hero's ItemsList contains this id, and an id that is not owned
        // leaves has and the overlay as they were.
        if (!isMain) {
            if (DataManager.hero.ItemsList.Contains(id)) {
                SetCanUse();
            }
        }
        // The sprite name is the item id itself.
        SetLabel(id);
    }

    /// <summary>
    /// Clears the slot; setID and isEquip keep their values.
    /// </summary>
    public virtual void ResetInfo() {
        id = string.Empty;
        pos = string.Empty;
        statUpgrade = string.Empty;
        statUpgradeDic.Clear();
        detail = string.Empty;
        money = 0;
        gem = 0;
        has = false;
        // An empty id makes SetLabel clear the sprite.
        SetLabel(id);
    }

    public virtual void SetCanUse() {
        // Hides the not-in-bag overlay and drops its sprite depth to -1; nothing in this class
        // turns it back on.
        noInBagObj.SetActive(false);
        ((noInBagObj.GetComponent(typeof(UISprite))) as UISprite).depth = -1;
        has = true;
    }

    public virtual void SetLabel(string str) {
        // Both the literal "null" and an empty id clear the sprite, so an empty slot shows no
        // icon.
        if (str != "null" && str != string.Empty) {
            sprItem.spriteName = str;
        } else {
            sprItem.spriteName = string.Empty;
        }
    }

    public virtual Dictionary<string,float> GetStatUpgrade() {
        // "null" and "NA" mean no upgrades and yield null rather than an empty dictionary, so
        // callers must handle null.
        if (statUpgrade == "null" || statUpgrade == "NA") {
            return null;
        } else if (statUpgradeDic.Count > 0) {
            return statUpgradeDic;
        } else {
            // Splits on commas into Key:value tokens; for example, "Hp:10,Atk:2.5" gives hp 10 and
            // atk 2.5. Tokens with unknown keys, or with a space before the key, are ignored.
            // float.Parse uses the current culture and throws on a bad number, and a key repeated
            // within one text throws from Dictionary.Add.
            string[] tempStat = statUpgrade.Split(","[0]);
            
            foreach (string up in tempStat) {
                float num = 0.0F;
                // The colon in each prefix keeps "Hp:" from matching "HpRegen:" tokens, so the
                // order of these checks does not change the result.
                if (up.StartsWith("Hp:")) {
                    num = float.Parse(up.Substring("Hp:".Length));
                    statUpgradeDic.Add("hp", num);
                } else if (up.StartsWith("Mana:")) {
                    num = float.Parse(up.Substring("Mana:".Length));
                    statUpgradeDic.Add("mn", num);
                } else if (up.StartsWith("Atk:")) {
                    num = float.Parse(up.Substring("Atk:".Length));
                    statUpgradeDic.Add("atk", num);
                } else if (up.StartsWith("Def:")) {
                    num = float.Parse(up.Substring("Def:".Length));
                    statUpgradeDic.Add("def", num);
                } else if (up.StartsWith("Move:")) {
                    num = float.Parse(up.Substring("Move:".Length));
                    statUpgradeDic.Add("move", num);
                } else if (up.StartsWith("Cast:")) {
                    num = float.Parse(up.Substring("Cast:".Length));
                    statUpgradeDic.Add("castspeed", num);
                } else if (up.StartsWith("Aspd:")) {
                    num = float.Parse(up.Substring("Aspd:".Length));
                    statUpgradeDic.Add("aspd", num);
                } else if (up.StartsWith("HpRegen:")) {
                    num = float.Parse(up.Substring("HpRegen:".Length));
                    statUpgradeDic.Add("hpre", num);
                } else if (up.StartsWith("MNRegen:")) {
                    num = float.Parse(up.Substring("MNRegen:".Length));
                    statUpgradeDic.Add("mnre", num);
                }
            }
            return statUpgradeDic;
        }
    }

    /// <summary>
    /// Parses the same text as GetStatUpgrade without using its cache, and passes each value with
    /// pos to statControl.UpStat; the last argument is the inverse of upInMain. "null" or "NA" skip
    /// the stat calls but still set isEquip, and isEquip is set only for a main-slot change and is
    /// left alone otherwise.
    /// </summary>
    public virtual void UpStat(bool upInMain) {
        if (statUpgrade != "null" && statUpgrade != "NA") {
            string[] tempStat = statUpgrade.Split(","[0]);
            
            foreach (string up in tempStat) {
                float num = 0.0F;
                if (up.StartsWith("Hp:")) {
                    num = float.Parse(up.Substring("Hp:".Length));
                    statControl.UpStat("hp", num, pos, !upInMain);
                } else if (up.StartsWith("Mana:")) {
                    num = float.Parse(up.Substring("Mana:".Length));
                    statControl.UpStat("mn", num, pos, !upInMain);
                } else if (up.StartsWith("Atk:")) {
                    num = float.Parse(up.Substring("Atk:".Length));
                    statControl.UpStat("atk", num, pos, !upInMain);
                } else if (up.StartsWith("Def:")) {
                    num = float.Parse(up.Substring("Def:".Length));
                    statControl.UpStat("def", num, pos, !upInMain);
                } else if (up.StartsWith("Move:")) {
                    num = float.Parse(up.Substring("Move:".Length));
                    statControl.UpStat("move", num, pos, !upInMain);
                } else if (up.StartsWith("Cast:")) {
                    num = float.Parse(up.Substring("Cast:".Length));
                    statControl.UpStat("castspeed", num, pos, !upInMain);
                } else if (up.StartsWith("Aspd:")) {
                    num = float.Parse(up.Substring("Aspd:".Length));
                    statControl.UpStat("aspd", num, pos, !upInMain);
                } else if (up.StartsWith("HpRegen:")) {
                    num = float.Parse(up.Substring("HpRegen:".Length));
                    statControl.UpStat("hpre", num, pos, !upInMain);
                } else if (up.StartsWith("MNRegen:")) {
                    num = float.Parse(up.Substring("MNRegen:".Length));
                    statControl.UpStat("mnRe", num, pos, !upInMain);
                }
            }
        }
        if (upInMain) {
            isEquip = true;
        }
    }

    /// <summary>
    /// Mirror of UpStat through statControl.DownStat, clearing isEquip only when downInMain is
    /// true. The values are re-read from the current statUpgrade and pos, so call it with the same
    /// text and position that UpStat used; otherwise it removes different amounts than were added.
    /// </summary>
    public virtual void DownStat(bool downInMain) {
        if (statUpgrade != "null" && statUpgrade != "NA") {
            string[] tempStat = statUpgrade.Split(","[0]);
            
            foreach (string up in tempStat) {
                float num = 0.0F;
                if (up.StartsWith("Hp:")) {
                    num = float.Parse(up.Substring("Hp:".Length));
                    statControl.DownStat("hp", num, pos, !downInMain);
                } else if (up.StartsWith("Mana:")) {
                    num = float.Parse(up.Substring("Mana:".Length));
                    statControl.DownStat("mn", num, pos, !downInMain);
                } else if (up.StartsWith("Atk:")) {
                    num = float.Parse(up.Substring("Atk:".Length));
                    statControl.DownStat("atk", num, pos, !downInMain);
                } else if (up.StartsWith("Def:")) {
                    num = float.Parse(up.Substring("Def:".Length));
                    statControl.DownStat("def", num, pos, !downInMain);
                } else if (up.StartsWith("Move:")) {
                    num = float.Parse(up.Substring("Move:".Length));
                    statControl.DownStat("move", num, pos, !downInMain);
                } else if (up.StartsWith("Cast:")) {
                    num = float.Parse(up.Substring("Cast:".Length));
                    statControl.DownStat("castspeed", num, pos, !downInMain);
                } else if (up.StartsWith("Aspd:")) {
                    num = float.Parse(up.Substring("Aspd:".Length));
                    statControl.DownStat("aspd", num, pos, !downInMain);
                } else if (up.StartsWith("HpRegen:")) {
                    num = float.Parse(up.Substring("HpRegen:".Length));
                    statControl.DownStat("hpre", num, pos, !downInMain);
                } else if (up.StartsWith("MNRegen:")) {
                    num = float.Parse(up.Substring("MNRegen:".Length));
                    statControl.DownStat("mnre", num, pos, !downInMain);
                }
            }
        }
        if (downInMain) {
            isEquip = false;
        }
    }
}
