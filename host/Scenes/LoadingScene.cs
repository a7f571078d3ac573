using UnityEngine;

/// <summary>
/// The "Loading Scene": LoadSceneController with its slider and labels. It loads the scene named
/// by ScreenController.currentScene (turning a new player's Level 01 into the CutScene first).
/// </summary>
public static partial class Scenes
{
	static void RegisterLoading()
	{
		Application.RegisterScene("Loading Scene", () =>
		{
			GameObject camera = Build.Obj("Camera", null, new Vector3(0, 10, 0));
			camera.tag = "MainCamera";
			Build.Add<Camera>(camera);
			GameObject uiRoot = Build.Obj("UI Root", null, new Vector3(5000, 0, 5000));
			LoadSceneController loader = Build.Add<LoadSceneController>(Build.Obj("LoadSceneController", uiRoot));
			GameObject slider = Build.Obj("Slider", uiRoot);
			loader.slider = Build.Add<UISlider>(slider);
			loader.slider.foregroundWidget = Build.Sprite("Foreground", slider, "LoadingBar");
			loader.slider.value = 0;
			loader.loadingLB = Build.Label("Loading Label", uiRoot);
			loader.detailLB = Build.Label("Detail Label", uiRoot);
		});
	}
}
