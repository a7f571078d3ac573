/*
 * Lets the player spend spell points on active and passive spell levels, look at spells and buy
 * them with money or gems. Pending levels and points live in fields and are shown at once, while
 * DataManager.hero keeps the committed values. UpgradeSpell changes only the pending copy,
 * SaveProfile writes it to the profile and ResetSpellPoint discards it. A static instance set in
 * Awake lets static helpers compare the two copies for other screens. SetSubSpell builds the spell
 * buttons from the spell config and must run before a tab is shown.
 */
using System;
using Boo.Lang.Runtime;
using UnityScript.Lang;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public class SpellController : MonoBehaviour
{
	/// <summary>
	/// Highest level either spell level can reach through UpgradeSpell; the constructor sets it to
	/// 50.
	/// </summary>
	public int maxLvSpell;
	public HeroController mainHeroControl;
	public GameObject subSpellPF;
	public GameObject spellPanel;
	public GameObject spellDetailPanel;
	public UISprite spellShowSpr;
	public GameObject avtiveSpellPanel;
	public GameObject passiveSpellPanel;
	public UILabel spellpointLabel;
	public UILabel activeSpellLabel;
	public UILabel passiveSpellLabel;
	public UIImageButton upgradeActiveSpellBT;
	public UIImageButton upgradePassiveSpellBT;
	public GameObject fireSpellPanel;
	public GameObject waterSpellPanel;
	public GameObject thunderSpellPanel;
	public GameObject mixSpellPanel;
	public GameObject supportSpellPanel;
	public GameObject magicPowerPanel;
	public GameObject intPanel;
	public GameObject spellArealPanel;
	public UIImageButton confirmBT;
	public UILabel typeSpellLB;
	[NonSerialized]
	private static SpellController instance;
	/// <summary>
	/// Pending spell points. This differs from the hero's saved value exactly when an upgrade is
	/// unsaved, which is what CheckNeedToShowSaveBeforeChange tests.
	/// </summary>
	private int spellPoint;
	private int lvActiveSpell;
	private int lvPassiveSpell;
	private List<SpellBTInfo> activeSpellsList;
	private List<SpellBTInfo> passiveSpellsList;
	/// <summary>
	/// The first button added to each list in SetSubSpell; it is shown when that list's tab opens.
	/// </summary>
	private SpellBTInfo activeSpellStart;
	private SpellBTInfo passiveSpellStart;
	public UILabel detailSpellLabel;
	public UILabel requireSpellLabel;
	public UITextList requireSpellText;
	public UIImageButton buyMSpellBT;
	public UIImageButton buyGSpellBT;
	public UISprite haveScrollDownSpr;
	public UIScrollBar detailSpellScrollBar;
	/// <summary>
	/// The spell whose details are on screen, or null. ShowDetailSpell skips a button that is
	/// already selected.
	/// </summary>
	private SpellBTInfo selectSpell;
	/// <summary>
	/// -1 means the scroll state has not been read since the tab opened. Otherwise it holds 0 or 1,
	/// the last state CoroutineDetail applied.
	/// </summary>
	private float lastAlpha;

	public SpellController()
	{
		maxLvSpell = 50;
		activeSpellsList = new List<SpellBTInfo>();
		passiveSpellsList = new List<SpellBTInfo>();
		lastAlpha = -1;
	}

	public static void AddSlotSpell(string spellName, int spellIndex)
	{
		// spellIndex is 1-based. The loop pads the list with "null" placeholders until it has at
		// least spellIndex entries. For example, a list of one entry with spellIndex 3 gains two
		// placeholders, and index 2 then takes the spell.
		int num = 0;
		while (num < spellIndex) {
			if (num > DataManager.hero.SpellsUseList.Count - 1) {
				DataManager.hero.SpellsUseList.Add("null");
			}
			num++;
		}
		// A spell that is already in some slot is not placed a second time, but the profile is
		// still saved.
		if (DataManager.hero.SpellsUseList.Contains(spellName) == false) {
			DataManager.hero.SpellsUseList[spellIndex - 1] = spellName;
		}
		DataManager.SaveProfile();
	}
	
	public static void RemoveSlotSpell(string spellName)
	{
		if (DataManager.hero.SpellsUseList.Contains(spellName) == true) {
			// The slot keeps its place as a "null" placeholder instead of being removed, so the
			// other slots keep their positions.
			DataManager.hero.SpellsUseList[DataManager.hero.SpellsUseList.IndexOf(spellName)] = "null";
		}
		DataManager.SaveProfile();
	}
	
	public static bool CheckNeedToShowSaveBeforeChange(Boo.Lang.ICallable toCallback, GameObject btObj)
	{
		int result;
		// Only spell points are compared, because every pending upgrade spends a point.
		if (instance.spellPoint != DataManager.hero.SpellPoint) {
			// The popup gets the caller's callback and button so it can rerun the caller's change.
			// ResetSpellPoint is passed as the way to undo the pending edits.
			instance.mainHeroControl.spellSavePanel.ShowPopup(toCallback, btObj, new ActionCallable(instance.ResetSpellPoint));
			result = 1;
		}
		else {
			result = 0;
		}
		return result != 0;
	}
	
	public static void UpdateSpellPoint()
	{
		instance.spellPoint = DataManager.hero.SpellPoint;
	}
	
	public virtual void Awake()
	{
		instance = this;
		confirmBT.gameObject.SetActive(false);
		buyMSpellBT.gameObject.SetActive(false);
		buyGSpellBT.gameObject.SetActive(false);
	}
	
	public virtual void Start()
	{
	}
	
	public virtual void Update()
	{
		// The collider is on only when CoroutineDetail found the detail text long enough to
		// scroll. The scroll-down hint then hides once the bar reaches the bottom, at scroll value
		// 1.
		if (requireSpellText.textLabel.gameObject.GetComponent<Collider>().enabled == true) {
			if (detailSpellScrollBar.scrollValue >= 1) {
				haveScrollDownSpr.gameObject.SetActive(false);
			}
			else {
				haveScrollDownSpr.gameObject.SetActive(true);
			}
		}
	}
	
	public virtual void SetShowSpellTab()
	{
		spellPanel.SetActive(true);
		spellPanel.transform.localPosition = new Vector3(0, 0, 0);
		spellDetailPanel.transform.localPosition = new Vector3(0, 0, 0);
		avtiveSpellPanel.transform.localPosition = new Vector3(0, 0, 0);
		// The active list shows first, and the passive list is moved off screen.
		passiveSpellPanel.transform.localPosition = new Vector3(0, 10000, 0);
		mainHeroControl.spellSavePanel.SetClosePopup();
		// Resetting this makes the next CoroutineDetail read the scroll bar fresh.
		lastAlpha = -1;
		buyMSpellBT.gameObject.SetActive(false);
		buyGSpellBT.gameObject.SetActive(false);
		typeSpellLB.text = TextManager.GetText("NameActive");
		// activeSpellStart comes from SetSubSpell, which must already have run.
		ShowDetailSpell(activeSpellStart.gameObject);
	}
	
	public virtual void SetCloseSpellTab()
	{
		// The panel stays active and is only moved off screen.
		spellPanel.SetActive(true);
		spellPanel.transform.localPosition = new Vector3(0, 10000, 0);
		spellDetailPanel.transform.localPosition = new Vector3(0, 10000, 0);
	}
	
	public virtual void SetSubSpell()
	{
		// The pending values start equal to the saved ones, so no save is needed right after
		// building.
		spellPoint = DataManager.hero.SpellPoint;
		lvActiveSpell = DataManager.hero.ActiveSpell;
		lvPassiveSpell = DataManager.hero.PassiveSpell;
		spellpointLabel.text = RuntimeServices.op_Addition(string.Empty, spellPoint);
		activeSpellLabel.text = RuntimeServices.op_Addition(lvActiveSpell, string.Empty);
		passiveSpellLabel.text = RuntimeServices.op_Addition(lvPassiveSpell, string.Empty);
		// Each config spell is matched to a panel by its lowercase Id and to a list by its Type,
		// "Active" or "Passive".
		IEnumerator enumerator = UnityRuntimeServices.GetEnumerator(DataManager.spellConfig.spellList);
		while (enumerator.MoveNext()) {
			Spell spell = (Spell)RuntimeServices.Coerce(enumerator.Current, typeof(Spell));
			GameObject gameObject = null;
			List<SpellBTInfo> list = null;
			if (spell.Id.ToLower() == "fire") {
				gameObject = fireSpellPanel;
			}
			else if (spell.Id.ToLower() == "water") {
				gameObject = waterSpellPanel;
			}
			else if (spell.Id.ToLower() == "thunder") {
				gameObject = thunderSpellPanel;
			}
			else if (spell.Id.ToLower() == "mix") {
				gameObject = mixSpellPanel;
			}
			else if (spell.Id.ToLower() == "support") {
				gameObject = supportSpellPanel;
			}
			else if (spell.Id.ToLower() == "magicpower") {
				gameObject = magicPowerPanel;
			}
			else if (spell.Id.ToLower() == "int") {
				gameObject = intPanel;
			}
			else if (spell.Id.ToLower() == "spell") {
				gameObject = spellArealPanel;
			}
			if (spell.Type == "Active") {
				list = activeSpellsList;
			}
			else if (spell.Type == "Passive") {
				list = passiveSpellsList;
			}
			IEnumerator enumerator2 = UnityRuntimeServices.GetEnumerator(gameObject.transform);
			while (enumerator2.MoveNext()) {
				Transform transform = (Transform)RuntimeServices.Coerce(enumerator2.Current, typeof(Transform));
				// The first child still named with the "Spell" prefix is taken and renamed to the
				// spell's name. The next spell that shares this panel then takes the next free
				// child.
				if (transform.name.StartsWith("Spell")) {
					transform.name = spell.Name;
					UnityRuntimeServices.Update(enumerator, spell);
					UnityRuntimeServices.Update(enumerator2, transform);
					// The button component sits on the slot's child named "mainSubSpellPF".
					SpellBTInfo spellBTInfo = (SpellBTInfo)((Component)transform.transform.FindChild("mainSubSpellPF")).GetComponent(typeof(SpellBTInfo));
					UnityRuntimeServices.Update(enumerator2, transform);
					spellBTInfo.SetInfo(spell, this.gameObject);
					UnityRuntimeServices.Update(enumerator, spell);
					list.Add(spellBTInfo);
					if (list.Count == 1 && spell.Type == "Active") {
						activeSpellStart = spellBTInfo;
					}
					else if (list.Count == 1 && spell.Type == "Passive") {
						passiveSpellStart = spellBTInfo;
					}
					// Only one button is made per spell.
					break;
				}
			}
		}
		SetSpellBT();
	}
	
	public virtual void SetSpellBT()
	{
		// The buttons follow only the pending points; the level cap is checked in UpgradeSpell.
		if (spellPoint > 0) {
			upgradeActiveSpellBT.isEnabled = true;
			upgradePassiveSpellBT.isEnabled = true;
		}
		else {
			upgradeActiveSpellBT.isEnabled = false;
			upgradePassiveSpellBT.isEnabled = false;
		}
	}
	
	public virtual void ChangeTabSpell(GameObject btObj)
	{
		if (CheckNeedToShowSaveBeforeChange(new GameObjectCallable(this.ChangeTabSpell), btObj)) {
			return;
		}
		if (btObj.name.StartsWith("Passive")) {
			passiveSpellPanel.transform.localPosition = new Vector3(0, 0, 0);
			avtiveSpellPanel.transform.localPosition = new Vector3(0, 10000, 0);
			typeSpellLB.text = TextManager.GetText("NamePassive");
			ShowDetailSpell(passiveSpellStart.gameObject);
		}
		else if (btObj.name.StartsWith("Active")) {
			avtiveSpellPanel.transform.localPosition = new Vector3(0, 0, 0);
			passiveSpellPanel.transform.localPosition = new Vector3(0, 10000, 0);
			typeSpellLB.text = TextManager.GetText("NameActive");
			ShowDetailSpell(activeSpellStart.gameObject);
		}
	}
	
	public virtual void UpgradeSpell(GameObject btObj)
	{
		// Example: with 3 points and active level 49 of 50, one press gives level 50 and 2 points.
		// A second press changes nothing, because 50 is not below the cap.
		if (btObj == upgradeActiveSpellBT.gameObject) {
			if (spellPoint > 0 && lvActiveSpell < maxLvSpell) {
				lvActiveSpell++;
				spellPoint--;
			}
		}
		else if (btObj == upgradePassiveSpellBT.gameObject && spellPoint > 0 && lvPassiveSpell < maxLvSpell) {
			lvPassiveSpell++;
			spellPoint--;
		}
		activeSpellLabel.text = RuntimeServices.op_Addition(string.Empty, lvActiveSpell);
		passiveSpellLabel.text = RuntimeServices.op_Addition(string.Empty, lvPassiveSpell);
		spellpointLabel.text = RuntimeServices.op_Addition(string.Empty, spellPoint);
		// Here pending points only go down, so once Confirm is shown it stays until SaveProfile or
		// ResetSpellPoint hides it.
		if (DataManager.hero.SpellPoint != spellPoint) {
			confirmBT.gameObject.SetActive(true);
		}
		else {
			confirmBT.gameObject.SetActive(false);
		}
		SetSpellBT();
	}
	
	public virtual void SaveProfile()
	{
		// This commits the pending values, then rechecks every spell button and the selected
		// spell's buy buttons against the new profile.
		DataManager.hero.ActiveSpell = lvActiveSpell;
		DataManager.hero.PassiveSpell = lvPassiveSpell;
		DataManager.hero.SpellPoint = spellPoint;
		DataManager.SaveProfile();
		confirmBT.gameObject.SetActive(false);
		CheckAllSpell();
		SetSpellBT();
		CheckAndSetCanBuy();
	}
	
	public virtual void ResetSpellPoint()
	{
		// Restores the saved values and clears the selection and detail text. The save popup uses
		// this as its discard action.
		lvActiveSpell = DataManager.hero.ActiveSpell;
		lvPassiveSpell = DataManager.hero.PassiveSpell;
		spellPoint = DataManager.hero.SpellPoint;
		activeSpellLabel.text = RuntimeServices.op_Addition(lvActiveSpell, string.Empty);
		passiveSpellLabel.text = RuntimeServices.op_Addition(lvPassiveSpell, string.Empty);
		spellpointLabel.text = RuntimeServices.op_Addition(string.Empty, spellPoint);
		detailSpellLabel.text = string.Empty;
		requireSpellLabel.text = string.Empty;
		selectSpell = null;
		buyMSpellBT.gameObject.SetActive(false);
		buyGSpellBT.gameObject.SetActive(false);
		confirmBT.gameObject.SetActive(false);
		SetSpellBT();
	}
	
	public virtual void ShowDetailSpell(GameObject btObj)
	{
		// Clicking the spell that is already shown does nothing.
		if (selectSpell && btObj == selectSpell.gameObject) {
			return;
		}
		SpellBTInfo spellBTInfo = (SpellBTInfo)btObj.GetComponent(typeof(SpellBTInfo));
		// A dragged copy of a spell button points back to its main button, whose data is shown
		// instead.
		if (spellBTInfo.isSubSpellDrag) {
			spellBTInfo = spellBTInfo.mainSpellBTInfo;
		}
		if (spellBTInfo.canBuy == true) {
			buyMSpellBT.gameObject.SetActive(true);
			((UILabel)((Component)(UILabel)buyMSpellBT.gameObject.GetComponentInChildren(typeof(UILabel)))).text = RuntimeServices.op_Addition(spellBTInfo.spellInfo.CostMoney, string.Empty);
			buyGSpellBT.gameObject.SetActive(true);
			((UILabel)((Component)(UILabel)buyGSpellBT.gameObject.GetComponentInChildren(typeof(UILabel)))).text = RuntimeServices.op_Addition(spellBTInfo.spellInfo.CostGem, string.Empty);
		}
		else {
			buyMSpellBT.gameObject.SetActive(false);
			buyGSpellBT.gameObject.SetActive(false);
		}
		// The coroutine's first step waits briefly, so it reads the scroll bar after the labels
		// below have been filled with the new text.
		StartCoroutine("CoroutineDetail");
		spellBTInfo.SetDetailToLabel(detailSpellLabel, requireSpellText, haveScrollDownSpr);
		selectSpell = spellBTInfo;
		spellShowSpr.spriteName = selectSpell.spellInfo.Name;
	}
	
	public virtual void CheckAndSetCanBuy()
	{
		// With no selection, the buy buttons are left as they are.
		if (!selectSpell) {
			return;
		}
		if (selectSpell.canBuy == true) {
			buyMSpellBT.gameObject.SetActive(true);
			((UILabel)((Component)(UILabel)buyMSpellBT.gameObject.GetComponentInChildren(typeof(UILabel)))).text = RuntimeServices.op_Addition(selectSpell.spellInfo.CostMoney, string.Empty);
			buyGSpellBT.gameObject.SetActive(true);
			((UILabel)((Component)(UILabel)buyGSpellBT.gameObject.GetComponentInChildren(typeof(UILabel)))).text = RuntimeServices.op_Addition(selectSpell.spellInfo.CostGem, string.Empty);
		}
		else {
			buyMSpellBT.gameObject.SetActive(false);
			buyGSpellBT.gameObject.SetActive(false);
		}
	}
	
	public virtual IEnumerator CoroutineDetail()
	{
		yield return new WaitForSeconds(0.01f);
		// On the first read, an alpha below 1 counts as no scrolling needed, so the text collider
		// and hint are turned off. Later passes act only when the alpha crosses the last applied
		// state.
		if (lastAlpha == -1) {
			if (detailSpellScrollBar.alpha < 1) {
				requireSpellText.textLabel.gameObject.GetComponent<Collider>().enabled = false;
				haveScrollDownSpr.gameObject.SetActive(false);
				lastAlpha = 0;
			}
			else if (detailSpellScrollBar.alpha >= 1) {
				requireSpellText.textLabel.gameObject.GetComponent<Collider>().enabled = true;
				haveScrollDownSpr.gameObject.SetActive(true);
				lastAlpha = 1;
			}
		}
		else if (lastAlpha != -1 && detailSpellScrollBar.alpha < lastAlpha) {
			requireSpellText.textLabel.gameObject.GetComponent<Collider>().enabled = false;
			haveScrollDownSpr.gameObject.SetActive(false);
			lastAlpha = 0;
		}
		else if (lastAlpha != -1 && detailSpellScrollBar.alpha > lastAlpha) {
			requireSpellText.textLabel.gameObject.GetComponent<Collider>().enabled = true;
			haveScrollDownSpr.gameObject.SetActive(true);
			lastAlpha = 1;
		}
	}
	
	public virtual void buySpell(GameObject btObj)
	{
		if (btObj == buyGSpellBT.gameObject) {
			// If the player is short of gems or money, the in-app panel on the "_Controller"
			// object opens and nothing is bought.
			if (DataManager.hero.Gem < selectSpell.spellInfo.CostGem) {
				((InAppController)GameObject.Find("_Controller").GetComponent(typeof(InAppController))).OpenInAppPanel();
				return;
			}
			DataManager.hero.Gem = DataManager.hero.Gem - selectSpell.spellInfo.CostGem;
		}
		else if (btObj == buyMSpellBT.gameObject) {
			if (DataManager.hero.Money < selectSpell.spellInfo.CostMoney) {
				((InAppController)GameObject.Find("_Controller").GetComponent(typeof(InAppController))).OpenInAppPanel();
				return;
			}
			DataManager.hero.Money = DataManager.hero.Money - selectSpell.spellInfo.CostMoney;
		}
		// The spell is marked learned on its button and in the profile's SpellsList before saving.
		selectSpell.SetCanUse();
		DataManager.hero.SpellsList.Add(selectSpell.spellInfo.Name);
		StatManager.LogEvent(RuntimeServices.op_Addition("Learn - ", selectSpell.spellInfo.Name));
		buyMSpellBT.gameObject.SetActive(false);
		buyGSpellBT.gameObject.SetActive(false);
		DataManager.SaveProfile();
		SpellBTInfo spellBTInfo = selectSpell;
		// Clearing the selection before CheckAllSpell makes it skip its own redraw.
		// ShowDetailSpell below then redraws the bought spell instead of skipping it as already
		// selected.
		selectSpell = null;
		CheckAllSpell();
		ShowDetailSpell(spellBTInfo.gameObject);
		MoneyAndGemScript.SetMoneyAndGem();
	}
	
	public virtual void CheckAllSpell()
	{
		IEnumerator enumerator = UnityRuntimeServices.GetEnumerator(activeSpellsList);
		while (enumerator.MoveNext()) {
			SpellBTInfo spellBTInfo = (SpellBTInfo)RuntimeServices.Coerce(enumerator.Current, typeof(SpellBTInfo));
			// CheckSpell runs on every button in both lists.
			spellBTInfo.CheckSpell();
			UnityRuntimeServices.Update(enumerator, spellBTInfo);
		}
		IEnumerator enumerator2 = UnityRuntimeServices.GetEnumerator(passiveSpellsList);
		while (enumerator2.MoveNext()) {
			SpellBTInfo spellBTInfo2 = (SpellBTInfo)RuntimeServices.Coerce(enumerator2.Current, typeof(SpellBTInfo));
			spellBTInfo2.CheckSpell();
			UnityRuntimeServices.Update(enumerator2, spellBTInfo2);
		}
		if (selectSpell != null) {
			// Cleared first, as in buySpell, so ShowDetailSpell redraws the selected spell.
			GameObject selectObj = selectSpell.gameObject;
			selectSpell = null;
			ShowDetailSpell(selectObj);
			spellShowSpr.spriteName = selectSpell.spellInfo.Name;
		}
	}
	
	public virtual void Main()
	{
	}
}
