/*
 * Shows one purchasable boost in a scrolling shop list and handles its purchase. SetupInfo binds a
 * BoostObject and fills the texts, prices and icon. BuyBoost charges money or gems depending on
 * which button was pressed; when the hero can't pay, it closes the boost popup and opens the
 * in-app panel with a callback that reopens it. A paid boost hides both price buttons, shows the
 * active label and is sent to the Player-tagged object through AddBoost.
 */
using UnityEngine;
using UnityScript.Lang;
using Boo.Lang.Runtime;

[System.Serializable]
public class BoostInfoScript : MonoBehaviour {
    public UILabel topicLB;
    public UILabel detailLB;
    public UISprite spr;
    public UIImageButton moneyBT;
    public UILabel costMLB;
    public UIImageButton diamondBT;
    public UILabel costDLB;
    public UILabel activeLB;

    public BoostObject boostData;

	// Use this for initialization
	public virtual void Start () {
	
	}
	
	// Update is called once per frame
	public virtual void Update () {
		
	}
	
	/// <summary>
	/// The boost ID doubles as the sprite name.
	/// </summary>
	public virtual void SetupInfo(BoostObject boost, UIScrollView mainScrollView){
		boostData = boost;
		((UIDragScrollView)(object)gameObject.GetComponent(typeof(UIDragScrollView)))
			.scrollView = mainScrollView;
		
		this.topicLB.text = TextManager.GetText(boost.Title);
		this.detailLB.text = TextManager.GetText(boost.Description);
		this.costMLB.text = RuntimeServices.op_Addition(boost.Money, string.Empty);
		this.costDLB.text = RuntimeServices.op_Addition(boost.Diamond, string.Empty);
		this.spr.spriteName = boost.ID;
	}
	
	public virtual void UpdateTextLanguage(){
		this.topicLB.text = TextManager.GetText(boostData.Title);
		this.detailLB.text = TextManager.GetText(boostData.Description);
	}
	
	public virtual void BuyBoost(GameObject btObj){
		if(btObj == moneyBT.gameObject){
			// Nothing is charged in this branch; the method returns before the buttons change.
			if(DataManager.hero.Money < boostData.Money){
				BoostShopController.instance.CloseBoostPopupForOpenInApp();
				((InAppController)(object)GameObject.Find("Controller")
					.GetComponent(typeof(InAppController))).OpenInAppPanel(new ActionCallable(BoostShopController.instance.OpenBoostPopup));
				return;
			}
			
			DataManager.hero.Money = DataManager.hero.Money - boostData.Money;
		}else if(btObj == diamondBT.gameObject){
			if(DataManager.hero.Gem < boostData.Diamond){
				BoostShopController.instance.CloseBoostPopupForOpenInApp();
				((InAppController)(object)GameObject.Find("Controller")
					.GetComponent(typeof(InAppController))).OpenInAppPanel(new ActionCallable(BoostShopController.instance.OpenBoostPopup));
				return;
			}
			
			DataManager.hero.Gem = DataManager.hero.Gem - boostData.Diamond;
		}
		
		moneyBT.gameObject.SetActive(false);
		diamondBT.gameObject.SetActive(false);
		activeLB.gameObject.SetActive(true);
		
		// SendMessage needs an object tagged Player to be present, with a receiver named AddBoost.
		GameObject.FindGameObjectWithTag("Player").SendMessage("AddBoost", boostData);
	}
	
	public virtual void Main (){}
}
