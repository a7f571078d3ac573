/*
 * Holds the fortress objects of the battle field and, for each list index, a set flag. Awake loads
 * the flags from the saved profile, or zeroes them for a new field, and then shows the edit group
 * or the play group depending on the static state. SetFortress changes one flag and shows or hides
 * its object. UpdateProfile writes every flag back to the profile. SetUpGamePlayFortress hides
 * each object whose saved flag is 0.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Parse;

[Serializable]
public class BattleFieldController:MonoBehaviour
{
	[NonSerialized]
	public static BattleFieldController instance;
	
	// const
	[NonSerialized]
	public static int state = EditFieldMode;
	[NonSerialized]
	public static int EditFieldMode = 0; // แก้ไขสนาม
	[NonSerialized]
	public static int TestStrikeMode = 1; // สนามทดลองโจมตี
	[NonSerialized]
	public static int StrikeMode = 2;
	
	// value upgrade hero
	[NonSerialized]
	public static int lvWarrior = 1;
	[NonSerialized]
	public static int lvArcher = 1;
	[NonSerialized]
	public static int lvHeavy = 1;
	[NonSerialized]
	public static int lvRanger = 1;
	[NonSerialized]
	public static int lvKnight = 1;
	
	public GameObject editFieldGroup;
	public GameObject gamePlayFieldGroup;
	public string resourcePath;
	public List<GameObject> fortressList;
	
	Dictionary<int, int> fortressToSetDic;
	public BattleFieldController ()
	{
		fortressList = new List<GameObject> ();
		// ไอดีสิ่งปลูกสร้าง เก็บว่าสิ่งปลูกสร้างที่ i(index) อยู่ในสถานะ set หรือ yet-to-set
		fortressToSetDic = new Dictionary<int, int> ();
	}

	public virtual void  Awake ()
	{
		// Set first so that other scripts, such as BattleFieldGamePlayController.Start, can reach
		// this controller through instance.
		instance = this;
		
		// A non-empty saved list means an existing field: flag i is read from the i-th saved
		// entry, so the saved order must match the order of fortressList.
		if (DataManager.battleField.Fortresses.Count > 0) {
			// แก้ไขสนาม
			for (int i = 0; i < fortressList.Count; i++)
				fortressToSetDic [i] = DataManager.battleField.Fortresses [i].Set;
		} else {
			// สนามใหม่
			for (int i= 0; i < fortressList.Count; i++)
				fortressToSetDic [i] = 0;
		}
		
		if (state == EditFieldMode) {
            GameObject.Find("Spawn Point").SetActive(false);
			editFieldGroup.SetActive (true);
		} else {
			// Only test strike mode copies the hero levels into the static fields; other play
			// modes keep their current values.
			if (state == TestStrikeMode) {
				lvWarrior = DataManager.hero.LevelWarrior;
				lvArcher = DataManager.hero.LevelArcher;
				lvHeavy = DataManager.hero.LevelHeavy;
				lvRanger = DataManager.hero.LevelRanger;
				lvKnight = DataManager.hero.LevelKnight;
			}
			
			gamePlayFieldGroup.SetActive (true);
		}
	}
	
	// change obj in list
	public virtual void  ChangeObjInList (GameObject[] obj)
	{
		// obj[0] is the object to replace and obj[1] its replacement, put at the same index so the
		// flags keyed by index still line up.
		int temp = fortressList.IndexOf (obj [0]);
		fortressList.Remove (obj [0]);
		fortressList.Insert (temp, obj [1]);
	}

	public virtual void  Start ()
	{

	}

	public virtual void  Update ()
	{
		
	}

	// get สถานะ ว่าสิ่งปลูกสร้างที่ i(index) อยู่ในสถานะ set หรือ yet-to-set
	public virtual int GetFortressSet (int index)
	{
		return fortressToSetDic [index];
	}

	// set สถานะ ว่าสิ่งปลูกสร้างที่ i(index) อยู่ในสถานะ set หรือ yet-to-set
	// setObj :
	// 0 = ปิดสถานะหายไป
	// 1 = แสดงสถานะ
	public virtual void  SetFortress (int index, int setObj)
	{
		fortressToSetDic [index] = setObj;
		// Any value other than 0 shows the object; for example, SetFortress(2, 1) stores 1 and
		// activates fortressList[2].
		if (setObj == 0)
			fortressList [index].SetActive (false);
		else
			fortressList [index].SetActive (true);
	}
	
	// save battle field in player profile
	public virtual void  UpdateProfile ()
	{
		// remove fortress object for reset
		DataManager.battleField.Fortresses.Clear ();
		
		// then, add new fortress object to battle field
		for (int i = 0; i < fortressList.Count; i++) {
			// Each entry's ID is its list index, which SetUpGamePlayFortress later uses to find
			// the object again.
			FortressObject temp = new FortressObject (i, fortressToSetDic [i]);
			DataManager.battleField.Fortresses.Add (temp);
		}

		DataManager.SaveProfile ();
		// After saving, a screenshot is written as WarScreenShot.png in the Data folder under
		// Application.dataPath.
		Application.CaptureScreenshot(System.IO.Path.Combine(Application.dataPath+"/Data","WarScreenShot.png"));
	}
	// set up สนามสำหรับ strike mode
	public virtual void  SetUpGamePlayFortress ()
	{
		foreach (FortressObject fortressObject in DataManager.battleField.Fortresses) {
			if (fortressObject.Set == 0) {
				fortressList [fortressObject.ID].SetActive (false);
			}
		}
	}
}
