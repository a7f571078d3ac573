using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The Menu Scene's Social view: SocialController with its left panel (Friends/World/Inbox tabs, invite,
/// post on wall, Facebook page, load my data from the cloud) and right panel (a scroll view and grid per
/// tab, the empty-list labels, the loading panel), and the row prefabs it adds to the grids
/// ("UI/SendGiftPF" for friends and world, "UI/AcceptGiftPF" for the inbox).
/// </summary>
public static partial class Scenes
{
	const string SendGiftPF = "UI/SendGiftPF", AcceptGiftPF = "UI/AcceptGiftPF";

	static partial void BuildMenuSocial(GameObject uiRoot)
	{
		GameObject root = Build.Obj("SocialPanel", uiRoot);
		SocialController social = Build.Add<SocialController>(root);
		social.sendGiftPF = (GameObject)Resources.Load(SendGiftPF);
		social.acceptGiftPF = (GameObject)Resources.Load(AcceptGiftPF);

		GameObject left = Build.Obj("LeftSocialPanel", root);
		social.leftSocialPanel = left;
		social.showTabLB = Build.Label("TabLabel", left);
		social.friendBT = SocialButton("ButtonFriend", left, root, "ChangeSocialTab", "FriendMode", true).GetComponent<UIImageButton>();
		social.worldBT = SocialButton("ButtonWorld", left, root, "ChangeSocialTab", "WorldMode", true).GetComponent<UIImageButton>();
		social.inboxBT = SocialButton("ButtonInbox", left, root, "ChangeSocialTab", "InboxMode", true).GetComponent<UIImageButton>();
		social.btInSocialList = new List<UIButton>();
		social.btInSocialList.Add(SocialButton("ButtonInvite", left, root, "InviteFriend", "Invite", false).GetComponent<UIButton>());
		social.btInSocialList.Add(SocialButton("ButtonPostOnWall", left, root, "PostOnWall", "PostOnWall", false).GetComponent<UIButton>());
		GameObject facebook = SocialButton("ButtonFacebook", left, root, "OpenFacebook", null, false);
		facebook.transform.Find("Label").GetComponent<UILabel>().text = "Facebook";
		social.btInSocialList.Add(facebook.GetComponent<UIButton>());
		social.btInSocialList.Add(SocialButton("ButtonLoadMyData", left, root, "LoadMyData", "CloudLoad", false).GetComponent<UIButton>());

		GameObject right = Build.Obj("RightSocialPanel", root);
		social.rightSocialPanel = right;
		social.friendPanel = SocialList("Friend", right, out social.friendGrid);
		social.worldPanel = SocialList("World", right, out social.worldGrid);
		social.inboxPanel = SocialList("Inbox", right, out social.inboxGrid);
		social.emptyFriendLB = Build.Label("EmptyFriendLabel", right, "No friends yet");
		social.emptyInboxLB = Build.Label("EmptyInboxLabel", right, "No gifts");
		GameObject loading = Build.Obj("PanelLoading", root, new Vector3(0, 10000, 0));
		Build.Add<AutoLocalization>(Build.Label("Label", loading).gameObject).descriptionName = "Loading";
		social.panelLoading = loading;
	}

	static void RegisterMenuSocialPrefabs()
	{
		Resources.RegisterPrefab(SendGiftPF, () => SocialRow("SendGiftPF", "SendGift", "SendGift"));
		Resources.RegisterPrefab(AcceptGiftPF, () => SocialRow("AcceptGiftPF", "AcceptGift", "Accept"));
	}

	static GameObject SocialButton(string name, GameObject parent, GameObject target, string function, string textId, bool image)
	{
		GameObject bt = Build.Button(name, parent, target, function, image);
		if (textId != null)
			Build.Add<AutoLocalization>(bt.transform.Find("Label").gameObject).descriptionName = textId;
		return bt;
	}

	/// <summary>"&lt;Tab&gt;View" (the holder the controller moves away to hide a tab) / "&lt;Tab&gt;Panel" (scroll view) / "&lt;Tab&gt;Grid".</summary>
	static GameObject SocialList(string tab, GameObject parent, out GameObject grid)
	{
		GameObject view = Build.Obj(tab + "View", parent, new Vector3(0, 10000, 0));
		GameObject panel = Build.Obj(tab + "Panel", view);
		Build.Add<UIPanel>(panel);
		Build.Add<UIScrollView>(panel);
		grid = Build.Obj(tab + "Grid", panel);
		UIGrid g = Build.Add<UIGrid>(grid);
		g.arrangement = UIGrid.Arrangement.Vertical;
		g.cellHeight = 100f;
		return panel;
	}

	/// <summary>A friend row: name, picture, the gift button (sends function to the controller set by SetInfo), its countdown, and the detail group.</summary>
	static GameObject SocialRow(string name, string function, string buttonTextId)
	{
		GameObject row = Build.Obj(name);
		Build.Add<UIDragScrollView>(row);
		FriendInfo info = Build.Add<FriendInfo>(row);
		Build.Add<SocialRowName>(row).prefix = function == "AcceptGift" ? "Gift " : "Friend ";
		info.nameLabel = Build.Label("Name", row);
		info.showPicTexture = Build.Add<UITexture>(Build.Obj("Picture", row));
		info.sendGiftButton = SocialButton("Button" + function, row, null, function, buttonTextId, true).GetComponent<UIImageButton>();
		UIButtonMessage message = info.sendGiftButton.gameObject.AddComponent<UIButtonMessage>();
		message.functionName = function;
		info.countLabel = Build.Label("Count", row);
		GameObject detail = Build.Obj("Detail", row);
		info.detailGroup = detail;
		info.levelLabel = Build.Label("Level", detail);
		info.moneyLabel = Build.Label("Money", detail);
		info.starLabel = Build.Label("Star", detail);
		for (int i = 1; i <= 3; i++)
			info.spellSet.Add(Build.Sprite("Spell" + i, detail, "BlankNew"));
		detail.SetActive(false);
		return row;
	}
}

/// <summary>
/// Host glue: names each row after the friend (or gift sender) it shows, "Friend anna" / "Gift anna", so that
/// typed commands can reach one row (the clones of a prefab would all be "SendGiftPF(Clone)").
/// </summary>
public class SocialRowName : MonoBehaviour
{
	public string prefix;

	void Update()
	{
		FriendInfo info = GetComponent<FriendInfo>();
		if (info != null && info.id != null)
			gameObject.name = prefix + info.id;
	}
}
