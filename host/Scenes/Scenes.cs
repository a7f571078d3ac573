using System.Reflection;
using UnityEngine;

/// <summary>
/// The scenes and prefabs, built in code in place of Unity's scene and prefab files. Each part of
/// this class registers its scenes (and the prefabs they load) in a static method named Register...;
/// RegisterAll calls them all.
/// </summary>
public static partial class Scenes
{
	public static void RegisterAll()
	{
		foreach (MethodInfo m in typeof(Scenes).GetMethods(BindingFlags.Static | BindingFlags.NonPublic | BindingFlags.Public))
			if (m.Name.StartsWith("Register") && m.Name != "RegisterAll" && m.GetParameters().Length == 0)
				m.Invoke(null, null);
	}

	/// <summary>The first scene: the persistent managers, and ExtraInit moving on to the Menu Scene.</summary>
	static void RegisterFirst()
	{
		Application.RegisterScene(GameHost.FirstScene, () =>
		{
			Build.Add<DataManager>(Build.Obj("DataManager"));
			Build.Add<EventManager>(Build.Obj("EventManager"));
			Build.Add<ScreenController>(Build.Obj("ScreenController"));
			Build.Add<AdManager>(Build.Obj("AdManager"));
			Build.Add<QualityManager>(Build.Obj("QualityManager"));
			Build.Add<RewardManager>(Build.Obj("RewardManager"));
			Build.Add<ShareManager>(Build.Obj("ShareManager"));
			Build.Add<SocialHelper>(Build.Obj("SocialHelper"));
			Build.Add<SocialManager>(Build.Obj("SocialManager"));
			Build.Add<CustomManager>(Build.Obj("CustomManager"));
			Build.Add<IAPManager>(Build.Obj("IAPManager"));
			GameObject ui = Build.Obj("UI Root");
			ExtraInit init = Build.Add<ExtraInit>(Build.Obj("ExtraInit", ui));
			init.sceneToLoad = "Menu Scene";
			init.slider = Build.Add<UISlider>(Build.Obj("Slider", ui));
		});
	}

	/// <summary>BlackAlphaController: the black fade, the white flash and the black backdrop (with a collider) behind popups, all hidden.</summary>
	static void BuildFader(GameObject parent)
	{
		BlackAlphaController fades = Build.Add<BlackAlphaController>(Build.Obj("BlackAlphaController", parent));
		fades.blackSpr = Build.Sprite("Black Alpha", fades.gameObject, "black");
		fades.blackSprObj = fades.blackSpr.gameObject;
		fades.tweenAlpha = Build.Add<TweenAlpha>(fades.blackSprObj);
		fades.whiteSpr = Build.Sprite("White Alpha", fades.gameObject, "white");
		fades.whiteSprObj = fades.whiteSpr.gameObject;
		fades.whiteTweenAlpha = Build.Add<TweenAlpha>(fades.whiteSprObj);
		fades.blackSprForPopup = Build.Sprite("Black Alpha For Popup", fades.gameObject, "black");
		fades.blackSprForPopupObj = fades.blackSprForPopup.gameObject;
		Build.Add<BoxCollider>(fades.blackSprForPopupObj);
		foreach (GameObject go in new[] { fades.blackSprObj, fades.whiteSprObj, fades.blackSprForPopupObj })
		{
			TweenAlpha tween = go.GetComponent<TweenAlpha>();
			if (tween != null)
				tween.enabled = false;
			go.GetComponent<UISprite>().alpha = 0;
			go.SetActive(false);
		}
	}
}
