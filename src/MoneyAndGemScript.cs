/*
 * Shows the hero's money and gem counts from DataManager on two labels through a static instance
 * set in Awake; Start loads the profile, fills the labels and hides the panel until
 * EnabledMoneyAndGem shows it.
 */
using System;
using UnityEngine;

[Serializable]
public class MoneyAndGemScript : MonoBehaviour
{

	public GameObject moneyAndGemPanel;

	public UILabel moneyLabel;
	public UILabel gemLabel;

	[NonSerialized]static MoneyAndGemScript instance;
	public virtual void  Awake (){
		instance = this;
	}
	// Use this for initialization
	public virtual void  Start (){
		DataManager.LoadProfile ();
		SetMoneyAndGem ();
		moneyAndGemPanel.SetActive (false);
	}

	public virtual void  Update (){
		
	}

	public static void EnabledMoneyAndGem(bool show){
		instance.moneyAndGemPanel.SetActive (show);
	}

	public static void SetMoneyAndGem(){
		// Call after any change to the hero's totals, since the labels only update here.
		instance.moneyLabel.text = string.Empty + DataManager.hero.Money;
		instance.gemLabel.text = string.Empty + DataManager.hero.Gem;
	}
}
