/*
 * Shows one popup through a static entry point, with text only for type 0 or with an image for
 * other types, and stores a URL and a callback. Closing calls the callback with false. Accepting
 * calls it with true, then opens the social screen or the URL.
 */
using UnityEngine;

public class CheerController : MonoBehaviour {
	
	[System.NonSerialized]
	static CheerController instance;
	
	public GameObject cheerPanel;
	
	public GameObject type1Group;
	public GameObject type2Group;
	
	public UILabel		type1Label;
	public UILabel		type2Label;
	public UITexture	type2Texture;
	
	public Boo.Lang.ICallable acceptFunction;
	
	string currentUrl;

	public void Awake ()
	{
		// The last instance to run Awake is used; Cheer does nothing until one exists.
		instance = this;
	}
	
	public void Start ()
	{
		
	}
	
	public void Update ()
	{
		
	}

	public static void Cheer(int type, string url, string message, Texture2D image, Boo.Lang.ICallable callback)
	{
		if(instance == null) return;
		instance.CheerInClass(type, url, message, image, callback);
	}
	
	public void CheerInClass(int type, string url, string message, Texture2D image, Boo.Lang.ICallable callback)
	{
		cheerPanel.SetActive(true);
		
		if(type == 0)
		{
			type1Group.SetActive(true);
			type2Group.SetActive(false);
			
			type1Label.text = message;
		}
		else
		{
			type1Group.SetActive(false);
			type2Group.SetActive(true);
			
			type2Label.text = message;
			type2Texture.mainTexture = image;
		}
		this.currentUrl = url;
		
		this.acceptFunction = callback;
	}
	
	public void ClosePopup()
	{
		// Reports dismissal to the caller with false before hiding the panel.
		if(this.acceptFunction != null) this.acceptFunction.Call(new object[]{false});
		cheerPanel.SetActive(false);
	}
	
	public void OpenURL()
	{
		if(this.acceptFunction != null) this.acceptFunction.Call(new object[]{true});
		
		// The value "social" goes to the in-game social screen instead of the browser.
		if(this.currentUrl == "social")MenuController.instance.GoToSocial(GameObject.Find("ButtonSocial"));
		else Application.OpenURL(this.currentUrl);
		
		cheerPanel.SetActive(false);
	}
}
