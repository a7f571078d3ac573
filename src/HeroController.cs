/*
 * Runs the hero screen's equipment and spell tabs from the menu state reported by MenuController.
 * Start loads the profile, builds the equip and spell buttons and hides the panels. Each frame,
 * Update waits for the menu to enter "HERO" and for the camera's transition clip to end, then
 * opens the equip tab. ChangeTab swaps tabs by moving panels, after first asking SpellController
 * whether unsaved spell points need a save popup.
 */
using Boo.Lang.Runtime;
using System;
using System.Xml.Serialization;
using UnityEngine;
using UnityScript.Lang;
[Serializable]
public class HeroController : MonoBehaviour
{
    public UIImageButton equipBT;
    public UIImageButton spellBT;
    public EquipController equipController;
    public SpellController spellController;
    public GameObject showDeatailStat;
    public GameObject heroPanel;
    public GameObject heroPanel_2;
    public GameObject spellPanel_2;
    public PopupSpellSaveController spellSavePanel;
    private bool inHeroTab;
    /// <summary>
    /// Name of the last camera clip seen playing while in the "HERO" state; empty until one is
    /// seen.
    /// </summary>
    private string clipStr;
    
    public HeroController() {
        clipStr = string.Empty;
    }
    
    public virtual void Start() {
        DataManager.LoadProfile();
        equipBT.isEnabled = false;
        equipController.FindAndSetItemInBT();
        // This must run before any tab is shown, because SetShowSpellTab opens the first active
        // spell that SetSubSpell records.
        spellController.SetSubSpell();
        heroPanel.SetActive(false);
        heroPanel_2.SetActive(false);
        spellPanel_2.SetActive(false);
    }
    
    public virtual void StartHeroTab() {
        MoneyAndGemScript.EnabledMoneyAndGem(true);
        MoneyAndGemScript.SetMoneyAndGem();
        equipBT.isEnabled = false;
        spellBT.isEnabled = true;
        heroPanel.SetActive(true);
        heroPanel_2.SetActive(true);
        spellPanel_2.SetActive(true);
        equipController.SetShowEquipTab();
        spellController.SetCloseSpellTab();
        // The equip tab is shown, so the panels take the equip tab's places, as ChangeTab sets them.
        spellPanel_2.transform.localPosition = new Vector3(0, 10000, 0);
        heroPanel_2.transform.localPosition = new Vector3(0, 0, 0);
    }
    
    public virtual void Update() {
        // Entering: the state is "HERO" but the tab is not open yet. The chain below records which
        // transition clip is playing, and the tab opens on the first frame that clip has stopped.
        if (!inHeroTab && MenuController.GetState() == "HERO") {
            if (Camera.main.GetComponent<Animation>().IsPlaying("herotobase_n")) {
                clipStr = "herotobase_n";
            }
            else if (Camera.main.GetComponent<Animation>().IsPlaying("herotomap_n")) {
                clipStr = "herotomap_n";
            }
            else if (Camera.main.GetComponent<Animation>().IsPlaying("herotocity_n")) {
                clipStr = "herotocity_n";
            }
            else if (Camera.main.GetComponent<Animation>().IsPlaying("herotosocial_n")) {
                clipStr = "herotosocial_n";
            }
            // clipStr is not cleared on leaving, so on a later visit it still holds the previous
            // clip until another one is seen playing.
            if (clipStr != string.Empty) {
                if (((clipStr == "herotobase_n" && !Camera.main.GetComponent<Animation>().IsPlaying("herotobase_n")) || ((clipStr == "herotomap_n" && !Camera.main.GetComponent<Animation>().IsPlaying("herotomap_n")) || ((clipStr == "herotocity_n" && !Camera.main.GetComponent<Animation>().IsPlaying("herotocity_n")) || (clipStr == "herotosocial_n" && !Camera.main.GetComponent<Animation>().IsPlaying("herotosocial_n"))))) == true) {
                    StartHeroTab();
                    inHeroTab = true;
                }
            }
        }
        else if (inHeroTab && MenuController.GetState() != "HERO") {
            equipController.SetCloseEquipTab();
            heroPanel.SetActive(false);
            heroPanel_2.SetActive(false);
            spellPanel_2.SetActive(false);
            inHeroTab = false;
        }
    }
    
    public virtual void ChangeTab(GameObject btObj) {
        // If spell points changed and were not saved, the save popup gets this method and btObj as
        // its callback, and the switch waits for the player's answer.
        if (SpellController.CheckNeedToShowSaveBeforeChange(new GameObjectCallable(this.ChangeTab), btObj)) {
            return;
        }
        // The tab name is the button's object name after its "Button" prefix, so "ButtonSpell"
        // gives "Spell". Any other remaining name changes nothing.
        string tabName = btObj.name.Substring("Button".Length);
        if (tabName == "Equip") {
            equipController.SetShowEquipTab();
            spellController.SetCloseSpellTab();
            equipBT.isEnabled = false;
            spellBT.isEnabled = true;
            // A y of 10000 puts a panel far off screen while it stays active, so tabs are hidden
            // by position only.
            spellPanel_2.transform.localPosition = new Vector3(0, 10000, 0);
            heroPanel_2.transform.localPosition = new Vector3(0, 0, 0);
        }
        else if (tabName == "Spell") {
            equipController.SetCloseEquipTab();
            spellController.SetShowSpellTab();
            equipBT.isEnabled = true;
            spellBT.isEnabled = false;
            spellPanel_2.transform.localPosition = new Vector3(0, 0, 0);
            heroPanel_2.transform.localPosition = new Vector3(0, 10000, 0);
        }
    }
    
    public virtual void ShowDetailStat() {
        showDeatailStat.SetActive(true);
    }
    
    public virtual void HideDetailStat() {
        showDeatailStat.SetActive(false);
    }
    
    public virtual void Main() {
    }
}
