/*
 * Builds and runs an equipment shop screen with five tabs (body, staff, foot, accessory, set),
 * each a scrolling grid of item buttons. FindAndSetItemInBT fills it: configured items are sorted
 * into per-position lists by their Position string and SetItemInBT spawns a button for each,
 * grouping non-set items by SetID for the set detail view. Tabs are switched by moving panels
 * between y 0 and y 10000 rather than deactivating them, with the active tab's button disabled,
 * and MoveCloth pages the visible grid from start positions recorded in Awake. Purchases and
 * equipment choices are written to DataManager.hero and persisted with DataManager.SaveProfile.
 */
using System;

[System.Serializable]
public class EquipController : UnityEngine.MonoBehaviour
{
    /// <summary>
    /// Button prefab cloned under a grid for each item; it must carry EquipBTInfo, UIDragScrollView
    /// and UIButtonMessage components.
    /// </summary>
    public UnityEngine.GameObject itemPF;
    public HeroController mainHeroControl;
    public UnityEngine.GameObject equipPanel;
    public UIImageButton clothTabBT;
    public UIImageButton staffTabBT;
    public UIImageButton footTabBT;
    public UIImageButton accTabBT;
    public UIImageButton setTabBT;
    /// <summary>
    /// Tab whose panel is on screen; MoveCloth pages only that tab's grid.
    /// </summary>
    public EquipTabSpot currentTab = EquipTabSpot.CLOTH;
    public UnityEngine.GameObject clothTabPanel;
    public UIGrid clothGridItem;
    public UnityEngine.GameObject staffTabPanel;
    public UIGrid staffGridItem;
    public UnityEngine.GameObject footTabPanel;
    public UIGrid footGridItem;
    public UnityEngine.GameObject accTabPanel;
    public UIGrid accGridItem;
    public UnityEngine.GameObject setTabPanel;
    public UIGrid setGridItem;
    /// <summary>
    /// Scroll view Y positions recorded in Awake; MoveCloth offsets from these, so page 0 returns
    /// each view to where it started.
    /// </summary>
    private float startClothScrollViewPanelY;
    private float startStaffScrollViewPanelY;
    private float startFootScrollViewPanelY;
    private float startAccScrollViewPanelY;
    private float startSetScrollViewPanelY;
    private UIImageButton currentBodyBT;
    private UIImageButton currentFootBT;
    private UIImageButton currentAccBT;
    private UIImageButton currentStaffBT;
    /// <summary>
    /// Items per position, filled by FindAndSetItemInBT; their counts set how many pages MoveCloth
    /// cycles through.
    /// </summary>
    private System.Collections.Generic.List<Item> bodyItemList = new System.Collections.Generic.List<Item>();
    private System.Collections.Generic.List<Item> footItemList = new System.Collections.Generic.List<Item>();
    private System.Collections.Generic.List<Item> accItemList = new System.Collections.Generic.List<Item>();
    private System.Collections.Generic.List<Item> staffItemList = new System.Collections.Generic.List<Item>();
    private System.Collections.Generic.List<Item> setItemList = new System.Collections.Generic.List<Item>();
    /// <summary>
    /// Item BuyCloth charges for and unlocks; it must refer to an item before BuyCloth is called.
    /// </summary>
    private EquipBTInfo currentItemToBuy;
    private EquipBTInfo lastClickItemBT;
    public DetailClothController detailControl;
    public StatController statControl;
    /// <summary>
    /// Page index per tab, advanced and wrapped to 0 by MoveCloth.
    /// </summary>
    private int currentBodyPage;
    private int currentStaffPage;
    private int currentFootPage;
    private int currentAccPage;
    private int currentSetPage;
    private int amountOfSet;
    /// <summary>
    /// Maps each non-set item's SetID string to the list of its buttons, so a set button can be
    /// shown with the items that share its id.
    /// </summary>
    private System.Collections.Hashtable setItemData = new System.Collections.Hashtable();
    /// <summary>
    /// When non-empty, items whose Id contains this text are left out of the screen.
    /// </summary>
    public string lockSetStr;

    public virtual void Awake()
    {
        // Records where each scroll view starts before any paging happens, and starts with the
        // detail view closed.
        startClothScrollViewPanelY = clothGridItem.transform.parent.localPosition.y;
        startStaffScrollViewPanelY = staffGridItem.transform.parent.localPosition.y;
        startFootScrollViewPanelY = footGridItem.transform.parent.localPosition.y;
        startAccScrollViewPanelY = accGridItem.transform.parent.localPosition.y;
        startSetScrollViewPanelY = setGridItem.transform.parent.localPosition.y;
        detailControl.CloseDetail();
    }

    public virtual void SetShowEquipTab()
    {
        equipPanel.SetActive(true);
        // Shows the screen at the origin and resets it to the body tab; the other panels are
        // parked at y 10000, off screen, and every panel is then refreshed.
        equipPanel.transform.localPosition = new UnityEngine.Vector3((float)0, (float)0, (float)0);
        detailControl.CloseDetail();
        currentTab = EquipTabSpot.CLOTH;
        clothTabBT.isEnabled = false;
        staffTabBT.isEnabled = true;
        footTabBT.isEnabled = true;
        accTabBT.isEnabled = true;
        setTabBT.isEnabled = true;
        clothTabPanel.transform.localPosition = UnityEngine.Vector3.zero;
        staffTabPanel.transform.localPosition = new UnityEngine.Vector3((float)0, (float)10000, (float)0);
        footTabPanel.transform.localPosition = new UnityEngine.Vector3((float)0, (float)10000, (float)0);
        accTabPanel.transform.localPosition = new UnityEngine.Vector3((float)0, (float)10000, (float)0);
        setTabPanel.transform.localPosition = new UnityEngine.Vector3((float)0, (float)10000, (float)0);
        ((UIPanel)clothTabPanel.GetComponent(typeof(UIPanel))).Refresh();
        ((UIPanel)staffTabPanel.GetComponent(typeof(UIPanel))).Refresh();
        ((UIPanel)footTabPanel.GetComponent(typeof(UIPanel))).Refresh();
        ((UIPanel)accTabPanel.GetComponent(typeof(UIPanel))).Refresh();
        ((UIPanel)setTabPanel.GetComponent(typeof(UIPanel))).Refresh();
    }

    public virtual void SetCloseEquipTab()
    {
        detailControl.CloseDetail();
        equipPanel.SetActive(true);
        // Hides the screen by moving it to y 10000 while leaving it active, and resets the tab
        // buttons to the body tab; the tab panels themselves are not moved here.
        equipPanel.transform.localPosition = new UnityEngine.Vector3((float)0, (float)10000, (float)0);
        currentTab = EquipTabSpot.CLOTH;
        clothTabBT.isEnabled = false;
        staffTabBT.isEnabled = true;
        footTabBT.isEnabled = true;
        accTabBT.isEnabled = true;
        setTabBT.isEnabled = true;
    }

    public virtual void FindAndSetItemInBT()
    {
        // Prepares the stat labels and detail view before any button is created.
        statControl.SetFirstStatLabel();
        detailControl.SetStartCloth();

        // Lists are appended to and never cleared, so each further call adds another button for
        // every item.
        foreach (Item item in DataManager.itemConfig.itemList)
        {
            // Filtering happens before sorting, so a locked item is in no list and gets no button.
            if (lockSetStr != string.Empty)
                if (item.Id.Contains(lockSetStr))
                {
                    continue;
                }
            // Position is compared lower-cased, so "Body" and "BODY" both go to the body list.
            if (item.Position.ToLower() == "body")
            {
                bodyItemList.Add(item);
            }
            else
                if (item.Position.ToLower() == "foot")
                {
                    footItemList.Add(item);
                }
                else
                    if (item.Position.ToLower() == "acc")
                    {
                        accItemList.Add(item);
                    }
                    else
                        if (item.Position.ToLower() == "staff")
                        {
                            staffItemList.Add(item);
                        }
                        else
                            if (item.Position.ToLower() == "set")
                            {
                                setItemList.Add(item);
                            }
                            else
                                // An item whose Position matches none of the five names has no
                                // grid to go in, so it gets no button.
                                continue;
            SetItemInBT(item);
        }
        // Leaves the body tab selected and the whole screen inactive until SetShowEquipTab
        // activates it.
        currentTab = EquipTabSpot.CLOTH;
        clothTabBT.isEnabled = false;
        equipPanel.SetActive(false);
    }

    public virtual void SetItemInBT(Item item)
    {
        // Picks the grid for the item's position with the same case-insensitive match used when
        // sorting.
        UnityEngine.GameObject parentObj = null;
        UIGrid currentParentGrid = null;
        if (item.Position.ToLower() == "body")
        {
            parentObj = clothGridItem.gameObject;
            currentParentGrid = clothGridItem;
        }
        else
            if (item.Position.ToLower() == "foot")
            {
                parentObj = footGridItem.gameObject;
                currentParentGrid = footGridItem;
            }
            else
                if (item.Position.ToLower() == "acc")
                {
                    parentObj = accGridItem.gameObject;
                    currentParentGrid = accGridItem;
                }
                else
                    if (item.Position.ToLower() == "staff")
                    {
                        parentObj = staffGridItem.gameObject;
                        currentParentGrid = staffGridItem;
                    }
                    else
                        if (item.Position.ToLower() == "set")
                        {
                            parentObj = setGridItem.gameObject;
                            currentParentGrid = setGridItem;
                        }
        // AddChild clones itemPF under the grid; the button's drag is tied to the scroll view on
        // the grid's parent so dragging a button scrolls the list, and its click messages go to
        // this object.
        UnityEngine.GameObject itemObj = NGUITools.AddChild(parentObj, itemPF);
        EquipBTInfo itemBTInfo = (EquipBTInfo)itemObj.GetComponent(typeof(EquipBTInfo));
        ((UIDragScrollView)itemObj.GetComponent(typeof(UIDragScrollView))).scrollView = (UIScrollView)((UnityEngine.Component)parentObj.transform.parent).gameObject.GetComponent(typeof(UIScrollView));
        ((UIButtonMessage)itemObj.GetComponent(typeof(UIButtonMessage))).target = this.gameObject;
        itemBTInfo.statControl = statControl;
        itemBTInfo.item = item;
        // SetID is parsed to an integer for the button, while the raw string is what keys
        // setItemData.
        itemBTInfo.SetInfo(item.Id, item.Position, item.StatUpgrade, item.Detail, item.Money, item.Gem, UnityScript.Lang.UnityBuiltins.parseInt(item.SetID));
        // Buttons are shown at 0.9 of full size.
        itemObj.transform.localScale = new UnityEngine.Vector3(0.9f, 0.9f, 0.9f);
        // Set buttons are only flagged; every other item is grouped under its SetID so the set's
        // detail can list them.
        if (item.Position.ToLower() == "set")
        {
            itemBTInfo.isSetItem = true;
        }
        else
        {
            if (UnityScript.Lang.UnityBuiltins.parseInt(item.SetID) - 48 > amountOfSet)
                amountOfSet = UnityScript.Lang.UnityBuiltins.parseInt(item.SetID) - 48;
            // The first item with a given SetID creates its list; later ones append to it.
            if (setItemData.ContainsKey(item.SetID))
                ((System.Collections.Generic.List<EquipBTInfo>)setItemData[item.SetID]).Add(itemBTInfo);
            else
            {
                System.Collections.Generic.List<EquipBTInfo> tempList = new System.Collections.Generic.List<EquipBTInfo>();
                tempList.Add(itemBTInfo);
                setItemData.Add((object)(item.SetID), tempList);
            }
        }
        // Asks the grid to re-lay out its children now that a button was added.
        currentParentGrid.repositionNow = true;
        // A button whose id matches any of the four items the hero is wearing is handed to
        // detailControl as current.
        if (itemBTInfo.id == DataManager.hero.Body || itemBTInfo.id == DataManager.hero.Foots ||
            itemBTInfo.id == DataManager.hero.Acc || itemBTInfo.id == DataManager.hero.Staff)
            detailControl.SetCurrentBT(itemBTInfo);
    }

    public virtual void ChangeCloth(UnityEngine.GameObject btObj)
    {
        EquipBTInfo tempBT = (EquipBTInfo)btObj.GetComponent(typeof(EquipBTInfo));
        // Non-set buttons open the normal detail. A set button turns its integer setID back into
        // text to look up setItemData, so the grouped items are found only when the stored SetID
        // reads the same as that integer, e.g. "3" but not "03".
        if (tempBT.pos.ToLower() != "set")
            detailControl.OpenDetail(tempBT);
        else
            detailControl.OpenSetDetail(tempBT, (System.Collections.Generic.List<EquipBTInfo>)(setItemData[string.Empty + tempBT.setID]));
    }

    public virtual void SaveClothProfile(string pos, string id)
    {
        // Case-insensitive like the sorting; a "set" or unknown pos changes no field, but the
        // profile is still saved.
        if (pos.ToLower() == "body")
            DataManager.hero.Body = id;
        else
            if (pos.ToLower() == "foot")
                DataManager.hero.Foots = id;
            else
                if (pos.ToLower() == "acc")
                    DataManager.hero.Acc = id;
                else
                    if (pos.ToLower() == "staff")
                        DataManager.hero.Staff = id;
        DataManager.SaveProfile();
    }

    public virtual void UpdateStat(bool needShowUpgrade)
    {
    }

    public virtual void BuyCloth(UnityEngine.GameObject btObj)
    {
        // Currency is chosen by the button's name: a name starting with "M" pays in money, "G" in
        // gem. A name starting with neither skips payment and goes straight to recording the item.
        if (btObj.name.StartsWith("M"))
        {
            // Example: Money 100 against a price of 150 logs and returns before anything is
            // changed or saved.
            if (DataManager.hero.Money < currentItemToBuy.money)
            {
                UnityEngine.Debug.Log("Money not enough!");
                return;
            }
            DataManager.hero.Money = DataManager.hero.Money - currentItemToBuy.money;
        }
        else
            if (btObj.name.StartsWith("G"))
            {
                if (DataManager.hero.Gem < currentItemToBuy.gem)
                {
                    UnityEngine.Debug.Log("Gem not enough!");
                    return;
                }
                DataManager.hero.Gem = DataManager.hero.Gem - currentItemToBuy.gem;
            }
        // After payment the display is refreshed, the item id joins the hero's owned list, the
        // button is marked usable and the profile is saved.
        MoneyAndGemScript.SetMoneyAndGem();
        DataManager.hero.ItemsList.Add(currentItemToBuy.id);
        currentItemToBuy.SetCanUse();
        DataManager.SaveProfile();
    }

    public virtual void ChangeEquipTab(UnityEngine.GameObject obj)
    {
        // Strips the first two characters of the button's name, so "BTFootTab" gives "FootTab"; a
        // name that yields none of the five tab names only closes the detail view.
        string tag = obj.name.Substring("BT".Length);
        detailControl.CloseDetail();
        if (tag == "ClothTab")
        {
            // Each branch disables the chosen tab's button, enables the other four, brings its
            // panel to the origin and parks the rest at y 10000.
            clothTabBT.isEnabled = false;
            staffTabBT.isEnabled = true;
            footTabBT.isEnabled = true;
            accTabBT.isEnabled = true;
            setTabBT.isEnabled = true;
            clothTabPanel.transform.localPosition = new UnityEngine.Vector3((float)0, (float)0, (float)0);
            staffTabPanel.transform.localPosition = new UnityEngine.Vector3((float)0, (float)10000, (float)0);
            footTabPanel.transform.localPosition = new UnityEngine.Vector3((float)0, (float)10000, (float)0);
            accTabPanel.transform.localPosition = new UnityEngine.Vector3((float)0, (float)10000, (float)0);
            setTabPanel.transform.localPosition = new UnityEngine.Vector3((float)0, (float)10000, (float)0);
            currentTab = EquipTabSpot.CLOTH;
        }
        else
            if (tag == "StaffTab")
            {
                clothTabBT.isEnabled = true;
                staffTabBT.isEnabled = false;
                footTabBT.isEnabled = true;
                accTabBT.isEnabled = true;
                setTabBT.isEnabled = true;
                staffTabPanel.transform.localPosition = new UnityEngine.Vector3((float)0, (float)0, (float)0);
                clothTabPanel.transform.localPosition = new UnityEngine.Vector3((float)0, (float)10000, (float)0);
                footTabPanel.transform.localPosition = new UnityEngine.Vector3((float)0, (float)10000, (float)0);
                accTabPanel.transform.localPosition = new UnityEngine.Vector3((float)0, (float)10000, (float)0);
                setTabPanel.transform.localPosition = new UnityEngine.Vector3((float)0, (float)10000, (float)0);
                currentTab = EquipTabSpot.STAFF;
            }
            else
                if (tag == "FootTab")
                {
                    clothTabBT.isEnabled = true;
                    staffTabBT.isEnabled = true;
                    footTabBT.isEnabled = false;
                    accTabBT.isEnabled = true;
                    setTabBT.isEnabled = true;
                    footTabPanel.transform.localPosition = new UnityEngine.Vector3((float)0, (float)0, (float)0);
                    clothTabPanel.transform.localPosition = new UnityEngine.Vector3((float)0, (float)10000, (float)0);
                    staffTabPanel.transform.localPosition = new UnityEngine.Vector3((float)0, (float)10000, (float)0);
                    accTabPanel.transform.localPosition = new UnityEngine.Vector3((float)0, (float)10000, (float)0);
                    setTabPanel.transform.localPosition = new UnityEngine.Vector3((float)0, (float)10000, (float)0);
                    currentTab = EquipTabSpot.FOOT;
                }
                else
                    if (tag == "AccTab")
                    {
                        clothTabBT.isEnabled = true;
                        staffTabBT.isEnabled = true;
                        footTabBT.isEnabled = true;
                        accTabBT.isEnabled = false;
                        setTabBT.isEnabled = true;
                        accTabPanel.transform.localPosition = new UnityEngine.Vector3((float)0, (float)0, (float)0);
                        clothTabPanel.transform.localPosition = new UnityEngine.Vector3((float)0, (float)10000, (float)0);
                        staffTabPanel.transform.localPosition = new UnityEngine.Vector3((float)0, (float)10000, (float)0);
                        footTabPanel.transform.localPosition = new UnityEngine.Vector3((float)0, (float)10000, (float)0);
                        setTabPanel.transform.localPosition = new UnityEngine.Vector3((float)0, (float)10000, (float)0);
                        currentTab = EquipTabSpot.ACC;
                    }
                    else
                        if (tag == "SetTab")
                        {
                            clothTabBT.isEnabled = true;
                            staffTabBT.isEnabled = true;
                            footTabBT.isEnabled = true;
                            accTabBT.isEnabled = true;
                            setTabBT.isEnabled = false;
                            setTabPanel.transform.localPosition = new UnityEngine.Vector3((float)0, (float)0, (float)0);
                            clothTabPanel.transform.localPosition = new UnityEngine.Vector3((float)0, (float)10000, (float)0);
                            staffTabPanel.transform.localPosition = new UnityEngine.Vector3((float)0, (float)10000, (float)0);
                            footTabPanel.transform.localPosition = new UnityEngine.Vector3((float)0, (float)10000, (float)0);
                            accTabPanel.transform.localPosition = new UnityEngine.Vector3((float)0, (float)10000, (float)0);
                            currentTab = EquipTabSpot.SET;
                        }
    }

    public virtual void MoveCloth()
    {
        UnityEngine.Vector3 endVec3;
        endVec3 = default(UnityEngine.Vector3);
        // Advances the current tab's page and springs its scroll view there, wrapping to page 0
        // once the next page would pass half the item count. Example: 5 body items give 5 / 2 = 2
        // in integer division, so pages run 0, 1, 2, 0.
        if (currentTab == EquipTabSpot.CLOTH)
        {
            if (currentBodyPage + 1 > bodyItemList.Count / 2)
                currentBodyPage = 0;
            else
                currentBodyPage = currentBodyPage + 1;
            float tempX = clothGridItem.transform.parent.localPosition.x;
            // Target Y steps by the grid's cellWidth per page from the start Y saved in Awake,
            // keeping X and Z; e.g. start 0, cellWidth 200 and page 2 aim at y 400.
            float tempY = startClothScrollViewPanelY + (currentBodyPage)*clothGridItem.cellWidth;
            UnityEngine.Vector3 vec3Holder = clothGridItem.transform.parent.localPosition;
            float tempZ = vec3Holder.z;
            endVec3 = new UnityEngine.Vector3(tempX, tempY, tempZ);
            // SpringPanel animates the scroll view toward the target with strength 13 instead of
            // jumping there.
            SpringPanel.Begin(((UnityEngine.Component)clothGridItem.transform.parent).gameObject, endVec3, 13f);
        }
        else
            if (currentTab == EquipTabSpot.STAFF)
            {
                // The other tabs repeat the same paging with their own list, page counter, grid
                // and start Y.
                if (currentStaffPage + 1 > staffItemList.Count / 2)
                    currentStaffPage = 0;
                else
                    currentStaffPage = currentStaffPage + 1;
                float tempX = staffGridItem.transform.parent.localPosition.x;
                float tempY = startStaffScrollViewPanelY + (currentStaffPage)*staffGridItem.cellWidth;
                UnityEngine.Vector3 vec3Holder = staffGridItem.transform.parent.localPosition;
                float tempZ = vec3Holder.z;
                endVec3 = new UnityEngine.Vector3(tempX, tempY, tempZ);
                SpringPanel.Begin(((UnityEngine.Component)staffGridItem.transform.parent).gameObject, endVec3, 13f);
            }
            else
                if (currentTab == EquipTabSpot.FOOT)
                {
                    if (currentFootPage + 1 > footItemList.Count / 2)
                        currentFootPage = 0;
                    else
                        currentFootPage = currentFootPage + 1;
                    float tempX = footGridItem.transform.parent.localPosition.x;
                    float tempY = startFootScrollViewPanelY + (currentFootPage)*footGridItem.cellWidth;
                    UnityEngine.Vector3 vec3Holder = footGridItem.transform.parent.localPosition;
                    float tempZ = vec3Holder.z;
                    endVec3 = new UnityEngine.Vector3(tempX, tempY, tempZ);
                    SpringPanel.Begin(((UnityEngine.Component)footGridItem.transform.parent).gameObject, endVec3, 13f);
                }
                else
                    if (currentTab == EquipTabSpot.ACC)
                    {
                        if (currentAccPage + 1 > accItemList.Count / 2)
                            currentAccPage = 0;
                        else
                            currentAccPage = currentAccPage + 1;
                        float tempX = accGridItem.transform.parent.localPosition.x;
                        float tempY = startAccScrollViewPanelY + (currentAccPage)*accGridItem.cellWidth;
                        UnityEngine.Vector3 vec3Holder = accGridItem.transform.parent.localPosition;
                        float tempZ = vec3Holder.z;
                        endVec3 = new UnityEngine.Vector3(tempX, tempY, tempZ);
                        SpringPanel.Begin(((UnityEngine.Component)accGridItem.transform.parent).gameObject, endVec3, 13f);
                    }
                    else
                        if (currentTab == EquipTabSpot.SET)
                        {
                            if (currentSetPage + 1 > setItemList.Count / 2)
                                currentSetPage = 0;
                            else
                                currentSetPage = currentSetPage + 1;
                            float tempX = setGridItem.transform.parent.localPosition.x;
                            float tempY = startSetScrollViewPanelY + (currentSetPage)*setGridItem.cellWidth;
                            UnityEngine.Vector3 vec3Holder = setGridItem.transform.parent.localPosition;
                            float tempZ = vec3Holder.z;
                            endVec3 = new UnityEngine.Vector3(tempX, tempY, tempZ);
                            SpringPanel.Begin(((UnityEngine.Component)setGridItem.transform.parent).gameObject, endVec3, 13f);
                        }
    }

    public virtual void Main()
    {
    }
}
