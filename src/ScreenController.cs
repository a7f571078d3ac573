/*
 * Keeps its object alive across scene loads and routes scene changes through the scene named
 * Loading Scene, recording the requested scene name in the static currentScene field.
 */
using System;
using UnityEngine;

[Serializable]
public class ScreenController : MonoBehaviour
{
	[NonSerialized]
	public static string currentScene = string.Empty;

	public ScreenController(){}

	public virtual void  Awake (){
		DontDestroyOnLoad(gameObject);
	}

	public virtual void  Start (){}

	public virtual void  Update (){}

	public static void  DownloadScene ( string nameScene  ){
		currentScene = nameScene;
		Application.LoadLevel( "Loading Scene" );
	}
}
