using UnityEngine;

/// <summary>
/// The "Menu Scene": the UI root with the menu's views and the "_Controller" object. Each view is
/// built by its own part of this class: MenuCore.cs (camera, MenuController, main buttons, options,
/// achievements, daily reward, popups), MenuMap.cs, MenuCity.cs, MenuShop.cs, MenuHero.cs,
/// MenuSocial.cs and MenuWarRoom.cs.
/// </summary>
public static partial class Scenes
{
	static partial void BuildMenuCore(GameObject uiRoot, GameObject controller);
	static partial void BuildMenuMap(GameObject uiRoot);
	static partial void BuildMenuCity(GameObject uiRoot);
	static partial void BuildMenuShop(GameObject uiRoot, GameObject controller);
	static partial void BuildMenuHero(GameObject uiRoot);
	static partial void BuildMenuSocial(GameObject uiRoot);
	static partial void BuildMenuWarRoom(GameObject uiRoot);

	static void RegisterMenu()
	{
		Application.RegisterScene("Menu Scene", () =>
		{
			GameObject uiRoot = Build.Obj("UI Root", null, new Vector3(5000, 0, 5000));
			GameObject controller = Build.Obj("_Controller", uiRoot);
			BuildMenuCore(uiRoot, controller);
			BuildMenuMap(uiRoot);
			BuildMenuCity(uiRoot);
			BuildMenuShop(uiRoot, controller);
			BuildMenuHero(uiRoot);
			BuildMenuSocial(uiRoot);
			BuildMenuWarRoom(uiRoot);
		});
	}
}
