/*
 * Shows one shared popup panel whose single label and five button groups (dialog, notice, trick,
 * yes/no, OK) are switched by static Show methods. Awake stores the scene instance in a static
 * field, so every static method needs Awake to have run first. Each Show method sets the label
 * text, activates the panel and enables only the group it needs. Text is looked up through
 * TextManager unless the method name ends in DontGetText. Methods that take a callback store it in
 * currentAcceptFunction, which Accept later runs before closing.
 */
using UnityEngine;

[System.Serializable]
public class PopupSSController : MonoBehaviour
{
	public GameObject popupPanel;
	
	public UILabel label;
	
	public GameObject dialogGroup;
	public GameObject notiGroup;
	public GameObject trickGroup;
	public GameObject ynGroup;
	public GameObject okGroup;
	
	/// <summary>
	/// Set by Awake; if more than one controller wakes, the last one wins. The static Show methods
	/// read it without a null check.
	/// </summary>
	[System.NonSerialized]
	private static PopupSSController instance;

	/// <summary>
	/// Holds the callback of the current dialog, yes/no or OK popup. Show methods without a
	/// callback leave it unchanged, so only ClosePopupSS clears it.
	/// </summary>
	private Boo.Lang.ICallable currentAcceptFunction;
	
	public virtual void  Awake (){instance = this;}

	public virtual void Start (){}
	public virtual void Update (){
	}
	
	/// <summary>
	/// Plain notice with str shown as given. The three optional groups go through Unity's object
	/// truth test, so unassigned ones are skipped; dialogGroup and notiGroup must always be
	/// assigned.
	/// </summary>
	public static void  ShowPopupDontGetText ( string str  ){
		instance.label.text = str;
		instance.popupPanel.SetActive( true );
		instance.dialogGroup.SetActive( false );
		instance.notiGroup.SetActive( true );
		if( instance.trickGroup )
			instance.trickGroup.SetActive( false );
		if( instance.ynGroup )
			instance.ynGroup.SetActive( false );
		if( instance.okGroup )
			instance.okGroup.SetActive( false );
	}
	
	public static void  ShowPopupSS ( string str  ){
		// A string containing '=' is shown as ready text; anything else is treated as a
		// TextManager key. For example, "Gold=5" appears as is, while "NoPromoCode" is looked up.
		if( str.Contains("=") )
			instance.label.text = str;
		else
			instance.label.text = TextManager.GetText( str );
			
		instance.popupPanel.SetActive( true );
		instance.dialogGroup.SetActive( false );
		instance.notiGroup.SetActive( true );
		if( instance.trickGroup )
			instance.trickGroup.SetActive( false );
		if( instance.ynGroup )
			instance.ynGroup.SetActive( false );
		if( instance.okGroup )
			instance.okGroup.SetActive( false );
	}

	/// <summary>
	/// Hides the panel and drops the stored callback.
	/// </summary>
	public virtual void  ClosePopupSS (){
		popupPanel.SetActive( false );
		currentAcceptFunction= null;
	}
	
	
	/// <summary>
	/// Dialog layout with a looked-up text; the callback waits for Accept.
	/// </summary>
	public static void  ShowDialogPopupSS ( string str ,   Boo.Lang.ICallable acceptFunction ){
		instance.label.text = TextManager.GetText( str );
		instance.popupPanel.SetActive( true );
		instance.notiGroup.SetActive( false );
		instance.dialogGroup.SetActive( true );
		if( instance.trickGroup )
			instance.trickGroup.SetActive( false );
		if( instance.ynGroup )
			instance.ynGroup.SetActive( false );
		if( instance.okGroup )
			instance.okGroup.SetActive( false );
		instance.currentAcceptFunction = acceptFunction;
	}
	
	public static void  ShowDialogPopupSSDontGetText ( string str ,   Boo.Lang.ICallable acceptFunction ){
		instance.label.text = str;
		instance.popupPanel.SetActive( true );
		instance.notiGroup.SetActive( false );
		instance.dialogGroup.SetActive( true );
		if( instance.trickGroup )
			instance.trickGroup.SetActive( false );
		if( instance.ynGroup )
			instance.ynGroup.SetActive( false );
		if( instance.okGroup )
			instance.okGroup.SetActive( false );
		instance.currentAcceptFunction = acceptFunction;
	}

	/// <summary>
	/// Hides the panel only; unlike ClosePopupSS it keeps currentAcceptFunction.
	/// </summary>
	public virtual void  InvokeClosePopup (){
		popupPanel.SetActive( false );
	}

	/// <summary>
	/// The callback runs before ClosePopupSS clears it. If the callback opens another popup through
	/// this class, the close that follows hides that new popup and clears its callback.
	/// </summary>
	public virtual void  Accept (){
		currentAcceptFunction.Call( new object[0] );
		ClosePopupSS();
	}
	
	/// <summary>
	/// Unlike the other Show methods, this one switches on trickGroup without a presence check, so
	/// trickGroup must be assigned.
	/// </summary>
	public static void  ShowPopupTrick ( string str  ){
		instance.label.text = TextManager.GetText( str );
		Debug.Log( "ShowPopupTrick" );
		instance.popupPanel.SetActive( true );
		instance.dialogGroup.SetActive( false );
		instance.notiGroup.SetActive( false );
		instance.trickGroup.SetActive( true );
		if( instance.ynGroup )
			instance.ynGroup.SetActive( false );
		if( instance.okGroup )
			instance.okGroup.SetActive( false );
	}
	
	public virtual void  OKTrick (){
		// Needs an active object named "_Controller" in the scene with a receiver for
		// AcceptResetProfile.
		GameObject.Find("_Controller").SendMessage("AcceptResetProfile");
	}
	
	
	/// <summary>
	/// Yes/no layout; the callback runs when Accept is called.
	/// </summary>
	public static void  ShowYNPopupSS ( string str ,   Boo.Lang.ICallable acceptFunction ){
		instance.label.text = TextManager.GetText( str );
		instance.popupPanel.SetActive( true );
		instance.notiGroup.SetActive( false );
		instance.dialogGroup.SetActive( false );
		if( instance.trickGroup )
			instance.trickGroup.SetActive( false );
		if( instance.ynGroup )
			instance.ynGroup.SetActive( true );
		if( instance.okGroup )
			instance.okGroup.SetActive( false );
		instance.currentAcceptFunction = acceptFunction;
	}
	
	/// <summary>
	/// OK layout with the text shown as given; PromotionCodeController uses it to report redeem
	/// results.
	/// </summary>
	public static void  ShowOkPopupSSDontGetText ( string str ,   Boo.Lang.ICallable acceptFunction ){
		instance.label.text = str;
		instance.popupPanel.SetActive( true );
		instance.notiGroup.SetActive( false );
		instance.dialogGroup.SetActive( false );
		if( instance.trickGroup )
			instance.trickGroup.SetActive( false );
		if( instance.ynGroup )
			instance.ynGroup.SetActive( false );
		if( instance.okGroup )
			instance.okGroup.SetActive( true );
		instance.currentAcceptFunction = acceptFunction;
	}
}
