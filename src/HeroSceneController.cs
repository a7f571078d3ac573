/*
 * Runs the hero equipment screen: at start it looks up the hero's base stats for the current
 * level, builds one button per configured item under the body, foot, accessory or staff panel, and
 * re-equips the items saved in the hero profile. Clicks on item buttons go to ChangeCloth, which
 * unequips, previews and then equips, or opens a buy popup. BuyCloth and ClosePopup finish that
 * purchase through the pending item held in currentItemToBuy. Stat labels are rebuilt by
 * UpdateStat from the shared static stats, and every equip change is written back through
 * SaveClothProfile.
 */
using UnityEngine;
using System.Collections.Generic;

[System.Serializable]
public class HeroSceneController : MonoBehaviour{
 public UILabel moneyLabel;

 public UIButton equipTabBT;
 public UIButton spellTabBT;


 public UIPanel mainPanel;
 public GameObject equipTapPanelObj;
 public GameObject spellTapPanelObj;

 /// <summary>
 /// Set in Awake, so it refers to the most recently awakened controller.
 /// </summary>
 [System.NonSerialized]
 public static HeroSceneController instance ;

 /// <summary>
 /// The four main buttons show what is equipped in each slot; Awake disables them until an item is
 /// equipped there.
 /// </summary>
 public UIButton mainBodyBT;
 public UIButton mainFootBT;
 public UIButton mainAccBT;
 public UIButton mainStaffBT;

 public GameObject panelBodyObj;
 public GameObject panelFootObj;
 public GameObject panelAccObj;
 public GameObject panelStaffObj;

 public GameObject equipBTPF;

 /// <summary>
 /// The list button currently equipped in each slot, or null when the slot is empty; ChangeCloth
 /// disables it while equipped and enables it again on unequip.
 /// </summary>
 private UIButton currentBodyBT;
 private UIButton currentFootBT;
 private UIButton currentAccBT;
 private UIButton currentStaffBT;

 /// <summary>
 /// Item shown in the buy popup; BuyCloth charges for it and ClosePopup clears it.
 /// </summary>
 private EquipBTInfo currentItemToBuy;

 /// <summary>
 /// Owned item that has been tapped once and is waiting for a second tap to equip.
 /// </summary>
 private EquipBTInfo lastClickItemBT ;

 /// <summary>
 /// Each slot has a list of its config items and a map from item id to its button; a duplicate id
 /// throws when the button is added.
 /// </summary>
 private List<Item> bodyItemList = new List<Item>();
 private Dictionary<string,EquipBTInfo> idToBodyItemInfoDic = new Dictionary<string, EquipBTInfo>();


 private List<Item> footItemList = new List<Item>();
 private Dictionary<string,EquipBTInfo> idToFootItemInfoDic = new Dictionary<string, EquipBTInfo>();

 private List<Item> accItemList = new List<Item>();
 private Dictionary<string,EquipBTInfo> idToAccItemInfoDic = new Dictionary<string, EquipBTInfo>();

 private List<Item> staffItemList = new List<Item>();
 private Dictionary<string,EquipBTInfo> idToStaffItemInfoDic = new Dictionary<string, EquipBTInfo>();

 public UILabel hpLabel;
 public UILabel atkLabel;
 public UILabel defLabel;
 public UILabel moveLabel;
 public UILabel castSpeedLabel;
 public UILabel aspdLabel;
 public UILabel hpReLabel;
 public UILabel manaReLabel;

 /// <summary>
 /// Base stats from the hero config entry for the current level, compared against the shown stats
 /// in UpdateStat.
 /// </summary>
 private int realHp;
 private int realAtk;
 private int realDef;
 private int realMove;
 private int realCastSpeed;
 private float realAspd;
 private float realHpRe;
 private float realMnRe;

 /// <summary>
 /// Shared stat values shown on the labels, filled from the config entry in Start.
 /// </summary>
 [System.NonSerialized]
 public static int hp;
 [System.NonSerialized]
 public static int atk;
 [System.NonSerialized]
 public static int def;
 [System.NonSerialized]
 public static int move;
 [System.NonSerialized]
 public static int castSpeed;
 [System.NonSerialized]
 public static float aspd;
 [System.NonSerialized]
 public static float hpRe;
 [System.NonSerialized]
 public static float mnRe;

 /// <summary>
 /// Shared stat bonuses, reset to zero on every Awake; UpdateStat adds them to the base stats.
 /// </summary>
 [System.NonSerialized]
 public static int upHp;
 [System.NonSerialized]
 public static int upAtk;
 [System.NonSerialized]
 public static int upDef;
 [System.NonSerialized]
 public static int upMove;
 [System.NonSerialized]
 public static int upCastSpeed;
 [System.NonSerialized]
 public static float upAspd;
 [System.NonSerialized]
 public static float upHpRe;
 [System.NonSerialized]
 public static float upMnRe;

 public GameObject popupPanelObj;
 public UILabel topicPopupLabel;
 public UILabel textPopupLabel;
 public UIButton moneyPopupBT;
 public UIButton gemPopupBT;

 public virtual void Awake(){
   instance = this;
   mainBodyBT.isEnabled = false;
   mainFootBT.isEnabled = false;
   mainAccBT.isEnabled = false;
   mainStaffBT.isEnabled = false;

   upHp = 0;
   upAtk = 0;
   upDef = 0;
   upMove = 0;
   upCastSpeed = 0;
   upAspd = 0;
   upHpRe = 0;
   upMnRe = 0;
 }

 /// <summary>
 /// Order matters: base stats must be loaded before FindAndSetItemInBT, because that call can equip
 /// saved items, and the labels are drawn only once all of that is done.
 /// </summary>
 public virtual void Start(){

   equipTabBT.isEnabled = false;
   equipTapPanelObj.SetActive(true);
   popupPanelObj.SetActive(false);

   foreach(Hero heroSJ in DataManager.heroConfig.heroList){
    // Splits the id on '_' and reads the second part as a level, so an id such as "x_3" matches
    // level 3; a non-numeric part throws. When several entries match, the last one wins; when none
    // match, the statics keep their earlier values and the base copies stay zero.
    string[] heroNameElement = heroSJ.Id.Split("_"[0]);
    if(System.Int32.Parse(heroNameElement[1]) == DataManager.hero.Level){
     hp = heroSJ.Hp;
     realHp = hp;
     atk = heroSJ.Atk;
     realAtk = atk;
     def = heroSJ.Def;
     realDef = def;
     move = heroSJ.Move;
     realMove = move;
     castSpeed = heroSJ.CastSpeed ;
     realCastSpeed = castSpeed;
     aspd = heroSJ.Aspd ;
     realAspd = aspd;
     hpRe = heroSJ.HpRegen ;
     realHpRe = hpRe;
     mnRe = heroSJ.ManaRegen ;
     realMnRe = mnRe;
    }
   }

   FindAndSetItemInBT();

   moneyLabel.text = "Money: "+DataManager.hero.Money + "\n Gem: "+DataManager.hero.Gem;

   UpdateStat(false);
 }

 /// <summary>
 /// Switches tabs by the clicked object's name; any other name does nothing. The shown panel is
 /// refreshed after it is activated.
 /// </summary>
 public virtual void ChangeTap(GameObject btObj){
   if(btObj.name == "EquipButton"){
     equipTabBT.isEnabled = false;
     spellTabBT.isEnabled = true;
     equipTapPanelObj.SetActive(true);
     ((UIPanel)equipTapPanelObj.GetComponent(typeof(UIPanel))).Refresh();
     spellTapPanelObj.SetActive(false);
   }
   else if(btObj.name == "SpellButton"){
     spellTabBT.isEnabled = false;
     equipTabBT.isEnabled = true;
     spellTapPanelObj.SetActive(true);
     ((UIPanel)spellTapPanelObj.GetComponent(typeof(UIPanel))).Refresh();
     equipTapPanelObj.SetActive(false);
   }
 }

 /// <summary>
 /// Sorts the config items into slot lists, case-insensitively, and gives each a button.
 /// </summary>
 public virtual void FindAndSetItemInBT(){
   foreach(Item itemSJ in DataManager.itemConfig.itemList){
     if(itemSJ.Position.ToLower() == "body"){
       bodyItemList.Add(itemSJ);
     }
     else if(itemSJ.Position.ToLower() == "foot"){
       footItemList.Add(itemSJ);
     }
     else if(itemSJ.Position.ToLower() == "acc"){
       accItemList.Add(itemSJ);
     }
     else if(itemSJ.Position.ToLower() == "staff"){
       staffItemList.Add(itemSJ);
     }
     // Any other position (the "set" items) has no panel or map on this screen, so it gets no button.
     else continue;
     SetItemInBT(itemSJ);
   }
 }

 /// <summary>
 /// Expects one of the four slot positions, which FindAndSetItemInBT checks; any other position
 /// leaves the parent and map null.
 /// </summary>
 public virtual void SetItemInBT(Item item){
   GameObject parentObj = null;
   Dictionary<string,EquipBTInfo> soruceDic = null;
   if(item.Position.ToLower() == "body"){
     parentObj = panelBodyObj;
     soruceDic = idToBodyItemInfoDic;
   }
   else if(item.Position.ToLower() == "foot"){
     parentObj = panelFootObj;
     soruceDic = idToFootItemInfoDic;
   }
   else if(item.Position.ToLower() == "acc"){
     parentObj = panelAccObj;
     soruceDic = idToAccItemInfoDic;
   }
   else if(item.Position.ToLower() == "staff"){
     parentObj = panelStaffObj;
     soruceDic = idToStaffItemInfoDic;
   }

   GameObject newEquipBT = NGUITools.AddChild(parentObj, equipBTPF);

   // Points the button's message target at this controller, so its clicks reach ChangeCloth.
   EquipBTInfo btInfo = (EquipBTInfo)newEquipBT.GetComponent(typeof(EquipBTInfo));
   ((UIButtonMessage)newEquipBT.GetComponent(typeof(UIButtonMessage))).target = gameObject;

   btInfo.SetInfo(item.Id,item.Position,item.StatUpgrade,item.Detail,item.Money,item.Gem,System.Int32.Parse(item.SetID));

   soruceDic.Add(item.Id,btInfo);

   ((UIGrid)parentObj.GetComponent(typeof(UIGrid))).repositionNow = true;

   // Called twice to re-equip an item saved in the profile. For an owned item, the first call
   // marks the button clicked as a preview and the second takes the equip branch, the same as two
   // taps.
   if(btInfo.id == DataManager.hero.Body || btInfo.id == DataManager.hero.Foots || btInfo.id == DataManager.hero.Acc || btInfo.id == DataManager.hero.Staff){
     ChangeCloth(newEquipBT);
     ChangeCloth(newEquipBT);
   }
 }

 /// <summary>
 /// Three cases: a main slot button unequips its item; an owned list item is previewed on the first
 /// tap and equipped on the second; an item not owned opens the buy popup with a stat preview.
 /// </summary>
 public virtual void ChangeCloth(GameObject btObj){
   EquipBTInfo btInfo = (EquipBTInfo)btObj.GetComponent(typeof(EquipBTInfo));
   if(btInfo.isMain == true){
     // Saves the literal string "null" as the slot's item id.
     SaveClothProfile(btInfo.pos , "null");

     if(lastClickItemBT != null){
       lastClickItemBT.clicked = false;
       lastClickItemBT.SetLabel(lastClickItemBT.id);
       lastClickItemBT = null;
     }

     // Gives the slot's list button back to the player and clears the main button. This branch
     // expects the slot to have a current button.
     if(btInfo.pos.ToLower() == "body"){
       currentBodyBT.isEnabled = true;
       ((EquipBTInfo)mainBodyBT.GetComponent(typeof(EquipBTInfo))).ResetInfo();
       mainBodyBT.isEnabled = false;
       currentBodyBT = null;
     }
     else if(btInfo.pos.ToLower() == "foot"){
       currentFootBT.isEnabled = true;
       ((EquipBTInfo)mainFootBT.GetComponent(typeof(EquipBTInfo))).ResetInfo();
       mainFootBT.isEnabled = false;
       currentFootBT = null;
     }
     else if(btInfo.pos.ToLower() == "acc"){
       currentAccBT.isEnabled = true;
       ((EquipBTInfo)mainAccBT.GetComponent(typeof(EquipBTInfo))).ResetInfo();
       mainAccBT.isEnabled = false;
       currentAccBT = null;
     }
     else if(btInfo.pos.ToLower() == "staff"){
       currentStaffBT.isEnabled = true;
       ((EquipBTInfo)mainStaffBT.GetComponent(typeof(EquipBTInfo))).ResetInfo();
       mainStaffBT.isEnabled = false;
       currentStaffBT = null;
     }
   }
   else if(btInfo.has == true){
     if(btInfo.clicked == false){
       if(lastClickItemBT != null){
         lastClickItemBT.clicked = false;
         lastClickItemBT.SetLabel(lastClickItemBT.id);
         // A pending tap in a different slot calls UpStat(false) on that slot's equipped button.
         if(lastClickItemBT.pos != btInfo.pos){
           if(currentBodyBT && lastClickItemBT.pos.ToLower() == "body"){
             ((EquipBTInfo)currentBodyBT.GetComponent(typeof(EquipBTInfo))).UpStat(false);
           }
           else if(currentFootBT && lastClickItemBT.pos.ToLower() == "foot"){
             ((EquipBTInfo)currentFootBT.GetComponent(typeof(EquipBTInfo))).UpStat(false);
           }
           else if(currentAccBT && lastClickItemBT.pos.ToLower() == "acc"){
             ((EquipBTInfo)currentAccBT.GetComponent(typeof(EquipBTInfo))).UpStat(false);
           }
           else if(currentStaffBT && lastClickItemBT.pos.ToLower() == "staff"){
             ((EquipBTInfo)currentStaffBT.GetComponent(typeof(EquipBTInfo))).UpStat(false);
           }
         }
       }

       lastClickItemBT = btInfo;

       btInfo.UpStat(false);
       btInfo.clicked = true;
       btInfo.SetLabel("Equip");

       // Shows stat differences and returns, skipping the plain redraw at the end.
       UpdateStat(true);
       return;
     }
     else{
       // equip complete
       if(btInfo.pos.ToLower() == "body"){
         if(currentBodyBT != null){
           currentBodyBT.isEnabled = true;
         }
         currentBodyBT = (UIButton)btObj.GetComponent(typeof(UIButton));
         SetEquipItem(mainBodyBT,currentBodyBT,btInfo);
       }
       else if(btInfo.pos.ToLower() == "foot"){
         if(currentFootBT != null){
           currentFootBT.isEnabled = true;
         }
         currentFootBT = (UIButton)btObj.GetComponent(typeof(UIButton));
         SetEquipItem(mainFootBT,currentFootBT,btInfo);
       }
       else if(btInfo.pos.ToLower() == "acc"){
         if(currentAccBT != null){
           currentAccBT.isEnabled = true;
         }
         currentAccBT = (UIButton)btObj.GetComponent(typeof(UIButton));
         SetEquipItem(mainAccBT,currentAccBT,btInfo);
       }
       else if(btInfo.pos.ToLower() == "staff"){
         if(currentStaffBT != null){
           currentStaffBT.isEnabled = true;
         }
         currentStaffBT = (UIButton)btObj.GetComponent(typeof(UIButton));
         SetEquipItem(mainStaffBT,currentStaffBT,btInfo);
       }

       btInfo.UpStat(true);
       btInfo.SetLabel("Equiped");

       // Here lastClickItemBT is this same button, since clicked is set true only together with
       // that assignment.
       lastClickItemBT.clicked = false;
       lastClickItemBT = null;

       SaveClothProfile(btInfo.pos,btInfo.id);
     }
   }
   else{
     popupPanelObj.SetActive(true);
     topicPopupLabel.text = btInfo.id;
     textPopupLabel.text = "Do you want to buy "+btInfo.id + "?\n"+btInfo.detail;
     ((UILabel)moneyPopupBT.transform.Find("Label").GetComponent(typeof(UILabel))).text = btInfo.money + " Money";
     ((UILabel)gemPopupBT.transform.Find("Label").GetComponent(typeof(UILabel))).text = btInfo.gem + " Gem";
     // The money button is disabled when Money is below the price; the gem balance is checked in
     // BuyCloth.
     if(DataManager.hero.Money < btInfo.money){
       moneyPopupBT.isEnabled = false;
     }
     else{
       moneyPopupBT.isEnabled = true;
     }
     currentItemToBuy = btInfo;

     // Previews the item's stats while the popup is open; ClosePopup goes back to the plain
     // labels.
     btInfo.UpStat(false);
     UpdateStat(true);
     return;
   }

   UpdateStat(false);
 }

 /// <summary>
 /// Copies the item's data and id label onto the slot's main button and disables the list button so
 /// it cannot be picked twice.
 /// </summary>
 public virtual void SetEquipItem(UIButton mainBT,UIButton currentBT,EquipBTInfo info){
   ((UILabel)mainBT.gameObject.transform.Find("Label").GetComponent(typeof(UILabel))).text = info.id;
   ((EquipBTInfo)mainBT.GetComponent(typeof(EquipBTInfo))).SetInfo(info.id,info.pos,info.statUpgrade,info.detail,info.money,info.gem,info.setID);
   mainBT.isEnabled = true;
   currentBT.isEnabled = false;
 }

 /// <summary>
 /// With needShowUpgrade, each stat whose base plus bonus differs from the shown value gets the
 /// difference in brackets: base hp 100, bonus 20, shown 110 gives "HP: 110(10)".
 /// </summary>
 public virtual void UpdateStat(bool needShowUpgrade){
   if(needShowUpgrade == true){
     string upHpString = string.Empty;
     string upAtkString = string.Empty;
     string upDefString = string.Empty;
     string upMoveString = string.Empty;
     string upCastSpeedString = string.Empty;
     string upAspdString = string.Empty;
     string upHpReString = string.Empty;
     string upMnReString = string.Empty;

     if(realHp + upHp != hp){
       upHpString = "("+(realHp + upHp - hp)+")";
     }
     if(realAtk + upAtk != atk){
       upAtkString = "("+(realAtk + upAtk - atk)+")";
     }
     if(realDef + upDef != def){
       upDefString = "("+(realDef + upDef - def)+")";
     }
     if(realMove + upMove != move){
       upMoveString = "("+(realMove + upMove - move)+")";
     }
     // Written as a difference from zero, which is the same test as the other stats.
     if(realCastSpeed + upCastSpeed - castSpeed != 0){
       upCastSpeedString = "("+(realCastSpeed + upCastSpeed - castSpeed)+")";
     }
     if(realAspd + upAspd != aspd){
       upAspdString = "("+(realAspd + upAspd - aspd)+")";
     }
     if(realHpRe + upHpRe != hpRe){
       upHpReString = "("+(realHpRe + upHpRe - hpRe)+")";
     }
     if(realMnRe + upMnRe != mnRe){
       upMnReString = "("+(realMnRe + upMnRe - mnRe)+")";
     }

     hpLabel.text = "HP: "+hp+upHpString;
     atkLabel.text = "ATK: "+atk+upAtkString;
     defLabel.text = "DEF: "+def+upDefString;
     moveLabel.text = "MOVE: "+move+upMoveString;
     castSpeedLabel.text = "CastSpp.: "+castSpeed+upCastSpeedString;
     aspdLabel.text = "ASPD: "+aspd+upAspdString;
     hpReLabel.text = "HPRG: "+hpRe+upHpReString;
     manaReLabel.text = "MNRG: "+mnRe+upMnReString;
   }
   else{
     hpLabel.text = "HP: "+hp;
     atkLabel.text = "ATK: "+atk;
     defLabel.text = "DEF: "+def;
     moveLabel.text = "MOVE: "+move;
     castSpeedLabel.text = "CastSpp.: "+castSpeed;
     aspdLabel.text = "ASPD: "+aspd;
     hpReLabel.text = "HPRG: "+hpRe;
     manaReLabel.text = "MNRG: "+mnRe;
   }
 }

 /// <summary>
 /// An unknown position changes no slot, but the profile is still saved.
 /// </summary>
 public virtual void SaveClothProfile(string pos,string id){
   if(pos.ToLower() == "body"){
     DataManager.hero.Body = id;
   }
   else if(pos.ToLower() == "foot"){
     DataManager.hero.Foots = id;
   }
   else if(pos.ToLower() == "acc"){
     DataManager.hero.Acc = id;
   }
   else if(pos.ToLower() == "staff"){
     DataManager.hero.Staff = id;
   }
   DataManager.SaveProfile();
 }

 /// <summary>
 /// Returns the labels to plain stats and drops the pending purchase.
 /// </summary>
 public virtual void ClosePopup(){
   popupPanelObj.SetActive(false);
   UpdateStat(false);
   currentItemToBuy = null;
 }

 public virtual void BuyCloth(GameObject btObj){
   // The currency comes from the first letter of the clicked button's name: "M" for money, "G" for
   // gem.
   if(btObj.name.StartsWith("M")){
     DataManager.hero.Money -= currentItemToBuy.money; 
   }
   else if(btObj.name.StartsWith("G")){
     if(DataManager.hero.Gem < currentItemToBuy.gem){
       Debug.Log("Gem not enough!");
       return;
     }
     DataManager.hero.Gem -= currentItemToBuy.gem;
   }
   moneyLabel.text = "Money: "+DataManager.hero.Money + "\n Gem: "+DataManager.hero.Gem;
   DataManager.hero.ItemsList.Add(currentItemToBuy.id);
   currentItemToBuy.SetCanUse();
   DataManager.SaveProfile();
   // Comes last because ClosePopup clears currentItemToBuy, which the lines above still use.
   ClosePopup();
 }

 public virtual void Back(){
   ScreenController.DownloadScene("Map");
 }
}
