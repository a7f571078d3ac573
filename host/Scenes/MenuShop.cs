using UnityEngine;

/// <summary>
/// The menu's in-app shop: InAppController and PopupRestoreController on "_Controller" (with the
/// PopupAnimationScript its panel tweens through), the in-app panel with seven InAppBTInfo buttons
/// (six gem packs and remove-ads, in iapconfig's order), restore and close, the first-diamond panel,
/// the restore popup (all from BuildInAppShop, which the battle scenes use too), and a "Button Add Gem"
/// on the money and gem panel that opens the shop. The success and failure popups are PopupSSController's.
/// </summary>
public static partial class Scenes
{
	static partial void BuildMenuShop(GameObject uiRoot, GameObject controller)
	{
		Build.Add<PopupAnimationScript>(controller);
		BuildInAppShop(uiRoot, controller);

		// The shop's opener sits beside the gem count (on MoneyAndGemScript's panel when the core built one).
		GameObject moneyPanel = null;
		foreach (MoneyAndGemScript m in uiRoot.GetComponentsInChildren<MoneyAndGemScript>(true))
			moneyPanel = m.moneyAndGemPanel;
		CityShopLabel(Build.Button("Button Add Gem", moneyPanel ?? uiRoot, controller, "OpenInAppPanel", true), "+");
	}

	/// <summary>
	/// The in-app shop, the menu's and the battle's: InAppController and PopupRestoreController on
	/// controller, the in-app panel under parent with its seven InAppBTInfo buttons, restore, close and
	/// the first-diamond panel, and the restore popup.
	/// </summary>
	static InAppController BuildInAppShop(GameObject parent, GameObject controller)
	{
		InAppController inApp = Build.Add<InAppController>(controller);
		GameObject panel = Build.Obj("InApp Panel", parent);
		inApp.inAppPanel = panel;
		Build.Sprite("Background", panel, "inapp_bg");
		for (int i = 0; i < 7; i++)
		{
			GameObject bt = Build.Button(i < 6 ? "Button Gem " + (i + 1) : "Button Remove Ad", panel, controller, "Purchase", true);
			CityShopLabel(bt, i < 6 ? "Gems" : "Remove Ads");
			InAppBTInfo info = Build.Add<InAppBTInfo>(bt);
			info.realMLabel = Build.Label("Price", bt);
			info.gemLabel = Build.Label("Gem", bt);
			inApp.inAppBtList.Add(info);
			if (i == 6)
				inApp.removeAdBT = bt.GetComponent<UIImageButton>();
		}
		CityShopLabel(Build.Button("Button Restore", panel, controller, "Restore", true), "Restore");
		CityShopLabel(Build.Button("Button Close Shop", panel, controller, "CloseInappPopup", true), "Close");
		inApp.firstDiamondPanel = Build.Obj("First Diamond Panel", panel);
		Build.Add<Animation>(inApp.firstDiamondPanel);
		Build.Label("Label", inApp.firstDiamondPanel, "+20");

		PopupRestoreController restore = Build.Add<PopupRestoreController>(controller);
		restore.popupPanel = Build.Obj("Popup Restore", parent);
		restore.label = Build.Label("Label", restore.popupPanel);
		CityShopLabel(Build.Button("Button OK", restore.popupPanel, controller, "ClosePopup", true), "OK");
		return inApp;
	}

	static void CityShopLabel(GameObject button, string text)
	{
		button.transform.Find("Label").GetComponent<UILabel>().text = text;
	}
}
