/*
 * Runs a spell-save popup that keeps a result callback, a button object and a reset callback.
 * ShowPopup stores all three, activates the popup and sends OpenTweenPopup. Closing sends
 * CloseTweenPopup and then hands btObj to callbackFunction. ChangeWithoutSave first calls the
 * reset callback.
 */
using UnityEngine;

[System.Serializable]
public class PopupSpellSaveController : MonoBehaviour
{
	public Boo.Lang.ICallable callbackFunction;
	public GameObject btObj;
	
	public Boo.Lang.ICallable resetSpellFunction;
	
	public virtual void Start (){}
	
	public virtual void Update (){}

	public virtual void  SetClosePopup (){gameObject.SetActive( false );}
	
	public virtual void  ShowPopup ( Boo.Lang.ICallable callback  ,   GameObject obj  ,   Boo.Lang.ICallable resetSpellFc  ){
		callbackFunction = callback;
		btObj = obj;
		resetSpellFunction = resetSpellFc;
		gameObject.SetActive( true );
		gameObject.SendMessage( "OpenTweenPopup" , gameObject );
	}

	public virtual void  ChangeWithoutSave (){
		resetSpellFunction.Call( new object[0] );
		ClosePopup();
	}
	
	public virtual void  ClosePopup (){
		gameObject.SendMessage( "CloseTweenPopup" , gameObject );
		// Invoke with a zero delay defers the callback and the deactivation rather than running
		// them here.
		Invoke( "InvokeClosePopup" , 0 );
	}
	
	public virtual void  InvokeClosePopup (){
		callbackFunction.Call( new object[]{ btObj } );
		gameObject.SetActive( false );
	}
}
