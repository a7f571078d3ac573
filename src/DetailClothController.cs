/*
 * Runs an equipment detail panel and a dress-up avatar preview for four slots: body, foot,
 * accessory and staff. Opening a single item or a set shows its name and description, then either
 * buy buttons or an equip/remove button. It also takes the stats of whatever is equipped in the
 * affected slots out of the preview, applies the shown item's stats and builds its model on the
 * avatar. Closing undoes those stat calls and rebuilds every slot from the equipped buttons or the
 * default models. BuyCloth, EquipCloth and RemoveCloth act on whatever item or set is shown and
 * save through DataManager. SetStartCloth must run before any model is built by id, because every
 * id lookup goes through the dictionaries it fills.
 */
using UnityEngine;
using System.Collections.Generic;

[System.Serializable]
public class DetailClothController : MonoBehaviour {
	
	
	/// <summary>
	/// Both labels are filled from TextManager: the name with the item id as key, and the
	/// description with "Desc" put in front of the id.
	/// </summary>
	public UILabel nameLabel;
	public UILabel detailLabel;
	
	/// <summary>
	/// The gem and money buttons are shown only while the shown item or set is not fully owned.
	/// BuyCloth tells them apart by whether the clicked GameObject's name starts with "Gem" or
	/// "Money".
	/// </summary>
	public UIImageButton gemBT;
	public UILabel gemLabel;
	
	public UIImageButton moneyBT;
	public UILabel moneyLabel;
	
	/// <summary>
	/// Equip and remove are shown one at a time. Remove appears when everything shown is equipped,
	/// and equip appears otherwise.
	/// </summary>
	public UIImageButton equipBT;
	public UIImageButton removeBT;
	
	public StatController statControl;
	/// <summary>
	/// The single item now shown in the panel, or null. OpenDetail compares a click against it so
	/// that a second click on the same button closes the panel.
	/// </summary>
	public EquipBTInfo currentItemBT;
	/// <summary>
	/// The button equipped in each slot, or null when the slot holds its default model.
	/// SetCurrentBT, EquipCloth and RemoveCloth change these, and ChangeToCurrentClothObj rebuilds
	/// the avatar from them.
	/// </summary>
	public EquipBTInfo currentBodyBT;
	public EquipBTInfo currentFootBT;
	public EquipBTInfo currentAccBT;
	public EquipBTInfo currentStaffBT;

	/// <summary>
	/// The price of the item or set being shown. It is set only when that item or set is not owned,
	/// read by BuyCloth, and reset to 0 after a purchase.
	/// </summary>
	int gemCost = 0;
	int moneyCost = 0;
	
	// Cloth
	public GameObject defaultAvatar;
	/// <summary>
	/// Parallel lists: the string at index i in clothStrList is the id of the prefab at index i in
	/// clothList. The same pairing holds for the foot, accessory and staff lists.
	/// </summary>
	public List<GameObject> clothList = new List<GameObject>();
	public List<string> clothStrList = new List<string>();
	/// <summary>
	/// Maps an item id to its prefab. SetStartCloth fills it, and EquipClothObject reads it when
	/// building a model by id.
	/// </summary>
	private Dictionary<string, GameObject> clothStrToClothDic = new Dictionary<string, GameObject>();
	
	//Foot
	public GameObject defaultFoot;
	public List<GameObject> footList = new List<GameObject>();
	public List<string> footStrList = new List<string>();
	private Dictionary<string, GameObject> footStrToFootDic = new Dictionary<string, GameObject>();
	
	//Accessory
	public GameObject defaultAcc;
	
	/// <summary>
	/// EquipClothObject looks this tag up with GameObject.FindGameObjectWithTag to find the object
	/// the accessory hangs under. The lookup is repeated after every body swap.
	/// </summary>
	public string accSocketTag = "Socket Acc";
	public List<GameObject> accList = new List<GameObject>();
	public List<string> accStrList = new List<string>();
	private Dictionary<string, GameObject> accStrToAccDic = new Dictionary<string, GameObject>();
	
	//Staff
	public GameObject defaultStaff;
	public string staffSocketTag = "Socket Staff";
	public List<GameObject> staffList = new List<GameObject>();
	public List<string> staffStrList = new List<string>();
	private Dictionary<string, GameObject> staffStrToStaffDic = new Dictionary<string, GameObject>();
	
	/// <summary>
	/// The live instances on the avatar, each replaced whenever its slot is rebuilt. The foot model
	/// is a direct child of avatarObj, while the staff and accessory sit under the objects found by
	/// the socket tags.
	/// </summary>
	public GameObject avatarObj = null;
	public GameObject footObj = null;
	public GameObject staffObj = null;
	public GameObject accObj = null;
	
	/// <summary>
	/// Keyed by "body", "foot", "staff" and "acc", each entry holds the same instance as the
	/// matching field. Each rebuild calls Remove before Add, so Add never meets an existing key.
	/// </summary>
	private Dictionary<string, GameObject> EquipmentDic = new Dictionary<string, GameObject>();
	
	/// <summary>
	/// The set now shown, or null. It starts as an empty list, and CloseDetail sets it to null. The
	/// animation choice in EquipClothObject tests it for null, not for emptiness.
	/// </summary>
	private List<EquipBTInfo> currentItemSetBT = new List<EquipBTInfo>();
	
	/// <summary>
	/// Builds the four id-to-prefab dictionaries from the parallel lists. Dictionary.Add throws on
	/// a repeated id. A prefab listed twice also gives a repeated key, because IndexOf returns its
	/// first index both times.
	/// </summary>
	public virtual void SetStartCloth() {
		foreach (GameObject btObj in clothList) {
			// For clothList [A, B] and clothStrList ["x", "y"], A gets index 0 and key "x", and B
			// gets index 1 and key "y".
			clothStrToClothDic.Add(clothStrList[clothList.IndexOf(btObj)], btObj);
		}
		foreach (GameObject footObj in footList) {
			footStrToFootDic.Add(footStrList[footList.IndexOf(footObj)], footObj);
		}
		foreach (GameObject accObj in accList) {
			accStrToAccDic.Add(accStrList[accList.IndexOf(accObj)], accObj);
		}
		foreach (GameObject staffObj in staffList) {
			staffStrToStaffDic.Add(staffStrList[staffList.IndexOf(staffObj)], staffObj);
		}
	}
	
	/// <summary>
	/// Registers an equipped button, for example when the equipment list is built. The button's id
	/// is compared with the ids saved on the hero to find which slot it fills.
	/// </summary>
	public virtual void SetCurrentBT (EquipBTInfo btCo) {
		
		// If the id matches none of the four saved ids, no slot field changes, but the stat calls
		// and the model build below still run.
		if (btCo.id == DataManager.hero.Body) { currentBodyBT = btCo; }
		else if (btCo.id == DataManager.hero.Foots) { currentFootBT = btCo; }
		else if (btCo.id == DataManager.hero.Acc) { currentAccBT = btCo; }
		else if (btCo.id == DataManager.hero.Staff) { currentStaffBT = btCo; }
		
		// Both stat variants are applied here. The false variant is the one the preview code adds
		// and removes, and the true variant is the one EquipCloth and RemoveCloth use.
		btCo.UpStat(false);
		btCo.UpStat(true);
		
		// Builds the model with no try-on animation. The id must be a key of the slot's
		// dictionary, or the lookup throws.
		EquipClothObject(btCo.pos, btCo.id, false);
	}
	
	/// <summary>
	/// Hides the panel and undoes the preview. Each shown item that is not equipped loses its
	/// preview stats, and the equipped item in the same slot gets its preview stats back. The
	/// avatar is then rebuilt from the equipped buttons.
	/// </summary>
	public virtual void CloseDetail () {
		// Returns early when the panel is already hidden, so the stat calls below cannot run twice
		// for one opening.
		if (gameObject.activeSelf == false) { return; }
		
		gameObject.SetActive(false);
		
		// An item that is equipped keeps its stats, because its own slot button is that same item.
		if (currentItemBT) {
			if (currentItemBT.isEquip == false) { currentItemBT.DownStat(false); }
			
			if (currentItemBT.isEquip == false) {
				if (currentBodyBT && currentItemBT.pos.ToLower() == "body") { currentBodyBT.UpStat(false); }
				else if (currentFootBT && currentItemBT.pos.ToLower() == "foot") { currentFootBT.UpStat(false); }
				else if (currentAccBT && currentItemBT.pos.ToLower() == "acc") { currentAccBT.UpStat(false); }
				else if (currentStaffBT && currentItemBT.pos.ToLower() == "staff") { currentStaffBT.UpStat(false); }
			}
		}
		
		// Here the slot checks are separate ifs rather than an else-if chain. Since each item has
		// one pos, at most one of them matches.
		if (currentItemSetBT != null && currentItemSetBT.Count > 0) {
			for (int index = 0; index < currentItemSetBT.Count; index++) {
				if (currentItemSetBT[index].isEquip == false) {
					currentItemSetBT[index].DownStat(false);
					
					if (currentBodyBT && currentItemSetBT[index].pos.ToLower() == "body") { currentBodyBT.UpStat(false); }
					if (currentFootBT && currentItemSetBT[index].pos.ToLower() == "foot") { currentFootBT.UpStat(false); }
					if (currentAccBT && currentItemSetBT[index].pos.ToLower() == "acc") { currentAccBT.UpStat(false); }
					if (currentStaffBT && currentItemSetBT[index].pos.ToLower() == "staff") { currentStaffBT.UpStat(false); }
				}
			}
		}
		
		// Both selections are cleared before the rebuild. ChangeToCurrentClothObj therefore builds
		// with no set shown, and later open calls start from nothing.
		currentItemBT = null;
		currentItemSetBT = null;
		ChangeToCurrentClothObj ();
	}
	
	/// <summary>
	/// Shows one item. It first undoes any earlier preview, then removes the stats of the equipped
	/// item in the same slot, fills the labels and buttons, applies the item's preview stats and
	/// builds its model with animation.
	/// </summary>
	public virtual void OpenDetail (EquipBTInfo btCo) {
		// Clicking the item already shown toggles the panel closed, and nothing else happens.
		if (btCo == currentItemBT) { CloseDetail(); }
		else {
			// A set shown before is taken back first, as closing the panel does.
			if (currentItemSetBT != null && currentItemSetBT.Count > 0) { CloseDetail(); }
			gameObject.SetActive(true);
		
			if (currentItemBT) {
				if (currentItemBT.isEquip == false) { currentItemBT.DownStat(false); }
				// A previous pick that was only tried on gives its slot's equipped item back to
				// the preview, as CloseDetail does.
				if (currentItemBT.isEquip == false) { 
					if (currentBodyBT && currentItemBT.pos.ToLower() == "body") { currentBodyBT.UpStat(false); }
					else if (currentFootBT && currentItemBT.pos.ToLower() == "foot") { currentFootBT.UpStat(false); }
					else if (currentAccBT && currentItemBT.pos.ToLower() == "acc") { currentAccBT.UpStat(false); }
					else if (currentStaffBT && currentItemBT.pos.ToLower() == "staff") { currentStaffBT.UpStat(false); }
				}
			}
			// The equipped item in the picked item's slot is taken out of the preview, so the
			// picked item's stats replace it rather than add to it. If the picked item is the
			// equipped one, its own stats are first removed here and then added back at the UpStat
			// call below.
			if (currentBodyBT && btCo.pos.ToLower() == "body") { currentBodyBT.DownStat(false); }
			else if (currentFootBT && btCo.pos.ToLower() == "foot") { currentFootBT.DownStat(false); }
			else if (currentAccBT && btCo.pos.ToLower() == "acc") { currentAccBT.DownStat(false); }
			else if (currentStaffBT && btCo.pos.ToLower() == "staff") { currentStaffBT.DownStat(false); }
			
			
			// For an owned item, equip or remove is offered depending on whether it is equipped,
			// and the buy buttons are hidden.
			if (btCo.has) {
				nameLabel.text = TextManager.GetText(btCo.id);
				detailLabel.text = TextManager.GetText("Desc" + btCo.id);
				
				if (btCo.isEquip) {
					equipBT.gameObject.SetActive(false);
					removeBT.gameObject.SetActive(true);
				}
				else {
					equipBT.gameObject.SetActive(true);
					removeBT.gameObject.SetActive(false);
				}
				
				gemBT.gameObject.SetActive(false);
				moneyBT.gameObject.SetActive(false);
			}
			else {
				nameLabel.text = TextManager.GetText(btCo.id);
				detailLabel.text = TextManager.GetText("Desc" + btCo.id);
				gemLabel.text = btCo.gem + string.Empty;
				moneyLabel.text = btCo.money + string.Empty;
				// The prices are kept in fields because BuyCloth gets only the clicked button, not
				// the item.
				gemCost = btCo.gem;
				moneyCost = btCo.money;
				
				moneyBT.gameObject.SetActive(true);
				gemBT.gameObject.SetActive(true);
				
				equipBT.gameObject.SetActive(false);
				removeBT.gameObject.SetActive(false);
			}
		
			// Applies the picked item's stats to the preview and then refreshes the full stat
			// display.
			btCo.UpStat(false);
			
			statControl.ShowAllStat();
			
			// This is set before the model is built. A later click on the same button then toggles
			// the panel closed, and BuyCloth and EquipCloth know which item to act on.
			currentItemBT = btCo;

			EquipClothObject(btCo.pos, btCo.id, true);
		}
	}
	
	
	/// <summary>
	/// Shows a whole set. btCo carries the set's name, price and summed bonus text, and itemInSet
	/// holds the buttons of its pieces. The pieces are previewed together.
	/// </summary>
	public virtual void OpenSetDetail (EquipBTInfo btCo, List<EquipBTInfo> itemInSet) {
		int index = 0;
		// The same list instance shown again closes the panel. The comparison is by reference, not
		// by contents.
		if (currentItemSetBT == itemInSet) { CloseDetail(); }
		else {
			int hp = 0;
			int mana = 0;
			int atk = 0;
			int def = 0;
			int move = 0;
			int cast = 0;
			int aspd = 0;
			int hpRegen = 0;
			int mnRegen = 0;

			// A single item shown before is taken back first, as closing the panel does, so that
			// buy, equip and remove act on the set.
			if (currentItemBT) { CloseDetail(); }
			gameObject.SetActive(true);
			
			
			// The set's bonus text is built only while btCo.detail is empty, so it is usually
			// computed once. If every sum stays at 0, nothing is appended, and it is computed
			// again on the next opening.
			if (btCo.detail == string.Empty) {
				//Bonus
				for (index = 0; index < itemInSet.Count; index++)
				{
					// Each piece's detail is split on spaces into tokens such as "Hp+20". An empty
					// token from a double space matches no stat name and is skipped. A token whose
					// name is not listed is also ignored.
					string[] detailList = (itemInSet[index]).detail.Split(" "[0]);
					for (int i = 0; i < detailList.Length; i++)
					{
						// Splitting "Atk+5" on '+' gives ["Atk", "5"]. A matching name with no '+'
						// after it makes index 1 throw, and a non-numeric value makes int.Parse
						// throw.
						string[] itemDetail = detailList[i].Split("+"[0]);
						if(itemDetail[0] == "Hp")
						{
							hp += int.Parse(itemDetail[1]);
						}
						else if(itemDetail[0] == "Mana")
						{
							mana += int.Parse(itemDetail[1]);
						}
						else if(itemDetail[0] == "Atk")
						{
							atk += int.Parse(itemDetail[1]);
						}
						else if(itemDetail[0] == "Def")
						{
							def += int.Parse(itemDetail[1]);
						}
						else if(itemDetail[0] == "Move")
						{
							move += int.Parse(itemDetail[1]);
						}
						else if(itemDetail[0] == "Cast")
						{
							cast += int.Parse(itemDetail[1]);
						}
						else if(itemDetail[0] == "Aspd")
						{
							aspd += int.Parse(itemDetail[1]);
						}
						else if(itemDetail[0] == "HpRegen")
						{
							hpRegen += int.Parse(itemDetail[1]);
						}
						else if(itemDetail[0] == "MNRegen")
						{
							mnRegen += int.Parse(itemDetail[1]);
						}
					}
				}
				
			   	// Only positive sums are written, in the order Hp, Mana, Atk, Def, Cast, Move,
			   	// Aspd, HpRegen, MNRegen. For example, pieces "Hp+20 Atk+5" and "Hp+10" give
			   	// "Hp+30 Atk+5 ", with a trailing space.
			   	if (hp > 0) {
					btCo.detail = btCo.detail + "Hp" + "+" + hp + " ";
				}
				if (mana > 0) {
					btCo.detail = btCo.detail + "Mana" + "+" + mana + " ";
				}
				if (atk > 0) {
					btCo.detail = btCo.detail + "Atk" + "+" + atk + " ";
				}
				if (def > 0) {
					btCo.detail = btCo.detail + "Def" + "+" + def + " ";
				}
				if (cast > 0) {
					btCo.detail = btCo.detail + "Cast" + "+" + cast + " ";
				}
				if (move > 0) {
					btCo.detail = btCo.detail + "Move" + "+" + move + " ";
				}
				if (aspd > 0) {
					btCo.detail = btCo.detail + "Aspd" + "+" + aspd + " ";
				}
				if (hpRegen > 0) {
					btCo.detail = btCo.detail + "HpRegen" + "+" + hpRegen + " ";
				}
				if (mnRegen > 0) {
					btCo.detail = btCo.detail + "MNRegen" + "+" + mnRegen + " ";
				}
				//Bonus END
			}
			
			if (currentItemSetBT != null && currentItemSetBT.Count > 0) {
				for (index = 0; index < currentItemSetBT.Count; index++) {
					// A previous set item that was only tried on gives its slot's equipped item
					// back to the preview, as CloseDetail does.
					if (currentItemSetBT[index].isEquip == false) {
						currentItemSetBT[index].DownStat(false);
						
						if (currentBodyBT && currentItemSetBT[index].pos.ToLower() == "body") { currentBodyBT.UpStat(false); }
						else if (currentFootBT && currentItemSetBT[index].pos.ToLower() == "foot") { currentFootBT.UpStat(false); }
						else if (currentAccBT && currentItemSetBT[index].pos.ToLower() == "acc") { currentAccBT.UpStat(false); }
						else if (currentStaffBT && currentItemSetBT[index].pos.ToLower() == "staff") { currentStaffBT.UpStat(false); }
					}
				}
			}
			// The equipped item in each slot the set uses is taken out of the preview. Slots the
			// set does not use keep theirs.
			for (index = 0; index < itemInSet.Count; index++) {
				if (currentBodyBT && itemInSet[index].pos.ToLower() == "body") { currentBodyBT.DownStat(false); }
				else if (currentFootBT && itemInSet[index].pos.ToLower() == "foot") { currentFootBT.DownStat(false); }
				else if (currentAccBT && itemInSet[index].pos.ToLower() == "acc") { currentAccBT.DownStat(false); }
				else if (currentStaffBT && itemInSet[index].pos.ToLower() == "staff") { currentStaffBT.DownStat(false); }
			}
			
			// The set counts as owned only when every piece is owned. With any piece missing, the
			// set's own price is offered.
			int itemHasCount = 0;
			for (index = 0; index < itemInSet.Count; index++) {
				if (itemInSet[index].has) {
					itemHasCount += 1;
				}
			}
			
			if (itemHasCount == itemInSet.Count) {
				nameLabel.text = TextManager.GetText(btCo.id);
				detailLabel.text = TextManager.GetText("Desc" + btCo.id);
				
				int itemEquipCount = 0;
				for (index = 0; index < itemInSet.Count; index++) {
					if (itemInSet[index].isEquip) {
						itemEquipCount += 1;
					}
				}
				
				// Remove is offered only when all pieces are equipped. Equipping a set that is
				// partly equipped goes through every piece again.
				if (itemEquipCount == itemInSet.Count) {
					equipBT.gameObject.SetActive(false);
					removeBT.gameObject.SetActive(true);
				}
				else {
					equipBT.gameObject.SetActive(true);
					removeBT.gameObject.SetActive(false);
				}
				gemBT.gameObject.SetActive(false);
				moneyBT.gameObject.SetActive(false);
			}
			else {
				nameLabel.text = TextManager.GetText(btCo.id);
				detailLabel.text = TextManager.GetText("Desc" + btCo.id);
				gemLabel.text = btCo.gem + string.Empty;
				moneyLabel.text = btCo.money + string.Empty;
				// The set's price comes from btCo, not from the sum of the pieces' prices.
				gemCost = btCo.gem;
				moneyCost = btCo.money;
				
				moneyBT.gameObject.SetActive(true);
				gemBT.gameObject.SetActive(true);
				
				equipBT.gameObject.SetActive(false);
				removeBT.gameObject.SetActive(false);
			}
			
			
			// This is assigned before the models are built. Because the field is not null,
			// EquipClothObject plays "TryNewSet" after each piece instead of the per-slot
			// triggers.
			currentItemSetBT = itemInSet;
			for (index = 0; index < itemInSet.Count; index++) {
				itemInSet[index].UpStat(false);
				statControl.ShowAllStat();
				EquipClothObject(itemInSet[index].pos, itemInSet[index].id, true);
			}
		}
	}
	
	
	
	/// <summary>
	/// Charges the currency of the clicked button, then gives the shown item, or every piece of the
	/// shown set, to the hero and saves the profile.
	/// </summary>
	public virtual void BuyCloth (GameObject btObj) {
		if (btObj.name.StartsWith("Gem")) {
			// With too little of the currency, the in-app purchase panel found on "_Controller" is
			// opened, and the method returns before anything is charged or granted.
			if (DataManager.hero.Gem < gemCost) {
				GameObject.Find("_Controller").GetComponent<InAppController>().OpenInAppPanel();
				return;
			}
			DataManager.hero.Gem -= gemCost;
		}
		else if (btObj.name.StartsWith ("Money")) {
			if (DataManager.hero.Money < moneyCost) {
				GameObject.Find("_Controller").GetComponent<InAppController>().OpenInAppPanel();
				return;
			}
			
			DataManager.hero.Money -= moneyCost;
		}
		
		// Refreshes the shown money and gem amounts after the deduction.
		MoneyAndGemScript.SetMoneyAndGem();

		// A single item takes precedence. In the set branch, every id in the set is added to the
		// hero's item list.
		if (currentItemBT != null) {
			DataManager.hero.ItemsList.Add(currentItemBT.id);
			
			currentItemBT.SetCanUse();
			StatManager.LogEvent("Buy " + currentItemBT.id);
		}
		else if (currentItemSetBT != null) {
			for (int index = 0; index < currentItemSetBT.Count; index++) {
				DataManager.hero.ItemsList.Add(currentItemSetBT[index].id);
				
				currentItemSetBT[index].SetCanUse();
				StatManager.LogEvent("Buy " + currentItemSetBT[index].id);
			}
		}
		
		// The profile is saved once, after all ids are added.
		DataManager.SaveProfile();
		
		// The prices are cleared so that a later purchase cannot reuse them.
		gemCost = 0;
		moneyCost = 0;
			
		// The bought item is not equipped, so the equip button replaces the buy buttons.
		equipBT.gameObject.SetActive(true);
		gemBT.gameObject.SetActive(false);
		moneyBT.gameObject.SetActive(false);
	}
	
	/// <summary>
	/// Makes the shown item, or each piece of the shown set, the equipped button of its slot. The
	/// old holder loses its stats and the new one gains them with the true variant, the model is
	/// rebuilt with animation, and the choice is saved.
	/// </summary>
	public virtual void EquipCloth () {
		if (currentItemBT != null) {
			if (currentItemBT.pos.ToLower() == "body") {
				// The item it replaces loses its equipped stats before the slot field is
				// reassigned.
				if (currentBodyBT != null) { currentBodyBT.DownStat(true); }
				currentBodyBT = currentItemBT;
				EquipClothObject(currentBodyBT.pos, currentBodyBT.id, true);
			}
			else if (currentItemBT.pos.ToLower() == "foot") {
				if (currentFootBT != null) { currentFootBT.DownStat(true); }
				currentFootBT = currentItemBT;
				EquipClothObject(currentFootBT.pos, currentFootBT.id, true);
			}
			else if (currentItemBT.pos.ToLower() == "acc") {
				if (currentAccBT != null) { currentAccBT.DownStat(true); }
				currentAccBT = currentItemBT;
				EquipClothObject(currentAccBT.pos, currentAccBT.id, true);
			}
			else if (currentItemBT.pos.ToLower() == "staff") {
				if (currentStaffBT != null) { currentStaffBT.DownStat(true); }
				currentStaffBT = currentItemBT;
				EquipClothObject(currentStaffBT.pos, currentStaffBT.id, true);
			}
			// The item's preview stats from OpenDetail stay applied. CloseDetail does not remove
			// them, because isEquip is checked there.
			currentItemBT.UpStat(true);
			
			statControl.ShowStat();
			
			// Writes the id into the hero's field for this slot and saves the profile.
			SaveClothProfile(currentItemBT.pos, currentItemBT.id);
			
			equipBT.gameObject.SetActive(false);
			removeBT.gameObject.SetActive(true);
		}
		else if (currentItemSetBT != null) {
			
			// Each piece is handled as a single item would be. That includes saving the profile
			// once per piece.
			for (int index = 0; index < currentItemSetBT.Count; index++) {
				if (currentItemSetBT[index].pos.ToLower() == "body") {
					if (currentBodyBT != null) { currentBodyBT.DownStat(true); }
					currentBodyBT = currentItemSetBT[index];
					EquipClothObject(currentBodyBT.pos, currentBodyBT.id, true);
				}
				else if (currentItemSetBT[index].pos.ToLower() == "foot") {
					if (currentFootBT != null) { currentFootBT.DownStat(true); }
					currentFootBT = currentItemSetBT[index];
					EquipClothObject(currentFootBT.pos, currentFootBT.id, true);
				}
				else if (currentItemSetBT[index].pos.ToLower() == "acc") {
					if (currentAccBT != null) { currentAccBT.DownStat(true); }
					currentAccBT = currentItemSetBT[index];
					EquipClothObject(currentAccBT.pos, currentAccBT.id, true);
				}
				else if (currentItemSetBT[index].pos.ToLower() == "staff") {
					if (currentStaffBT != null) { currentStaffBT.DownStat(true); }
					currentStaffBT = currentItemSetBT[index];
					EquipClothObject(currentStaffBT.pos, currentStaffBT.id, true);
				}
				currentItemSetBT[index].UpStat(true);
				
				statControl.ShowStat();
				SaveClothProfile(currentItemSetBT[index].pos, currentItemSetBT[index].id);
				
				equipBT.gameObject.SetActive(false);
				removeBT.gameObject.SetActive(true);
			}
		}
	}
	
	/// <summary>
	/// Takes the shown item, or each equipped piece of the shown set, out of its slot. The default
	/// model is rebuilt in its place, and the string "null" is saved as that slot's id. The body,
	/// foot, staff and acc branches repeat the steps of EquipClothObject, using the default
	/// prefabs.
	/// </summary>
	public virtual void RemoveCloth () {
		GameObject currentBodyObj = null;
		GameObject currentFootObj = null;
		GameObject currentStaffObj = null;
		GameObject currentAccObj = null;
		Vector3 oldStaffScale = new Vector3();
		Quaternion oldStaffRot = new Quaternion();
		Vector3 oldStaffPos = new Vector3();
		
		if (currentItemBT != null) {
			
			// The item is compared by reference with each slot's equipped button, so only the slot
			// that actually holds it is cleared.
			if (currentItemBT == currentBodyBT) {
				currentBodyBT.DownStat(true);
				currentBodyBT = null;
				
				currentBodyObj = avatarObj;
				
				// Swaps in the default body under the same parent as the old one. The old body is
				// destroyed only after its children have been moved off it.
				EquipmentDic.Remove("body");
				EquipmentDic.Add("body", NGUITools.AddChild(avatarObj.transform.parent.gameObject, defaultAvatar));
				
				// Setting transform.parent keeps the world pose and changes the local one, so the
				// staff's local values are recorded first and written back after it is moved to
				// the new socket.
				oldStaffScale = staffObj.transform.localScale;
				oldStaffRot = staffObj.transform.localRotation;
				oldStaffPos = staffObj.transform.localPosition;
				avatarObj = EquipmentDic["body"];
				footObj.transform.parent = avatarObj.transform;
				staffObj.transform.parent = avatarObj.transform;
				accObj.transform.parent = avatarObj.transform;
			
				avatarObj.GetComponent<Animator>().SetTrigger("TryNewCloth");
				footObj.GetComponent<Animator>().SetTrigger("TryNewCloth");
				
				// DestroyImmediate removes the old body at once. The tag searches below therefore
				// find only the sockets of the new body, whereas Destroy would leave the old one
				// in the scene until the end of the frame.
				DestroyImmediate(currentBodyObj);
				
				// The staff and accessory are moved from the avatar root into the sockets found by
				// tag on the new body.
				currentStaffObj = GameObject.FindGameObjectWithTag(staffSocketTag);
				staffObj.transform.parent = currentStaffObj.transform;
				currentAccObj = GameObject.FindGameObjectWithTag(accSocketTag);
				accObj.transform.parent = currentAccObj.transform;
				
				staffObj.transform.localScale = oldStaffScale;
				staffObj.transform.localRotation = oldStaffRot;
				staffObj.transform.localPosition = oldStaffPos;
				
				// The accessory takes the default accessory prefab's local pose rather than
				// keeping its own.
				accObj.transform.localScale = defaultAcc.transform.localScale;
				accObj.transform.localRotation = defaultAcc.transform.localRotation;
				accObj.transform.localPosition = defaultAcc.transform.localPosition;
				
			}
			else if (currentItemBT == currentFootBT) {
				currentFootBT.DownStat(true);
				currentFootBT = null;
				
				currentFootObj = footObj;
				
				EquipmentDic.Remove("foot");
				// The default foot is added directly under the current avatar, not under a socket.
				EquipmentDic.Add("foot", NGUITools.AddChild(avatarObj, defaultFoot));
				
				footObj = EquipmentDic["foot"];
				
				avatarObj.GetComponent<Animator>().SetTrigger("TryNewBoots");
				footObj.GetComponent<Animator>().SetTrigger("TryNewBoots");
				
				Destroy(currentFootObj);
			}
			else if (currentItemBT == currentStaffBT) {
				currentStaffBT.DownStat(true);
				currentStaffBT = null;
				
				currentStaffObj = staffObj;
				
				EquipmentDic.Remove("staff");
				
				// currentBodyObj is reused here to hold the staff socket.
				currentBodyObj = GameObject.FindGameObjectWithTag(staffSocketTag);
				EquipmentDic.Add("staff", NGUITools.AddChild(currentBodyObj, defaultStaff));
				
				staffObj = EquipmentDic["staff"];
				
				staffObj.transform.localScale = defaultStaff.transform.localScale;
				staffObj.transform.localRotation = defaultStaff.transform.localRotation;
				staffObj.transform.localPosition = defaultStaff.transform.localPosition;
				
				avatarObj.GetComponent<Animator>().SetTrigger("TryNewStaff");
				footObj.GetComponent<Animator>().SetTrigger("TryNewStaff");
				
				Destroy(currentStaffObj);
			}
			else if (currentItemBT == currentAccBT) {
				currentAccBT.DownStat(true);
				currentAccBT = null;
				
				currentAccObj = accObj;
				
				EquipmentDic.Remove("acc");
				
				currentBodyObj = GameObject.FindGameObjectWithTag(accSocketTag);
				EquipmentDic.Add("acc", NGUITools.AddChild(currentBodyObj, defaultAcc));
				
				accObj = EquipmentDic["acc"];
				
				accObj.transform.localScale = defaultAcc.transform.localScale;
				accObj.transform.localRotation = defaultAcc.transform.localRotation;
				accObj.transform.localPosition = defaultAcc.transform.localPosition;
				
				avatarObj.GetComponent<Animator>().SetTrigger("TryNewAcc");
				footObj.GetComponent<Animator>().SetTrigger("TryNewAcc");
				
				Destroy(currentAccObj);
			}
		
		
			// The string "null" marks an empty slot in the saved profile.
			SaveClothProfile(currentItemBT.pos, "null");
		}
		else if (currentItemSetBT != null) {
			// In the set branch, the per-slot triggers are not played. "TryNewSet" is triggered
			// once for each piece instead.
			for (int index = 0; index < currentItemSetBT.Count; index++) {
				if (currentItemSetBT[index] == currentBodyBT) {
					currentBodyBT.DownStat(true);
					currentBodyBT = null;
					
					currentBodyObj = avatarObj;
					
					EquipmentDic.Remove("body");
					EquipmentDic.Add("body", NGUITools.AddChild(avatarObj.transform.parent.gameObject, defaultAvatar));
					
					oldStaffScale = staffObj.transform.localScale;
					oldStaffRot = staffObj.transform.localRotation;
					oldStaffPos = staffObj.transform.localPosition;
					avatarObj = EquipmentDic["body"];
					footObj.transform.parent = avatarObj.transform;
					staffObj.transform.parent = avatarObj.transform;
					accObj.transform.parent = avatarObj.transform;
					
					DestroyImmediate(currentBodyObj);
					
					currentStaffObj = GameObject.FindGameObjectWithTag(staffSocketTag);
					staffObj.transform.parent = currentStaffObj.transform;
					currentAccObj = GameObject.FindGameObjectWithTag(accSocketTag);
					accObj.transform.parent = currentAccObj.transform;
					
					
					staffObj.transform.localScale = oldStaffScale;
					staffObj.transform.localRotation = oldStaffRot;
					staffObj.transform.localPosition = oldStaffPos;
					
					accObj.transform.localScale = defaultAcc.transform.localScale;
					accObj.transform.localRotation = defaultAcc.transform.localRotation;
					accObj.transform.localPosition = defaultAcc.transform.localPosition;
					
				}
				else if (currentItemSetBT[index] == currentFootBT) {
					currentFootBT.DownStat(true);
					currentFootBT = null;
					
					currentFootObj = footObj;
					
					EquipmentDic.Remove("foot");
					EquipmentDic.Add("foot", NGUITools.AddChild(avatarObj, defaultFoot));
					
					footObj = EquipmentDic["foot"];
					
					Destroy(currentFootObj);
				}
				else if (currentItemSetBT[index] == currentStaffBT) {
					currentStaffBT.DownStat(true);
					currentStaffBT = null;
					
					currentStaffObj = staffObj;
					
					EquipmentDic.Remove("staff");
					
					currentBodyObj = GameObject.FindGameObjectWithTag(staffSocketTag);
					EquipmentDic.Add("staff", NGUITools.AddChild(currentBodyObj, defaultStaff));
					
					staffObj = EquipmentDic["staff"];
					
					staffObj.transform.localScale = defaultStaff.transform.localScale;
					staffObj.transform.localRotation = defaultStaff.transform.localRotation;
					staffObj.transform.localPosition = defaultStaff.transform.localPosition;
					
					Destroy(currentStaffObj);
				}
				else if (currentItemSetBT[index] == currentAccBT) {
					currentAccBT.DownStat(true);
					currentAccBT = null;
					
					currentAccObj = accObj;
					
					EquipmentDic.Remove("acc");
					
					currentBodyObj = GameObject.FindGameObjectWithTag(accSocketTag);
					EquipmentDic.Add("acc", NGUITools.AddChild(currentBodyObj, defaultAcc));
					
					accObj = EquipmentDic["acc"];
					
					accObj.transform.localScale = defaultAcc.transform.localScale;
					accObj.transform.localRotation = defaultAcc.transform.localRotation;
					accObj.transform.localPosition = defaultAcc.transform.localPosition;
					
					Destroy(currentAccObj);
				}
			
			avatarObj.GetComponent<Animator>().SetTrigger("TryNewSet");
			footObj.GetComponent<Animator>().SetTrigger("TryNewSet");
				
				SaveClothProfile(currentItemSetBT[index].pos, "null");
			}
		}
		
		
		equipBT.gameObject.SetActive(true);
		removeBT.gameObject.SetActive(false);
	}

	
	/// <summary>
	/// Stores an id in the hero's field for the slot named by pos, compared without regard to case,
	/// and then saves the profile. An unknown pos changes no field but still saves.
	/// </summary>
	public virtual void SaveClothProfile (string pos, string id) {
		
		if (pos.ToLower() == "body") {
			DataManager.hero.Body = id;
		}
		else if (pos.ToLower() == "foot") {
			DataManager.hero.Foots = id;
		}
		else if (pos.ToLower() == "acc") {
			DataManager.hero.Acc = id;
		}
		else if (pos.ToLower() == "staff") {
			DataManager.hero.Staff = id;
		}
		
		DataManager.SaveProfile();
	}
	
	/// <summary>
	/// Replaces the model in one slot with a new instance of the prefab stored under id. The prefab
	/// is added with NGUITools.AddChild, the old instance is destroyed, and a try-on animation can
	/// be played. The id must be a key of that slot's dictionary, or the lookup throws.
	/// </summary>
	public virtual void EquipClothObject (string pos, string id, bool playAnimation) {
		GameObject currentStaffObj = null;
		GameObject currentAccObj = null;
		if (pos.ToLower() == "body") {
			GameObject currentBodyObj = avatarObj;
			
			// For the body, the new avatar is added under the old avatar's parent. The foot, staff
			// and accessory are moved onto it before the old avatar is destroyed, so they survive
			// the swap.
			EquipmentDic.Remove("body");
			EquipmentDic.Add("body", NGUITools.AddChild(avatarObj.transform.parent.gameObject, clothStrToClothDic[id]));
			
			// The staff's local pose is recorded because reparenting keeps its world pose. It is
			// restored once the staff sits in the new socket.
			Vector3 oldStaffScale = staffObj.transform.localScale;
			Quaternion oldStaffRot = staffObj.transform.localRotation;
			Vector3 oldStaffPos = staffObj.transform.localPosition;
			avatarObj = EquipmentDic["body"];
			footObj.transform.parent = avatarObj.transform;
			staffObj.transform.parent = avatarObj.transform;
			accObj.transform.parent = avatarObj.transform;
			
			
			// Per-slot triggers play only when no set is shown. With a set, the single "TryNewSet"
			// trigger at the end is used instead.
			if (playAnimation && currentItemSetBT == null) {
				avatarObj.GetComponent<Animator>().SetTrigger("TryNewCloth");
				footObj.GetComponent<Animator>().SetTrigger("TryNewCloth");
			}
			
			
			// The old body must be gone before the socket searches below. DestroyImmediate ensures
			// this, whereas Destroy waits until the end of the frame.
			DestroyImmediate(currentBodyObj);
			
			currentStaffObj = GameObject.FindGameObjectWithTag(staffSocketTag);
			staffObj.transform.parent = currentStaffObj.transform;
			currentAccObj = GameObject.FindGameObjectWithTag(accSocketTag);
			accObj.transform.parent = currentAccObj.transform;
			
			staffObj.transform.localScale = oldStaffScale;
			staffObj.transform.localRotation = oldStaffRot;
			staffObj.transform.localPosition = oldStaffPos;
			
			// The accessory always takes the default accessory prefab's local pose after a body
			// swap.
			accObj.transform.localScale = defaultAcc.transform.localScale;
			accObj.transform.localRotation = defaultAcc.transform.localRotation;
			accObj.transform.localPosition = defaultAcc.transform.localPosition;
		}
		else if (pos.ToLower() == "foot") {
			GameObject currentObj = footObj;
			
			EquipmentDic.Remove("foot");
			// The foot model hangs directly under the current avatar.
			EquipmentDic.Add("foot", NGUITools.AddChild(avatarObj, footStrToFootDic[id]));
			
			footObj = EquipmentDic["foot"];
			
			if (playAnimation && currentItemSetBT == null) {
				footObj.GetComponent<Animator>().SetTrigger("TryNewBoots");
				avatarObj.GetComponent<Animator>().SetTrigger("TryNewBoots");
				
		    }
			
			Destroy(currentObj);
		}
		else if (pos.ToLower() == "staff") {
			GameObject currentObj = staffObj;
			
			EquipmentDic.Remove("staff");
			
			// The staff prefab is added under the socket found by tag, and it then copies the
			// local pose of its own prefab.
			currentStaffObj = GameObject.FindGameObjectWithTag(staffSocketTag);
			
			EquipmentDic.Add("staff", NGUITools.AddChild(currentStaffObj, staffStrToStaffDic[id]));
			
			staffObj = EquipmentDic["staff"];
			
			staffObj.transform.localScale = staffStrToStaffDic[id].transform.localScale;
			staffObj.transform.localRotation = staffStrToStaffDic[id].transform.localRotation;
			staffObj.transform.localPosition = staffStrToStaffDic[id].transform.localPosition;
			
			if (playAnimation && currentItemSetBT == null) {
				avatarObj.GetComponent<Animator>().SetTrigger("TryNewStaff");
				footObj.GetComponent<Animator>().SetTrigger("TryNewStaff");
			}
			
			Destroy(currentObj);
		}
		else if (pos.ToLower() == "acc") {
			GameObject currentObj = accObj;
			
			EquipmentDic.Remove("acc");
			
			currentAccObj = GameObject.FindGameObjectWithTag(accSocketTag);
			
			EquipmentDic.Add("acc", NGUITools.AddChild(currentAccObj, accStrToAccDic[id]));
			
			accObj = EquipmentDic["acc"];
			
			// The accessory takes the default accessory prefab's local pose, not the pose of the
			// prefab it was built from.
			accObj.transform.localScale = defaultAcc.transform.localScale;
			accObj.transform.localRotation = defaultAcc.transform.localRotation;
			accObj.transform.localPosition = defaultAcc.transform.localPosition;
			
			if (playAnimation && currentItemSetBT == null) {
				avatarObj.GetComponent<Animator>().SetTrigger("TryNewAcc");
				footObj.GetComponent<Animator>().SetTrigger("TryNewAcc");
			}
			
			Destroy(currentObj);
		}
		
		// This is played once per call, after the slot is built, whenever a set is shown.
		if (playAnimation && currentItemSetBT != null) {
			avatarObj.GetComponent<Animator>().SetTrigger("TryNewSet");
			footObj.GetComponent<Animator>().SetTrigger("TryNewSet");
			
		}
	}
	
	/// <summary>
	/// Does the same as the id overload, but takes the prefab directly. ChangeToCurrentClothObj
	/// uses it to put the default model into an empty slot. In this overload the staff takes the
	/// default staff's local pose, and the acc branch instantiates defaultAcc whatever object is
	/// passed.
	/// </summary>
	public virtual void EquipClothObject (string pos, GameObject defaultObject, bool playAnimation) {
		GameObject currentStaffObj = null;
		GameObject currentAccObj = null;
		if (pos.ToLower() == "body") {
			GameObject currentBodyObj = avatarObj;
			
			EquipmentDic.Remove("body");
			EquipmentDic.Add("body", NGUITools.AddChild(avatarObj.transform.parent.gameObject, defaultObject));
			
			Vector3 oldStaffScale = staffObj.transform.localScale;
			Quaternion oldStaffRot = staffObj.transform.localRotation;
			Vector3 oldStaffPos = staffObj.transform.localPosition;
			avatarObj = EquipmentDic["body"];
			footObj.transform.parent = avatarObj.transform;
			staffObj.transform.parent = avatarObj.transform;
			accObj.transform.parent = avatarObj.transform;
			
			
			if (playAnimation && currentItemSetBT == null) {
				avatarObj.GetComponent<Animator>().SetTrigger("TryNewCloth");
				footObj.GetComponent<Animator>().SetTrigger("TryNewCloth");
			}
			
			DestroyImmediate(currentBodyObj);
			
			currentStaffObj = GameObject.FindGameObjectWithTag(staffSocketTag);
			staffObj.transform.parent = currentStaffObj.transform;
			currentAccObj = GameObject.FindGameObjectWithTag(accSocketTag);
			accObj.transform.parent = currentAccObj.transform;
			
			staffObj.transform.localScale = oldStaffScale;
			staffObj.transform.localRotation = oldStaffRot;
			staffObj.transform.localPosition = oldStaffPos;
			
			accObj.transform.localScale = defaultAcc.transform.localScale;
			accObj.transform.localRotation = defaultAcc.transform.localRotation;
			accObj.transform.localPosition = defaultAcc.transform.localPosition;
		}
		else if (pos.ToLower() == "foot") {
			GameObject currentObj = footObj;
			
			EquipmentDic.Remove("foot");
			EquipmentDic.Add("foot", NGUITools.AddChild(avatarObj, defaultObject));
			
			footObj = EquipmentDic["foot"];
			
			if (playAnimation && currentItemSetBT == null) {
				avatarObj.GetComponent<Animator>().SetTrigger("TryNewBoots");
				footObj.GetComponent<Animator>().SetTrigger("TryNewBoots");
				
		    }
			
			Destroy(currentObj);
		}
		else if (pos.ToLower() == "staff") {
			GameObject currentObj = staffObj;
			
			EquipmentDic.Remove("staff");
			
			currentStaffObj = GameObject.FindGameObjectWithTag(staffSocketTag);
			
			EquipmentDic.Add("staff", NGUITools.AddChild(currentStaffObj, defaultObject));
			
			staffObj = EquipmentDic["staff"];
			
			staffObj.transform.localScale = defaultStaff.transform.localScale;
			staffObj.transform.localRotation = defaultStaff.transform.localRotation;
			staffObj.transform.localPosition = defaultStaff.transform.localPosition;
			
			if (playAnimation && currentItemSetBT == null) {
				avatarObj.GetComponent<Animator>().SetTrigger("TryNewStaff");
				footObj.GetComponent<Animator>().SetTrigger("TryNewStaff");
			}
			
			Destroy(currentObj);
		}
		else if (pos.ToLower() == "acc") {
			GameObject currentObj = accObj;
			
			EquipmentDic.Remove("acc");
			
			currentAccObj = GameObject.FindGameObjectWithTag(accSocketTag);
			
			EquipmentDic.Add("acc", NGUITools.AddChild(currentAccObj, defaultAcc));
			
			accObj = EquipmentDic["acc"];
			
			accObj.transform.localScale = defaultAcc.transform.localScale;
			accObj.transform.localRotation = defaultAcc.transform.localRotation;
			accObj.transform.localPosition = defaultAcc.transform.localPosition;
			
			if (playAnimation && currentItemSetBT == null) {
				avatarObj.GetComponent<Animator>().SetTrigger("TryNewAcc");
				footObj.GetComponent<Animator>().SetTrigger("TryNewAcc");
			}
			
			Destroy(currentObj);
		}
		
		if (playAnimation && currentItemSetBT != null) {
			avatarObj.GetComponent<Animator>().SetTrigger("TryNewSet");
			footObj.GetComponent<Animator>().SetTrigger("TryNewSet");
			
		}
	}
	
	/// <summary>
	/// Rebuilds all four slots from the equipped buttons, or from the defaults when a slot is
	/// empty, with no animation. The body goes first, because rebuilding it moves the other three
	/// parts onto the new avatar, and they are then rebuilt in its sockets.
	/// </summary>
	public virtual void ChangeToCurrentClothObj () {
		if (currentBodyBT != null) { EquipClothObject("body", currentBodyBT.id, false); }
		else { EquipClothObject("body", defaultAvatar, false); }
			
		if (currentFootBT != null) { EquipClothObject("foot", currentFootBT.id, false); }
		else { EquipClothObject("foot", defaultFoot, false); }
			
		if (currentAccBT != null) { EquipClothObject("acc", currentAccBT.id, false); }
		else { EquipClothObject("acc", defaultAcc, false); }
			
		if (currentStaffBT != null) { EquipClothObject("staff", currentStaffBT.id, false); }
		else { EquipClothObject("staff", defaultStaff, false); }
	}
}
