using UnityEngine;

/// <summary>
/// The "Menu Scene": the main camera, the UI root with the menu's views and the "_Controller"
/// object (the in-app shop). The views of the hero, the social page and the war room are built by
/// their own parts of this class (MenuHero.cs, MenuSocial.cs, MenuWarRoom.cs).
/// </summary>
public static partial class Scenes
{
	static partial void BuildMenuHero(GameObject uiRoot);
	static partial void BuildMenuSocial(GameObject uiRoot);
	static partial void BuildMenuWarRoom(GameObject uiRoot);

	static void RegisterMenu()
	{
		Application.RegisterScene("Menu Scene", () =>
		{
			GameObject camera = Build.Obj("Main Camera", null, new Vector3(21.69f, 11.22f, -21.1f));
			camera.tag = "MainCamera";
			Build.Add<Camera>(camera);
			GameObject uiRoot = Build.Obj("UI Root");
			GameObject controller = Build.Obj("_Controller", uiRoot);
			BuildMenuCore(uiRoot, controller);
			BuildMenuHero(uiRoot);
			BuildMenuSocial(uiRoot);
			BuildMenuWarRoom(uiRoot);
		});
	}

	/// <summary>The menu's own views: main buttons, options, map, city, achievements, shop, popups.</summary>
	static void BuildMenuCore(GameObject uiRoot, GameObject controller)
	{
	}
}
