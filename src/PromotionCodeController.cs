/*
 * Redeems promotion codes listed in DataManager.promoConfig. Start fills a code-to-reward
 * dictionary and parks the panel off screen. Opening fades in a blocking overlay, slides the
 * options panel out and brings the panel in after 0.5 s. Submit grants Diamond rewards once per
 * code, saves the profile, hides the panel and shows an OK popup. The popup's callback fades the
 * overlay out and restores the menu panels.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

[System.Serializable]
public class PromotionCodeController : MonoBehaviour
{
	[System.NonSerialized]
	private static PromotionCodeController instance;
	
	public GameObject mainPanel;
	
	public UIInput input;
	public UIImageButton submitBT;
	
	/// <summary>
	/// Holds code-to-reward pairs in the form "Type=Amount", filled once in Start. Dictionary.Add
	/// throws if the config repeats a code.
	/// </summary>
	private Dictionary<string, string> promoCodeToRewardDic = new Dictionary<string, string> ();
	
	private Color disableColor = new Color ( 0.32f, 0.32f, 0.32f, 1);
	private Color enableColor = new Color ( 0.65f, 0.38f, 0, 1);
	
	public virtual void  Awake (){instance = this;}
	
	// Use this for initialization
	public virtual void  Start (){
		DataManager.LoadProfile();
		EventDelegate.Add( input.onChange , OnChange );
		
		foreach ( PromotionCode promoCode in DataManager.promoConfig.promos ) {
			promoCodeToRewardDic.Add( promoCode.Code , promoCode.Reward );
		}
		
		// The panel stays active but sits at y=10000 while hidden; the open and close methods only
		// move its y.
		Vector3 panelPos = mainPanel.transform.localPosition;
		panelPos.y = 10000;
		mainPanel.transform.localPosition = panelPos;
		mainPanel.SetActive( true );
	}
	
	public virtual void  Update (){
	}
	
	public virtual void  OpenPromotionCode (){StartCoroutine( CoroutineOpenPromotionCode() );}
	
	
	public virtual IEnumerator  CoroutineOpenPromotionCode (){
		BlackAlphaController.FadeInBlackAlphaWithCollider( 0.5f );
		MenuController.instance.MoveOptionPanelOut();
		// Waits as long as the 0.5 s fade before moving the panel into view.
		yield return new WaitForSeconds( 0.5f );
		
		Vector3 panelPos = mainPanel.transform.localPosition;
		panelPos.y = 0;
		mainPanel.transform.localPosition = panelPos;
		
		// Submit starts disabled; OnChange enables it once the input is non-empty.
		submitBT.isEnabled = false;
		submitBT.gameObject.GetComponentInChildren<UILabel>().color = disableColor;
	}
	
	
	public virtual void  SubmitPromotionCode (){
		
		string inputCode = input.text;
		string codeForPopupStr = null;
		// The field is cleared before checking; the match is exact, with no trimming or case
		// folding.
		input.text = string.Empty;
		
		// Example: the config has reward "Diamond=50" for a code. The first redeem adds 50 gems
		// and records the code in player.promos. A second try finds it there and shows
		// NoPromoCode.
		if(  promoCodeToRewardDic.ContainsKey( inputCode)  &&  DataManager.player.promos.Contains( inputCode )  == false  ){
				// int.Parse on the amount throws if the part after '=' is not an integer.
				string[] rewardPromoArray = promoCodeToRewardDic[inputCode].Split('=');
				
				// A known code with any reward type other than Diamond gives nothing, shows the
				// no-code message and is not recorded as used.
				if( rewardPromoArray[ 0 ] == "Diamond" ){
					codeForPopupStr = TextManager.GetText("gotPromoCode");
					codeForPopupStr = codeForPopupStr.Replace( "[num]" , rewardPromoArray[ 1 ] );
					
					DataManager.hero.Gem += int.Parse( rewardPromoArray[ 1 ] );
					DataManager.player.promos.Add( inputCode );
					DataManager.SaveProfile();
					MoneyAndGemScript.SetMoneyAndGem();
				}
				else
					codeForPopupStr = TextManager.GetText("NoPromoCode");
				
		}
		else
			codeForPopupStr = TextManager.GetText("NoPromoCode");
		
		// The panel is hidden before the popup appears; the overlay stays until CloseAfterPopup
		// runs.
		Vector3 panelPos = mainPanel.transform.localPosition;
		panelPos.y = 10000;
		mainPanel.transform.localPosition = panelPos;
		
		// Wraps CloseAfterPopup so PopupSSController.Accept can call it.
		PopupSSController.ShowOkPopupSSDontGetText( codeForPopupStr , new ActionCallable( CloseAfterPopup ) );
	}
	
	
	public virtual void  OnChange (){
		// UIInput.current is the input that raised the change event.
		if( ( UIInput.current.value )  ==  string.Empty ){
			submitBT.isEnabled = false;
			submitBT.gameObject.GetComponentInChildren<UILabel>().color = disableColor;
		}else{
			submitBT.isEnabled = true;
			submitBT.gameObject.GetComponentInChildren<UILabel>().color = enableColor;
		}
	}
	
	
	public virtual void  CloseAfterPopup (){
		BlackAlphaController.FadeOutBlackAlphaWithCollider( 0.5f );
		MenuController.instance.MoveOptionAndAchievementPanelIn();
	}
	
	
	/// <summary>
	/// Closes without submitting and restores the same panels as CloseAfterPopup.
	/// </summary>
	public virtual void  ClosePromoCodePopup (){
		Vector3 panelPos = mainPanel.transform.localPosition;
		panelPos.y = 10000;
		mainPanel.transform.localPosition = panelPos;
		BlackAlphaController.FadeOutBlackAlphaWithCollider( 0.5f );
		MenuController.instance.MoveOptionAndAchievementPanelIn();
	}

	/// <summary>
	/// Adapts a System.Action to Boo.Lang.ICallable; Call ignores its arguments and returns null.
	/// </summary>
	private sealed class ActionCallable : Boo.Lang.ICallable
	{
		private System.Action action;

		public ActionCallable ( System.Action action ){ this.action = action; }

		public object Call ( object[] args ){
			action();
			return null;
		}
	}
}
