/*
 * Runs the in-app purchase panel. On start it binds each DataManager IAP item to the button at the
 * same list position. Purchase turns a button's index into a product ID for IAPManager, and a
 * success adds that item's gems, or sets the RemoveAd pref when the item has zero gems, then
 * counts the purchase and saves the profile. Opening and closing share the openInApp flag, so
 * repeated opens are ignored until the delayed close finishes. An optional callback given at open
 * runs on close in place of closing the black overlay.
 */
using System.Collections.Generic;

[System.Serializable]
public class InAppController : UnityEngine.MonoBehaviour
{
	public UnityEngine.GameObject inAppPanel;
	
	public UnityEngine.GameObject firstDiamondPanel;
	
	public List<InAppBTInfo> inAppBtList;
	
	public UIImageButton removeAdBT;
	
	[System.NonSerialized]
	private static InAppController instance;
	
	/// <summary>
	/// Set by either OpenInAppPanel overload and cleared only in InvokeCloseInappPopup, which runs
	/// 0.5 s after CloseInappPopup.
	/// </summary>
	bool openInApp;
	
	/// <summary>
	/// Stored only by the one-argument OpenInAppPanel, called once by CloseInappPopup, then
	/// cleared.
	/// </summary>
	Boo.Lang.ICallable currentFunction;
	
	public InAppController()
	{
		this.inAppBtList = new System.Collections.Generic.List<InAppBTInfo>();
	}
	
	public virtual void Awake()
	{
		instance = this;
	}
	
	public virtual void Start()
	{
		inAppPanel.SetActive(false);
		IAPItem iapItem;
		{
			var _e = UnityScript.Lang.UnityRuntimeServices.GetEnumerator(DataManager.iap.items);
			while (_e.MoveNext()) {
				var _item = _e.Current;
				if (!(_item is IAPItem)) _item = Boo.Lang.Runtime.RuntimeServices.Coerce(_item, typeof(IAPItem));
				iapItem = (IAPItem)_item;
				{
					try
					{
						// IndexOf returns the item's first position, so the item's list position
						// doubles as the button index. If inAppBtList has fewer entries than
						// items, the indexer throws and the empty catch skips that item.
						if (this.inAppBtList[DataManager.iap.items.IndexOf(iapItem)] != null)
						{
							this.inAppBtList[DataManager.iap.items.IndexOf(iapItem)].index = DataManager.iap.items.IndexOf(iapItem);
							UnityScript.Lang.UnityRuntimeServices.Update(_e, iapItem);
							this.inAppBtList[DataManager.iap.items.IndexOf(iapItem)].SetInfo(iapItem);
							UnityScript.Lang.UnityRuntimeServices.Update(_e, iapItem);
						}
					}
					catch(System.Exception )
					{
					}
				}
			}
		}
		// A stored value of 1 means remove-ad was bought before, so its button starts disabled.
		if (UnityEngine.PlayerPrefs.GetInt("RemoveAd") == 1)
		{
			this.removeAdBT.isEnabled = false;
		}
		if (DataManager.hero.PurchaseCount > 0)
		{
			this.firstDiamondPanel.SetActive(false);
		}
	}
	
	public virtual void Update()
	{
	}
	
	public virtual void OpenInAppPanel()
	{
		if (this.openInApp)
		{
			return;
		}
		if (UnityEngine.Application.loadedLevelName == "Menu Scene")
		{
			MenuController.ShowPopup();
		}
		this.gameObject.SendMessage("OpenTweenPopup", this.inAppPanel);
		BlackAlphaController.OpenBlackAlphaForPopup();
		if (DataManager.hero.PurchaseCount == 0)
		{
			this.firstDiamondPanel.GetComponent<UnityEngine.Animation>().Play();
		}
		this.openInApp = true;
	}
	
	/// <summary>
	/// Unlike the parameterless overload, this one does not open the black overlay. The stored fc
	/// is run by CloseInappPopup instead of the overlay close.
	/// </summary>
	public virtual void OpenInAppPanel(Boo.Lang.ICallable fc)
	{
		if (this.openInApp)
		{
			return;
		}
		if (UnityEngine.Application.loadedLevelName == "Menu Scene")
		{
			MenuController.ShowPopup();
		}
		this.gameObject.SendMessage("OpenTweenPopup", this.inAppPanel);
		if (DataManager.hero.PurchaseCount == 0)
		{
			this.firstDiamondPanel.GetComponent<UnityEngine.Animation>().Play();
		}
		this.currentFunction = fc;
		this.openInApp = true;
	}
	
	public virtual void CloseInappPopup()
	{
		this.gameObject.SendMessage("CloseTweenPopup", this.inAppPanel);
		// The panel is hidden and openInApp reset 0.5 s later, so any open request during that gap
		// returns early.
		Invoke("InvokeCloseInappPopup", 0.50f);
		if (!Boo.Lang.Runtime.RuntimeServices.EqualityOperator(this.currentFunction, null))
		{
			this.currentFunction.Call(new object[]{});
		}
		else
		{
			BlackAlphaController.CloseBlackAlphaForPopup();
		}
		this.currentFunction = null;
	}
	
	public virtual void InvokeCloseInappPopup()
	{
		this.inAppPanel.SetActive(false);
		if (UnityEngine.Application.loadedLevelName == "Menu Scene")
		{
			MenuController.ClosePopup();
		}
		this.openInApp = false;
	}
	
	public virtual void Purchase(UnityEngine.GameObject btObj)
	{
		InAppBTInfo inAppBtInfo = (InAppBTInfo)btObj.GetComponent(typeof(InAppBTInfo));
		string productID = System.String.Empty;
		int buttonIndex = inAppBtInfo.index;
		// Indices 0 to 5 map to gem products and 6 to remove-ad. Any other index leaves productID
		// empty, and it is still passed to IAPManager.
		if (buttonIndex == 0)
		{
			productID = "th.co.dralano.theuntoldlegend3.gem1";
		}
		else
		if (buttonIndex == 1)
		{
			productID = "th.co.dralano.theuntoldlegend3.gem2";
		}
		else
		if (buttonIndex == 2)
		{
			productID = "th.co.dralano.theuntoldlegend3.gem3";
		}
		else
		if (buttonIndex == 3)
		{
			productID = "th.co.dralano.theuntoldlegend3.gem4";
		}
		else
		if (buttonIndex == 4)
		{
			productID = "th.co.dralano.theuntoldlegend3.gem5";
		}
		else
		if (buttonIndex == 5)
		{
			productID = "th.co.dralano.theuntoldlegend3.gem6";
		}
		else
		if (buttonIndex == 6)
		{
			productID = "th.co.dralano.theuntoldlegend3.removead";
		}
		// The success callback ignores the returned id and credits by buttonIndex with a quantity
		// of 1, which SucceededPurchased does not use.
		IAPManager.Purchase(productID, new ActionCallable<string>(id => this.SucceededPurchased(buttonIndex, 1)), new ActionCallable<string>(this.FailedPurchased));
	}
	
	public virtual void SucceededPurchased(int index, int quantity)
	{
		// An item worth zero gems is treated as the remove-ad product.
		if (DataManager.iap.items[index].Gem == 0)
		{
			UnityEngine.Debug.Log("RemoveAd");
			UnityEngine.PlayerPrefs.SetInt("RemoveAd", 1);
		}
		else
		{
			UnityEngine.Debug.Log("PlusGem");
			DataManager.hero.Gem = DataManager.hero.Gem + DataManager.iap.items[index].Gem;
		}
		DataManager.hero.PurchaseCount = DataManager.hero.PurchaseCount + 1;
		// A bonus of 20 gems applies only on the first purchase. For example, a first buy of a
		// 100-gem item adds 120 gems in total.
		if (DataManager.hero.PurchaseCount == 1)
		{
			DataManager.hero.Gem = DataManager.hero.Gem + 20;
			this.firstDiamondPanel.SetActive(false);
		}
		MoneyAndGemScript.SetMoneyAndGem();
		DataManager.SaveProfile();
		PopupSSController.ShowPopupSS("Succeded");
	}
	
	public virtual void FailedPurchased(string labelStr)
	{
		UnityEngine.Debug.Log("[FailedPurchased]: " + labelStr);
		PopupSSController.ShowPopupSS("Fail");
	}
	
	public virtual void Restore()
	{
		UnityEngine.Debug.Log("Restore");
		// Each restored product is credited as the first item whose Gem is 0, found through
		// FindIndex. Because it goes through SucceededPurchased, a restore also increments
		// PurchaseCount.
		IAPManager.Restore(new ActionCallable(this.RestoreScuccess), new ActionCallable(this.RestoreFail), new ActionCallable<string>(id => this.SucceededPurchased(DataManager.iap.items.FindIndex(item => item.Gem == 0), 1)), new ActionCallable<string>(this.FailedPurchased));
	}
	
	public virtual void RestoreScuccess()
	{
		UnityEngine.Debug.Log("[RestoreScuccess]");
		PopupRestoreController.ShowPopupRestore("RestoreSucceded");
	}
	
	public virtual void RestoreFail()
	{
		UnityEngine.Debug.Log("[RestoreFail]");
		PopupRestoreController.ShowPopupRestore("RestoreFail");
	}
	
	public virtual void Main()
	{
	}
}
