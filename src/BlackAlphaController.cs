/*
 * Runs full-screen fades through static methods that act on the one instance registered in Awake,
 * so none of them may be called before that Awake. A black overlay does timed open-and-close or
 * one-way fades, and a white overlay flashes to full and back through coroutines. A separate
 * half-dark popup backdrop can be shown, hidden or faded, with a delayed deactivation that later
 * openings cancel. Delayed steps use Invoke by method name, so renaming CloseBlackAlpha,
 * InvokeCloseAlpha or SetBlackAlphaFalse breaks them.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class BlackAlphaController : MonoBehaviour {
	public GameObject blackSprObj;
	public UISprite blackSpr;
	public TweenAlpha tweenAlpha;
	
	public GameObject whiteSprObj;
	public UISprite whiteSpr;
	public TweenAlpha whiteTweenAlpha;
	
	public GameObject blackSprForPopupObj;
	public UISprite blackSprForPopup;
	
	private static BlackAlphaController instance;
	
	/// <summary>
	/// Shared by OpenBlackAlpha and the later invoked CloseBlackAlpha; defaults to 1 second.
	/// </summary>
	protected float duration;
	
	public BlackAlphaController(){
		duration = 1;
	}
	
	public virtual void  Awake (){
		instance = this;
	}
	
	// Use this for initialization
	public virtual void Start () {
	
	}
	
	///// black alpha /////
	public static void OpenBlackAlpha(float nDuration){
		// Timeline for nDuration 2: fade to opaque over 1 second, stay until 2 seconds, fade back
		// over 2 seconds and deactivate at 4 seconds.
		instance.duration = nDuration;
		instance.blackSprObj.SetActive(true);
		instance.tweenAlpha.from = 0;
		TweenAlpha.Begin(instance.blackSprObj, nDuration / 2, 1);
		instance.Invoke("CloseBlackAlpha", instance.duration);
	}
	
	public virtual void CloseBlackAlpha(){
		TweenAlpha.Begin(blackSprObj, duration, 0);
		Invoke("InvokeCloseAlpha", duration);
	}
	
	public virtual void InvokeCloseAlpha(){
		blackSprObj.SetActive(false);
	}
	
	/// <summary>
	/// This tweens the black overlay from clear to opaque and leaves it active; FadeIn does the
	/// reverse and also leaves it active.
	/// </summary>
	public static void FadeOut(float nDuration){
		instance.duration = nDuration;
		instance.blackSprObj.SetActive(true);
		instance.tweenAlpha.from = 0;
		TweenAlpha.Begin(instance.blackSprObj, nDuration, 1);
	}
	
	public static void FadeIn(float nDuration){
		instance.duration = nDuration;
		instance.blackSprObj.SetActive(true);
		instance.tweenAlpha.from = 1;
		TweenAlpha.Begin(instance.blackSprObj, nDuration, 0);
	}
	
	///// white alpha /////
	public static void FadeWhiteInOut(int nDuration){
		instance.StartCoroutine(instance.FadeWhiteInOutInClass(nDuration));
	}
	
	public static void WaitAndFadeWhiteInOut(int wait, int nDuration){
		instance.StartCoroutine(instance.WaitAndFadeWhiteInOutInClass(wait, nDuration));
	}
	
	/// <summary>
	/// Waits the given whole seconds, then starts the flash as a separate coroutine.
	/// </summary>
	public virtual IEnumerator WaitAndFadeWhiteInOutInClass(int wait, int nDuration){
		yield return new WaitForSeconds(wait);
		StartCoroutine(FadeWhiteInOutInClass(nDuration));
	}
	
	/// <summary>
	/// For nDuration 1, the white overlay rises to full over 1 second, then falls back to clear
	/// over the next second; afterwards it stays active at alpha 0.
	/// </summary>
	public virtual IEnumerator FadeWhiteInOutInClass(int nDuration){
		FadeWhiteOut(nDuration);
		yield return new WaitForSeconds (nDuration);
		FadeWhiteIn(nDuration);
	}
	
	public static void FadeWhiteIn(float nDuration){
		instance.whiteSprObj.SetActive(true);
		instance.whiteTweenAlpha.from = 1;
		// Alpha is set directly as well as through tween.from so the first frame already starts at
		// the right value.
		instance.whiteSpr.color = new Color(instance.whiteSpr.color.r, instance.whiteSpr.color.g, instance.whiteSpr.color.b, 1);
		TweenAlpha.Begin(instance.whiteSprObj, nDuration, 0);
	}
	
	public static void FadeWhiteOut(float nDuration){
		instance.whiteSprObj.SetActive(true);
		instance.whiteTweenAlpha.from = 0;
		instance.whiteSpr.color = new Color(instance.whiteSpr.color.r, instance.whiteSpr.color.g, instance.whiteSpr.color.b, 0);
		TweenAlpha.Begin(instance.whiteSprObj, nDuration, 1);
	}
	
	///// black alpha with collider /////
	public static void OpenBlackAlphaForPopup(){
		// Cancelling a pending SetBlackAlphaFalse stops an earlier fade-out from hiding the
		// backdrop that is being reopened.
		if(instance.IsInvoking("SetBlackAlphaFalse"))
			instance.CancelInvoke("SetBlackAlphaFalse");
		
		instance.blackSprForPopupObj.SetActive(true);
		instance.blackSprForPopup.color = new Color(instance.blackSprForPopup.color.r, instance.blackSprForPopup.color.g, instance.blackSprForPopup.color.b, .5f);
	}
	
	public static void CloseBlackAlphaForPopup(){
		instance.blackSprForPopupObj.SetActive(false);
		instance.blackSprForPopup.color = new Color(instance.blackSprForPopup.color.r, instance.blackSprForPopup.color.g, instance.blackSprForPopup.color.b, 0);
	}
	
	public static void FadeInBlackAlphaWithCollider(float nDuration){
		if(instance.IsInvoking("SetBlackAlphaFalse"))
			instance.CancelInvoke("SetBlackAlphaFalse");
		
		instance.blackSprForPopup.color = new Color(instance.blackSprForPopup.color.r, instance.blackSprForPopup.color.g, instance.blackSprForPopup.color.b, 0);
		instance.blackSprForPopupObj.SetActive(true);
		TweenAlpha.Begin(instance.blackSprForPopupObj, nDuration, 1);
	}
	
	public static void FadeOutBlackAlphaWithCollider(float nDuration){
		instance.blackSprForPopup.color = new Color(instance.blackSprForPopup.color.r, instance.blackSprForPopup.color.g, instance.blackSprForPopup.color.b, 1);
		TweenAlpha.Begin(instance.blackSprForPopupObj, nDuration, 0);
		
		// Deactivation is scheduled for when the tween ends so the backdrop stays up until it is
		// fully clear.
		instance.CallInvokeForFadOutBlackAlphaWithCollider(nDuration);
	}
	
	public virtual void CallInvokeForFadOutBlackAlphaWithCollider(float nDuration){
		Invoke("SetBlackAlphaFalse", nDuration);
	}
	
	public virtual void SetBlackAlphaFalse(){
		instance.blackSprForPopupObj.SetActive(false);
	}
	
	// Update is called once per frame
	public virtual void Update () {
	
	}
	
	public virtual void Main (){}
}
