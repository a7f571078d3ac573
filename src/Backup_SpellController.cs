/*
 * Lets the player spend hero spell points on four spells before saving them. SetSubSpell copies
 * the saved levels and points from DataManager.hero into local fields, then builds one sub-spell
 * button per configured spell under that spell's panel. UpgradeSpell changes only those local
 * copies and marks newly reached sub-spells as pending. SaveProfile writes the copies back and
 * saves. ResetSpellPoint reloads the saved values and reverts the pending sub-spells. The upgrade
 * buttons and the confirm button are re-enabled after each step from the local point count.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityScript.Lang;

[Serializable]
public class Backup_SpellController : MonoBehaviour
{

    /// <summary>
    /// Upper bound for each of the four spell levels; UpgradeSpell refuses any point that would
    /// raise a level past this value.
    /// </summary>
    public int maxLvSpell = 50;
    public HeroController mainHeroControl;
    public GameObject subSpellPF;
    public GameObject spellPanel;
    public UILabel spellpointLabel;
    public UILabel lvSpell1Label;
    public UILabel lvSpell2Label;
    public UILabel lvSpell3Label;
    public UILabel lvSpell4Label;
    public UIButton upgradeSpell1BT;
    public UIButton upgradeSpell2BT;
    public UIButton upgradeSpell3BT;
    public UIButton upgradeSpell4BT;
    public GameObject subSpell1Panel;
    public GameObject subSpell2Panel;
    public GameObject subSpell3Panel;
    public GameObject subSpell4Panel;
    public UIImageButton confirmBT;
    /// <summary>
    /// Working copies of the saved hero values. They drift from DataManager.hero while upgrades are
    /// pending and are only written back by SaveProfile.
    /// </summary>
    private int spellPoint;
    private int lvSpell1;
    private int lvSpell2;
    private int lvSpell3;
    private int lvSpell4;
    private int lvActiveSpell;
    private int lvPassiveSpell;
    private List<Spell> spell1List = new List<Spell>();
    private List<Spell> spell2List = new List<Spell>();
    private List<Spell> spell3List = new List<Spell>();
    private List<Spell> spell4List = new List<Spell>();
    /// <summary>
    /// Maps the configured SpellPoint value of each sub-spell to its button, so UpgradeSpell can
    /// find the sub-spell that opens exactly at a newly reached level.
    /// </summary>
    private Dictionary<int, SpellBTInfo> spell1LevelToSubSpellDic = new Dictionary<int, SpellBTInfo>();
    private Dictionary<int, SpellBTInfo> spell2LevelToSubSpellDic = new Dictionary<int, SpellBTInfo>();
    private Dictionary<int, SpellBTInfo> spell3LevelToSubSpellDic = new Dictionary<int, SpellBTInfo>();
    private Dictionary<int, SpellBTInfo> spell4LevelToSubSpellDic = new Dictionary<int, SpellBTInfo>();
    /// <summary>
    /// Sub-spell buttons reached by unsaved upgrades. SaveProfile confirms them and ResetSpellPoint
    /// reverts them, so both clear this list.
    /// </summary>
    private List<SpellBTInfo> subSpellUpList = new List<SpellBTInfo>();
    
    public virtual void Awake()
    {
        // Starts disabled because nothing differs from the saved profile yet.
        confirmBT.isEnabled = false;
    }

    public virtual void Start()
    {
    }

    public virtual void Update()
    {
    }

    public virtual void SetShowSpellTab()
    {
        spellPanel.SetActive(true);
    }

    public virtual void SetCloseSpellTab()
    {
        spellPanel.SetActive(false);
        // Closing the tab discards any unsaved upgrades.
        ResetSpellPoint();
    }

    public virtual void SetSubSpell()
    {
        // Reloads the local copies from the saved hero before the panels are filled.
        spellPoint = DataManager.hero.SpellPoint;
        lvActiveSpell = DataManager.hero.ActiveSpell;
        lvPassiveSpell = DataManager.hero.PassiveSpell;
        lvSpell1 = DataManager.hero.Spell1;
        lvSpell2 = DataManager.hero.Spell2;
        lvSpell3 = DataManager.hero.Spell3;
        lvSpell4 = DataManager.hero.Spell4;
        spellpointLabel.text = string.Empty + spellPoint;
        lvSpell1Label.text = lvSpell1 + string.Empty;
        lvSpell2Label.text = lvSpell2 + string.Empty;
        lvSpell3Label.text = lvSpell3 + string.Empty;
        lvSpell4Label.text = lvSpell4 + string.Empty;
        // Each config entry is sent by its lower-cased Id to one of the four spells' list, panel
        // and level map.
        foreach (object spellItem in DataManager.spellConfig.spellList)
        {
            Spell _spell = (Spell)spellItem;
            GameObject _panel = null;
            Dictionary<int, SpellBTInfo> _spell2levelDic = null;
            if (_spell.Id.ToLower() == "spell1")
            {
                spell1List.Add(_spell);
                _panel = subSpell1Panel;
                _spell2levelDic = spell1LevelToSubSpellDic;
            }
            else
            {
                if (_spell.Id.ToLower() == "spell2")
                {
                    spell2List.Add(_spell);
                    _panel = subSpell2Panel;
                    _spell2levelDic = spell2LevelToSubSpellDic;
                }
                else
                {
                    if (_spell.Id.ToLower() == "spell3")
                    {
                        spell3List.Add(_spell);
                        _panel = subSpell3Panel;
                        _spell2levelDic = spell3LevelToSubSpellDic;
                    }
                    else
                    {
                        if (_spell.Id.ToLower() == "spell4")
                        {
                            spell4List.Add(_spell);
                            _panel = subSpell4Panel;
                            _spell2levelDic = spell4LevelToSubSpellDic;
                        }
                    }
                }
            }
            // Every matched config entry adds a fresh prefab instance. The maps are never cleared,
            // so a second call would add the same keys again.
            GameObject _subspellPF = NGUITools.AddChild(_panel, subSpellPF);
            SpellBTInfo _subspellBTInfo = (SpellBTInfo)_subspellPF.GetComponent(typeof(SpellBTInfo));
            // Dictionary.Add throws on a duplicate key, so SpellPoint values must be unique within
            // each spell Id.
            _spell2levelDic.Add(_spell.SpellPoint, _subspellBTInfo);
            ((UIGrid)_panel.GetComponent(typeof(UIGrid))).repositionNow = true;
        }
        // Sets the upgrade buttons for the point count just loaded.
        SetSpellBT();
    }

    public virtual void SetSpellBT()
    {
        // All four buttons share one rule. They are enabled only while unspent local points
        // remain; the per-spell level cap is checked later, in UpgradeSpell.
        if (spellPoint > 0)
        {
            upgradeSpell1BT.isEnabled = true;
            upgradeSpell2BT.isEnabled = true;
            upgradeSpell3BT.isEnabled = true;
            upgradeSpell4BT.isEnabled = true;
        }
        else
        {
            upgradeSpell1BT.isEnabled = false;
            upgradeSpell2BT.isEnabled = false;
            upgradeSpell3BT.isEnabled = false;
            upgradeSpell4BT.isEnabled = false;
        }
    }

    public virtual void UpgradeSpell(GameObject btObj)
    {
        // The sender is matched by reference against each upgrade button's GameObject; an
        // unmatched object changes nothing but still refreshes the labels below.
        if (btObj == upgradeSpell1BT.gameObject)
        {
            // Both a spare point and room under maxLvSpell are required, so a click at the cap
            // spends nothing.
            if (spellPoint > 0 && lvSpell1 < maxLvSpell)
            {
                lvSpell1 = lvSpell1 + 1;
                spellPoint = spellPoint - 1;
                // Example: level 4 with 2 points and a sub-spell keyed 5. One click gives level 5
                // and 1 point, then that button is shown as usable and queued as pending.
                if (spell1LevelToSubSpellDic.ContainsKey(lvSpell1))
                {
                    spell1LevelToSubSpellDic[lvSpell1].SetShowCanUse();
                    subSpellUpList.Add(spell1LevelToSubSpellDic[lvSpell1]);
                }
            }
        }
        else
        {
            if (btObj == upgradeSpell2BT.gameObject)
            {
                if (spellPoint > 0 && lvSpell2 < maxLvSpell)
                {
                    lvSpell2 = lvSpell2 + 1;
                    spellPoint = spellPoint - 1;
                    if (spell2LevelToSubSpellDic.ContainsKey(lvSpell2))
                    {
                        spell2LevelToSubSpellDic[lvSpell2].SetShowCanUse();
                        subSpellUpList.Add(spell2LevelToSubSpellDic[lvSpell2]);
                    }
                }
            }
            else
            {
                if (btObj == upgradeSpell3BT.gameObject)
                {
                    if (spellPoint > 0 && lvSpell3 < maxLvSpell)
                    {
                        lvSpell3 = lvSpell3 + 1;
                        spellPoint = spellPoint - 1;
                        if (spell3LevelToSubSpellDic.ContainsKey(lvSpell3))
                        {
                            spell3LevelToSubSpellDic[lvSpell3].SetShowCanUse();
                            subSpellUpList.Add(spell3LevelToSubSpellDic[lvSpell3]);
                        }
                    }
                }
                else
                {
                    if (btObj == upgradeSpell4BT.gameObject)
                    {
                        if (spellPoint > 0 && lvSpell4 < maxLvSpell)
                        {
                            lvSpell4 = lvSpell4 + 1;
                            spellPoint = spellPoint - 1;
                            if (spell4LevelToSubSpellDic.ContainsKey(lvSpell4))
                            {
                                spell4LevelToSubSpellDic[lvSpell4].SetShowCanUse();
                                subSpellUpList.Add(spell4LevelToSubSpellDic[lvSpell4]);
                            }
                        }
                    }
                }
            }
        }
        lvSpell1Label.text = lvSpell1 + string.Empty;
        lvSpell2Label.text = lvSpell2 + string.Empty;
        lvSpell3Label.text = lvSpell3 + string.Empty;
        lvSpell4Label.text = lvSpell4 + string.Empty;
        spellpointLabel.text = string.Empty + spellPoint;
        // Each upgrade spends a point, so any difference from the saved point count means unsaved
        // changes exist.
        if (DataManager.hero.SpellPoint != spellPoint)
        {
            confirmBT.isEnabled = true;
        }
        else
        {
            confirmBT.isEnabled = false;
        }
        SetSpellBT();
    }

    public virtual void SaveProfile()
    {
        // Commits the local copies and persists them through DataManager.SaveProfile.
        DataManager.hero.Spell1 = lvSpell1;
        DataManager.hero.Spell2 = lvSpell2;
        DataManager.hero.Spell3 = lvSpell3;
        DataManager.hero.Spell4 = lvSpell4;
        DataManager.hero.SpellPoint = spellPoint;
        DataManager.SaveProfile();
        confirmBT.isEnabled = false;
        // Pending sub-spells move from the shown state to the confirmed state, and the list is
        // emptied so a later reset cannot revert them.
        foreach (object subSpellItem in subSpellUpList)
        {
            SpellBTInfo _subSpellBTInfo = (SpellBTInfo)subSpellItem;
            _subSpellBTInfo.SetCanUse();
        }
        subSpellUpList.Clear();
        SetSpellBT();
    }

    public virtual void ResetSpellPoint()
    {
        // Every upgrade lowers spellPoint, so a count equal to the saved one means nothing is
        // pending and there is nothing to undo.
        if (spellPoint == DataManager.hero.SpellPoint)
        {
            return;
        }
        lvSpell1 = DataManager.hero.Spell1;
        lvSpell2 = DataManager.hero.Spell2;
        lvSpell3 = DataManager.hero.Spell3;
        lvSpell4 = DataManager.hero.Spell4;
        spellPoint = DataManager.hero.SpellPoint;
        lvSpell1Label.text = lvSpell1 + string.Empty;
        lvSpell2Label.text = lvSpell2 + string.Empty;
        lvSpell3Label.text = lvSpell3 + string.Empty;
        lvSpell4Label.text = lvSpell4 + string.Empty;
        spellpointLabel.text = string.Empty + spellPoint;
        // Reverts each sub-spell that an unsaved upgrade had shown as usable.
        if (subSpellUpList.Count > 0)
        {
            foreach (object subSpellItem in subSpellUpList)
            {
                SpellBTInfo _subSpellBTInfo = (SpellBTInfo)subSpellItem;
                _subSpellBTInfo.SetCantUse();
            }
        }
        subSpellUpList.Clear();
        SetSpellBT();
    }
}
