/*
 * Sets the level number for the loaded scene and shows it on the stage label. The static
 * levelIndexToSet is used if it was set before; if it is 0, the number is read from the second
 * space-separated word of the scene name.
 */
using System;
using Boo.Lang.Runtime;

[Serializable]
public class LevelSetup : UnityEngine.MonoBehaviour
{
	/// <summary>
	/// Static, so a value set before a scene loads carries into Awake here. Zero means it is unset.
	/// </summary>
	[NonSerialized]
	public static int levelIndexToSet;
	
	public string resourcePath;
	
	private string levelIndex;
	
	public UILabel stageLB;
	
	public LevelSetup()
	{
		levelIndex = "";
	}
	
	static LevelSetup()
	{
		levelIndexToSet = 0;
	}

	public virtual void Awake()
	{
		string[] array = UnityEngine.Application.loadedLevelName.Split(new[] { ' ' });
		if (levelIndexToSet == 0)
			levelIndexToSet = UnityScript.Lang.UnityBuiltins.parseInt(array[1]);
		
		// Pads to two digits, so 7 becomes "07" and 12 stays "12".
		if (levelIndexToSet < 10)
			levelIndex = "0" + levelIndexToSet;
		else
			levelIndex = "" + levelIndexToSet;
		
		stageLB.text = TextManager.GetText("Stage") + " " + levelIndexToSet;
		gameObject.AddComponent(typeof(RefreshShaderParticle));
	}

	public virtual void Update()
	{
	}

	public virtual void Main()
	{
	}
}
