/*
 * Builds the intro scene and hands its objects to CutSceneMovieController as fields: a camera at y
 * 30 with the single camera clip, a UI root at 5000,0,5000 holding the controller, the fader, the
 * dialog panel, the skip button and the white flash, and a stage with the wizard, particles,
 * fires, orc group, rainbow and two props.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The "CutScene" scene: the intro movie a new player sees before Level 01. CutSceneMovieController
/// runs shots 0..5 (camera clip, wizard, spell flash, fires going out, rainbow), each with dialog
/// pages from Text/cutscene_movie that advance on a tap; the skip button closes it at once.
/// </summary>
public static partial class Scenes
{
	static void RegisterCutScene()
	{
		Application.RegisterScene("CutScene", () =>
		{
			GameObject camera = Build.Obj("Main Camera", null, new Vector3(0, 30, 0));
			camera.tag = "MainCamera";
			Build.Add<Camera>(camera);
			// AddClip registers the clip under its own name, so it can be played by that name.
			Build.Add<Animation>(camera).AddClip(new AnimationClip { name = "camera_MainToOrc" }, "camera_MainToOrc");

			GameObject uiRoot = Build.Obj("UI Root", null, new Vector3(5000, 0, 5000));
			CutSceneMovieController movie = Build.Add<CutSceneMovieController>(Build.Obj("CutSceneMovieController", uiRoot));
			BuildFader(uiRoot);
			GameObject panel = Build.Obj("Tutorial Panel", uiRoot);
			movie.tutorialPanel_Base = panel;
			movie.moveInAnimation = new AnimationClip { name = "Tutorial Move In" };
			movie.moveOutAnimation = new AnimationClip { name = "Tutorial Move Out" };
			Animation panelAnimation = Build.Add<Animation>(panel);
			// The panel's Animation holds the very clip objects the controller keeps, each under
			// its own name.
			panelAnimation.AddClip(movie.moveInAnimation, movie.moveInAnimation.name);
			panelAnimation.AddClip(movie.moveOutAnimation, movie.moveOutAnimation.name);
			Build.Sprite("Background", panel, "DialogBox");
			Build.Label("Conversation Label", panel);
			// With no image flag the skip button gets a plain UIButton, and its click sends
			// SkipCutScene to the controller's object.
			Build.Button("Skip Button", uiRoot, movie.gameObject, "SkipCutScene");
			movie.whiteSpr = Build.Sprite("White Flash", uiRoot, "White");
			// Alpha 0 makes the flash start invisible.
			movie.whiteSpr.alpha = 0;
			// This runs after every UI child exists, because Layer only reaches objects already
			// under uiRoot.
			Build.Layer(uiRoot, 17);

			// The village stage the shots play on.
			GameObject stage = Build.Obj("Stage");
			movie.soundSource = Build.Blank("Sound Source", stage);
			movie.skipSound = new AudioClip { name = "skip" };
			movie.openWizardSound = new AudioClip { name = "open_wizard" };
			movie.spellSound = new AudioClip { name = "spell" };
			movie.particleWizard = Build.Obj("Particle Wizard", stage);
			movie.particleWizard.SetActive(false);
			movie.playerCharacter = Build.Obj("Wizard", stage);
			Build.Add<Animator>(movie.playerCharacter);
			movie.playerBoot = Build.Obj("Boot Wizard", movie.playerCharacter);
			Build.Add<Animator>(movie.playerBoot);
			// The boot is a child of the wizard, so hiding the wizard hides both.
			movie.playerCharacter.SetActive(false);
			movie.particleFire = new List<GameObject>();
			for (int i = 1; i <= 3; i++)
				movie.particleFire.Add(Build.Obj("Fire " + i, stage, new Vector3(i * 5, 0, 0)));
			movie.orcGroup = Build.Obj("Orc Group", stage);
			movie.rainbowObj = Build.Obj("Rainbow", stage);
			Build.Add<MeshRenderer>(movie.rainbowObj);
			movie.stuff1 = Build.Obj("Stuff 1", stage);
			movie.stuff1.SetActive(false);
			movie.stuff2 = Build.Obj("Stuff 2", stage);
			movie.stuff2.SetActive(false);
		});
	}
}
