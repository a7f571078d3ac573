/*
 * Drives a spell screen where the hero's spell points are spent on four spell levels. Start loads
 * the saved profile into local copies of the points and levels, fills the labels and builds one
 * sub-spell button per configured spell entry. UpDownSpell, sent by the level buttons, moves one
 * point between the pool and a level, then refreshes labels, button states and the confirm button.
 * Changes stay in the local copies until SaveProfile writes them back to the hero and persists
 * them.
 */
using UnityEngine;
using System.Collections.Generic;

[System.Serializable]
public class SpellTabController : MonoBehaviour
{
	public GameObject spellTapPanelObj;
	public GameObject spellBTPF;
	
	/// <summary>
	/// Upper bound for each spell level; UpDownSpell refuses to raise a level past it.
	/// </summary>
	public int maxLvSpell = 100;
	
	public UILabel LvSpell1Label;
	public UILabel LvSpell2Label;
	public UILabel LvSpell3Label;
	public UILabel LvSpell4Label;
	
	public UILabel spellpointLabel;
	
	public UIButton levelSpell1UpBT;
	public UIButton levelSpell1DownBT;
	public UIButton levelSpell2UpBT;
	public UIButton levelSpell2DownBT;
	public UIButton levelSpell3UpBT;
	public UIButton levelSpell3DownBT;
	public UIButton levelSpell4UpBT;
	public UIButton levelSpell4DownBT;
	
	/// <summary>
	/// When false, SetSpellBT hides all four Down buttons, so points can be spent but not taken
	/// back.
	/// </summary>
	public bool needDownBT = true;
	
	public GameObject panelSubSpell1Obj;
	public GameObject panelSubSpell2Obj;
	public GameObject panelSubSpell3Obj;
	public GameObject panelSubSpell4Obj;
	
	public UIButton confirmBT;
	
	private int spellPoint;
	
	private int lvSpell1;
	private int lvSpell2;
	private int lvSpell3;
	private int lvSpell4;
	/// <summary>
	/// Config entries grouped by spell id as SetSubSpell walks the spell list.
	/// </summary>
	private List<Spell> spell1List = new List<Spell>();
	private List<Spell> spell2List = new List<Spell>();
	private List<Spell> spell3List = new List<Spell>();
	private List<Spell> spell4List = new List<Spell>();
	
	/// <summary>
	/// Per spell, maps the level at which a sub-spell unlocks, its SpellPoint value in the config,
	/// to that sub-spell's button.
	/// </summary>
	private Dictionary<int,SpellBTInfo> spell1LevelToSubSpellDic = new Dictionary<int,SpellBTInfo>();
	private Dictionary<int,SpellBTInfo> spell2LevelToSubSpellDic = new Dictionary<int,SpellBTInfo>();
	private Dictionary<int,SpellBTInfo> spell3LevelToSubSpellDic = new Dictionary<int,SpellBTInfo>();
	private Dictionary<int,SpellBTInfo> spell4LevelToSubSpellDic = new Dictionary<int,SpellBTInfo>();
	
	public void Awake (){
		// The confirm button starts disabled and is enabled only once the spell points or levels
		// differ from the saved profile.
		confirmBT.isEnabled = false;
	}
	
	// Use this for initialization
	public void Start (){
		DataManager.LoadProfile();
		
		spellPoint = DataManager.hero.SpellPoint;
		
		lvSpell1 = DataManager.hero.Spell1;
		lvSpell2 = DataManager.hero.Spell2;
		lvSpell3 = DataManager.hero.Spell3;
		lvSpell4 = DataManager.hero.Spell4;
		
		spellpointLabel.text = "SpellPoint: "+spellPoint;
		LvSpell1Label.text = lvSpell1+"";
		LvSpell2Label.text = lvSpell2+"";
		LvSpell3Label.text = lvSpell3+"";
		LvSpell4Label.text = lvSpell4+"";
		SetSpellBT();
		
		// The panel is switched on only while the sub-spell buttons are created and is hidden
		// again right after.
		spellTapPanelObj.SetActive(true);
		
		SetSubSpell();
		
		spellTapPanelObj.SetActive(false);
		
	}
	
	// Update is called once per frame
	public void Update (){
	}
	
	/// <summary>
	/// Each config entry is matched by lower-cased id to one of four panels, gets a new button from
	/// the prefab whose click messages go to this object, and is registered under its SpellPoint
	/// value; Dictionary.Add throws if two entries of one spell share that value.
	/// </summary>
	public void SetSubSpell (){
		GameObject panelSubSpellObj;
		Dictionary<int,SpellBTInfo> spell1Dic;
		
		GameObject subSpellBTObj;
		SpellBTInfo spellBTInfo;
		
		foreach(Spell spell in DataManager.spellConfig.spellList){
			panelSubSpellObj = null;
			spell1Dic = null;
			if(spell.Id.ToLower()=="spell1"){
				spell1List.Add(spell);
				panelSubSpellObj = panelSubSpell1Obj;
				spell1Dic = spell1LevelToSubSpellDic;
			}
			else if(spell.Id.ToLower()=="spell2"){
				spell2List.Add(spell);
				panelSubSpellObj = panelSubSpell2Obj;
				spell1Dic = spell2LevelToSubSpellDic;
			}
			else if(spell.Id.ToLower()=="spell3"){
				spell3List.Add(spell);
				panelSubSpellObj = panelSubSpell3Obj;
				spell1Dic = spell3LevelToSubSpellDic;
			}
			else if(spell.Id.ToLower()=="spell4"){
				spell4List.Add(spell);
				panelSubSpellObj = panelSubSpell4Obj;
				spell1Dic = spell4LevelToSubSpellDic;
			}
			subSpellBTObj = NGUITools.AddChild(panelSubSpellObj,spellBTPF);
				
			spellBTInfo = (SpellBTInfo)subSpellBTObj.GetComponent(typeof(SpellBTInfo));
			
			UIButtonMessage onClickEvt = (UIButtonMessage)subSpellBTObj.GetComponent(typeof(UIButtonMessage));
			onClickEvt.target = gameObject;
				
			spell1Dic.Add(spell.SpellPoint,spellBTInfo);
			
			((UIGrid)panelSubSpellObj.GetComponent(typeof(UIGrid))).repositionNow = true;
			
		} 
	}
	
	/// <summary>
	/// Parses both names: a parent named LvSpell1Label gives Substring(7, 13 - 7 - 5) = "1", and a
	/// button named ButtonUp gives Substring(6, 2) = "Up". Any button name other than that Up form
	/// is treated as Down.
	/// </summary>
	public void UpDownSpell (GameObject btObj  ){
		string currentSpell = btObj.transform.parent.name.Substring("LvSpell".Length 
		,  btObj.transform.parent.name.Length - "LvSpell".Length - "Label".Length);
		
		if(currentSpell =="1" ){
			if(btObj.name.Substring("Button".Length,btObj.name.Length-"Button".Length) == "Up"){
				if(spellPoint>0){
					if(lvSpell1<maxLvSpell){
						// The level is raised before the lookup, so going from 4 to 5 unlocks the
						// sub-spell keyed 5.
						lvSpell1++;
						spellPoint--;
						if(spell1LevelToSubSpellDic.ContainsKey(lvSpell1)){
							spell1LevelToSubSpellDic[lvSpell1].SetCanUse();
						}
					}
				}
			}
			else{
				if(lvSpell1 > 0){
					if(spell1LevelToSubSpellDic.ContainsKey(lvSpell1)){
						// Locking happens before the decrement, so the sub-spell keyed at the
						// level being left is the one locked; only spell 1 updates sub-spell
						// buttons.
						spell1LevelToSubSpellDic[lvSpell1].SetCantUse();
					}
					lvSpell1--;
					spellPoint++;
				}
			}
		}else if(currentSpell =="2" ){
			if(btObj.name.Substring("Button".Length,btObj.name.Length-"Button".Length) == "Up"){
				if(spellPoint>0){
					if(lvSpell2<maxLvSpell){
						lvSpell2++;
						spellPoint--;
					}
				}
			}
			else{
				if(lvSpell2 > 0){
					lvSpell2--;
					spellPoint++;
				}
			}
		}else if(currentSpell =="3" ){
			if(btObj.name.Substring("Button".Length,btObj.name.Length-"Button".Length) == "Up"){
				if(spellPoint>0){
					if(lvSpell3<maxLvSpell){
						lvSpell3++;
						spellPoint--;
					}
				}
			}
			else{
				if(lvSpell3 > 0){
					lvSpell3--;
					spellPoint++;
				}
			}
		}else if(currentSpell =="4" ){
			if(btObj.name.Substring("Button".Length,btObj.name.Length-"Button".Length) == "Up"){
				if(spellPoint>0){
					if(lvSpell4<maxLvSpell){
						lvSpell4++;
						spellPoint--;
					}
				}
			}
			else{
				if(lvSpell4 > 0){
					lvSpell4--;
					spellPoint++;
				}
			}
		}
		
		
		spellpointLabel.text = "SpellPoint: "+spellPoint;
		LvSpell1Label.text = lvSpell1+"";
		LvSpell2Label.text = lvSpell2+"";
		LvSpell3Label.text = lvSpell3+"";
		LvSpell4Label.text = lvSpell4+"";
		
		// Confirm is enabled while the points or any level differ from the saved hero, so moving a
		// point from one spell to another can be saved too.
		if(DataManager.hero.SpellPoint!=spellPoint || DataManager.hero.Spell1!=lvSpell1 || DataManager.hero.Spell2!=lvSpell2 || DataManager.hero.Spell3!=lvSpell3 || DataManager.hero.Spell4!=lvSpell4){
			confirmBT.isEnabled = true;
		}else{
			confirmBT.isEnabled = false;
		}
		
		
		
		// Re-evaluated after every change because the Up buttons depend on the remaining points
		// and the Down buttons on each level.
		SetSpellBT();
		
	}
	
	/// <summary>
	/// Copies the local values into the hero before DataManager.SaveProfile persists them; confirm
	/// is disabled because the screen now matches the saved hero.
	/// </summary>
	public void SaveProfile (){
		
		DataManager.hero.Spell1 = lvSpell1;
		DataManager.hero.Spell2 = lvSpell2;
		DataManager.hero.Spell3 = lvSpell3;
		DataManager.hero.Spell4 = lvSpell4;
		DataManager.hero.SpellPoint = spellPoint;
		
		DataManager.SaveProfile();
		
		confirmBT.isEnabled = false;
	}
	
	public void SetSpellBT (){
		// Up buttons depend only on remaining points, not on maxLvSpell, so a level at the cap
		// keeps an enabled Up button that UpDownSpell then ignores.
		if(spellPoint>0){
			levelSpell1UpBT.isEnabled = true;
			levelSpell2UpBT.isEnabled = true;
			levelSpell3UpBT.isEnabled = true;
			levelSpell4UpBT.isEnabled = true;
		}else{
			levelSpell1UpBT.isEnabled = false;
			levelSpell2UpBT.isEnabled = false;
			levelSpell3UpBT.isEnabled = false;
			levelSpell4UpBT.isEnabled = false;
		}
		
		if(!needDownBT){
			levelSpell1DownBT.gameObject.SetActive(false);
			levelSpell2DownBT.gameObject.SetActive(false);
			levelSpell3DownBT.gameObject.SetActive(false);
			levelSpell4DownBT.gameObject.SetActive(false);
		}else{
			if(lvSpell1>0){
				levelSpell1DownBT.isEnabled = true;
			}else{
				levelSpell1DownBT.isEnabled = false;
			}
			
			if(lvSpell2>0){
				levelSpell2DownBT.isEnabled = true;
			}else{
				levelSpell2DownBT.isEnabled = false;
			}
			
			if(lvSpell3>0){
				levelSpell3DownBT.isEnabled = true;
			}else{
				levelSpell3DownBT.isEnabled = false;
			}
			
			if(lvSpell4>0){
				levelSpell4DownBT.isEnabled = true;
			}else{
				levelSpell4DownBT.isEnabled = false;
			}
		}
		
	}
}
