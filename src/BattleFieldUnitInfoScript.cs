/*
 * Drives one unit row of the war-room screen. SetInfo binds a BattleUnitObject and shows its
 * amount; plus and minus change that amount by one, mirror it into DataManager.battleField.Units,
 * save, and tell WarRoomController.instance to adjust the wave total. CheckCanUseButton enables
 * the buttons from the hero's unlock levels and the wave limits.
 */
using UnityEngine;
using UnityScript.Lang;
using Boo.Lang.Runtime;

[System.Serializable]
public class BattleFieldUnitInfoScript : MonoBehaviour {
    public string unitType;
    public UILabel unitLB;
    public UIImageButton minusBT;
    public UIImageButton plusBT;

    [HideInInspector] public BattleUnitObject unitInfo;

	// Use this for initialization
	public virtual void Start () {
	
	}
	
	// Update is called once per frame
	public virtual void Update () {
	
	}
	
	public virtual void SetInfo(BattleUnitObject unit){
		this.unitInfo = unit;
		this.unitLB.text = RuntimeServices.op_Addition(unit.Amount, string.Empty);
		
		CheckCanUseButton();
	}
	
	public virtual void CheckCanUseButton(){
		if(RuntimeServices.EqualityOperator(unitInfo, null))
			return;
		
		// A unit whose hero level is 0 or less is locked and both buttons are off; MaceMan is
		// checked against LevelHeavy.
		if((unitInfo.ID == "Warrior" && DataManager.hero.LevelWarrior <= 0) || (unitInfo.ID == "Archer" && DataManager.hero.LevelArcher <= 0) || (unitInfo.ID == "MaceMan" && DataManager.hero.LevelHeavy <= 0) || (unitInfo.ID == "Ranger" && DataManager.hero.LevelRanger <= 0) || (unitInfo.ID == "Knight" && DataManager.hero.LevelKnight <= 0)){
			plusBT.isEnabled = false;
			minusBT.isEnabled = false;
		}else{
			if(unitInfo.Amount > 0)
				minusBT.isEnabled = true;
			else
				minusBT.isEnabled = false;
			// Plus needs room for this unit (below maxUnitPerWave) and room in the whole wave
			// (IsMax false).
			if(unitInfo.Amount < WarRoomController.instance.maxUnitPerWave && !WarRoomController.instance.IsMax())
				plusBT.isEnabled = true;
			else
				plusBT.isEnabled = false;
		}
	}
	
	public virtual void PlusUnit(){
		UpdateAmountUnit(1);
		
		WarRoomController.instance.AddCurrentUnitPerWave(1);
	}
	
	public virtual void MinusUnit(){
		UpdateAmountUnit(-1);
		
		WarRoomController.instance.AddCurrentUnitPerWave(-1);
	}
	
	public virtual void UpdateAmountUnit(int amount){
		unitInfo.Amount = unitInfo.Amount + amount;
		this.unitLB.text = RuntimeServices.op_Addition(unitInfo.Amount, string.Empty);
		
		UnityEngine.Debug.Log(RuntimeServices.op_Addition("updateData = ", unitInfo.Amount));
		// Every stored unit with the same ID takes the new amount, so the saved profile matches
		// the label.
		foreach (BattleUnitObject battleUnit in DataManager.battleField.Units){
			if(battleUnit.ID == unitInfo.ID){
				battleUnit.Amount = unitInfo.Amount;
			}
		}
		
		DataManager.SaveProfile();
	}
	
	public virtual void Main (){}
}
