/*
 * Keeps a hero stat panel in step with the hero's level data and equipment. SetFirstStatLabel
 * reads the base stats for the current level from the hero config, fills the experience bar and
 * prints the totals. UpStat and DownStat add or subtract a value in one of nine stat slots for one
 * of four equipment kinds, either in the applied arrays or in parallel preview arrays, then redraw
 * that stat's label through CheckAndShowStat. Labels show base plus applied equipment, and the
 * compare methods add in brackets how the preview sums differ from the applied sums.
 * SetFirstStatLabel has to run before the totals mean anything, since every total reads the base
 * fields it sets, which are zero until then.
 */
using UnityEngine;

[System.Serializable]
public class StatController : MonoBehaviour
{

	public UILabel lvLabel;
	
	public UILabel hpLabel;
	public UILabel mnLabel;
	
	public UILabel atkLabel;
	public UILabel defLabel;
	
	public UILabel moveLabel;
	
	public UILabel castSpeedLabel;
	public UILabel aspdLabel;
	
	public UILabel hpReLabel;
	public UILabel mnReLabel;
	
	public UILabel maxCreateUnitLB;
	
	/// <summary>
	/// SetFirstStatLabel sets its fillAmount to currentExp / nextLevelExp, or to 1 when no entry
	/// for the next level is found.
	/// </summary>
	public UISprite expPoint;
	
	private int currentExp;
	/// <summary>
	/// SetFirstStatLabel resets this to 100000 on every call, and that value is its marker that no
	/// next-level entry was found.
	/// </summary>
	private int nextLevelExp = 100000;
	
	/// <summary>
	/// Base stats copied from the config entry whose Id number equals the hero level; every label
	/// total adds the four equipment arrays to these.
	/// </summary>
	private int realHp;
	private float realMn;
	
	private int realAtk;
	private int realDef;
	
	private int realMove;
	
	private int realCastSpeed;
	private float realAspd;
	
	private float realHpRe;
	private float realMnRe;
	
	/// <summary>
	/// Each of the eight arrays has nine slots in the order hp, mn, atk, def, move, castspeed,
	/// aspd, hpre, mnre, matching UpStat, DownStat and every label sum. The plain arrays hold
	/// equipped values that count toward the shown totals; the Upgrade arrays collect values passed
	/// with justShow set and feed only the bracketed difference.
	/// </summary>
	private  int[] clothStat = new int[9];
	private  int[] clothStatUpgrade = new int[9];
	
	private  int[] footStat = new int[9];
	private  int[] footStatUpgrade = new int[9];
	
	private  int[] accStat = new int[9];
	private  int[] accStatUpgrade = new int[9];
	
	private  int[] staffStat = new int[9];
	private  int[] staffStatUpgrade = new int[9];
	
	
	/// <summary>
	/// Scans the whole list without stopping at a match, because one pass has to find both the
	/// entry for the current level and the entry for the next one; if several entries share a
	/// level, the last one in the list wins.
	/// </summary>
	public virtual void  SetFirstStatLabel ()
	{
		nextLevelExp = 100000;
		foreach (Hero hero in DataManager.heroConfig.heroList)
		{
			// Only the part after the first underscore is read as the level, so an Id splitting
			// into "x" and "3" matches level 3; an Id without an underscore makes _newStr[1]
			// throw, and a non-numeric part makes int.Parse throw.
			string[] _newStr = hero.Id.Split ('_');
			
			if (int.Parse (_newStr[1]) == DataManager.hero.Level)
			{
				realHp = hero.Hp;
				realMn = hero.Mana;
				
				realAtk = hero.Atk;
				realDef = hero.Def;
				
				realMove = hero.Move;
				
				realCastSpeed = hero.CastSpeed;
				realAspd = hero.Aspd;
				
				realHpRe = hero.HpRegen;
				realMnRe = hero.ManaRegen;
				
				
				lvLabel.text = "" + DataManager.hero.Level;
				
				
				maxCreateUnitLB.text = hero.MaxUnitCreate + "";
			}
			
			
			// A separate if rather than else-if, since the same pass must also catch the next
			// level; the experience needed to reach level n+1 is stored on the entry for n+1.
			if (int.Parse (_newStr[1]) == (DataManager.hero.Level + 1))
			{
				nextLevelExp = hero.ExpToLv;
			}
		}
		
		
		
		currentExp = DataManager.hero.Exp;
		
		
		
		// Multiplying by 1.0f forces float division, since int division would give 0 for any
		// partial progress: 2500 exp toward 10000 gives 0.25. When the marker value is still set,
		// the bar is drawn full.
		if (nextLevelExp != 100000)
			expPoint.fillAmount = (currentExp*1.0f)/nextLevelExp;
		else
			expPoint.fillAmount = 1;
		
		
		
		// Prints plain totals with no bracketed difference, because the preview arrays play no
		// part in ShowStat.
		ShowStat ();
	}
	
	
	
	/// <summary>
	/// Both strings are matched case-insensitively. An equipType outside body, foot, acc and staff
	/// leaves both arrays null, so any matching type then throws NullReferenceException. A type
	/// outside the nine names changes nothing, and the later CheckAndShowStat call redraws no
	/// label.
	/// </summary>
	public virtual void  UpStat (string type, float statValue, string equipType, bool justShow)
	{
		int[] _tempStat = null;
		int[] _tempStatUpgrade = null;
		
		if (equipType.ToLower () == "body")
		{
			_tempStat = clothStat;
			_tempStatUpgrade = clothStatUpgrade;
		}
		else if (equipType.ToLower () == "foot")
		{
			_tempStat = footStat;
			_tempStatUpgrade = footStatUpgrade;
		}
		else if (equipType.ToLower () == "acc")
		{
			_tempStat = accStat;
			_tempStatUpgrade = accStatUpgrade;
		}
		else if (equipType.ToLower () == "staff")
		{
			_tempStat = staffStat;
			_tempStatUpgrade = staffStatUpgrade;
		}
		
		if (type.ToLower () == "hp")
		{
			// justShow picks the preview array instead of the applied one. The sum is done in
			// float and truncated toward zero, so slot value 3 plus 2.7 stores 5.
			if (justShow)
				_tempStatUpgrade[0] = (int)(_tempStatUpgrade[0] + statValue);
			else
				_tempStat[0] = (int)(_tempStat[0] + statValue);
		}
		else if (type.ToLower () == "mn")
		{
			if (justShow)
				_tempStatUpgrade[1] = (int)(_tempStatUpgrade[1] + statValue);
			else
				_tempStat[1] = (int)(_tempStat[1] + statValue);
		}
		else if (type.ToLower () == "atk")
		{
			if (justShow)
				_tempStatUpgrade[2] = (int)(_tempStatUpgrade[2] + statValue);
			else
				_tempStat[2] = (int)(_tempStat[2] + statValue);
		}
		else if (type.ToLower () == "def")
		{
			if (justShow)
				_tempStatUpgrade[3] = (int)(_tempStatUpgrade[3] + statValue);
			else
				_tempStat[3] = (int)(_tempStat[3] + statValue);
		}
		else if (type.ToLower () == "move")
		{
			if (justShow)
				_tempStatUpgrade[4] = (int)(_tempStatUpgrade[4] + statValue);
			else
				_tempStat[4] = (int)(_tempStat[4] + statValue);
		}
		else if (type.ToLower () == "castspeed")
		{
			if (justShow)
				_tempStatUpgrade[5] = (int)(_tempStatUpgrade[5] + statValue);
			else
				_tempStat[5] = (int)(_tempStat[5] + statValue);
		}
		else if (type.ToLower () == "aspd")
		{
			if (justShow)
				_tempStatUpgrade[6] = (int)(_tempStatUpgrade[6] + statValue);
			else
				_tempStat[6] = (int)(_tempStat[6] + statValue);
		}
		else if (type.ToLower () == "hpre")
		{
			if (justShow)
				_tempStatUpgrade[7] = (int)(_tempStatUpgrade[7] + statValue);
			else
				_tempStat[7] = (int)(_tempStat[7] + statValue);
		}
		else if (type.ToLower () == "mnre")
		{
			if (justShow)
				_tempStatUpgrade[8] = (int)(_tempStatUpgrade[8] + statValue);
			else
				_tempStat[8] = (int)(_tempStat[8] + statValue);
		}
		
		
		
		// _tempStat and _tempStatUpgrade point to the same array objects as the fields, so the
		// element writes above have already changed the fields; these assignments store the same
		// references again.
		if (equipType.ToLower () == "body")
		{
			clothStat = _tempStat;
			clothStatUpgrade = _tempStatUpgrade;
		}
		else if (equipType.ToLower () == "foot")
		{
			footStat = _tempStat;
			footStatUpgrade = _tempStatUpgrade;
		}
		else if (equipType.ToLower () == "acc")
		{
			accStat = _tempStat;
			accStatUpgrade = _tempStatUpgrade;
		}
		else if (equipType.ToLower () == "staff")
		{
			staffStat = _tempStat;
			staffStatUpgrade = _tempStatUpgrade;
		}
		
		// Only the label of the changed stat is redrawn, with its bracketed difference; the other
		// eight keep their current text.
		CheckAndShowStat (type);
	}
	
	
	
	/// <summary>
	/// Mirrors UpStat with subtraction, with the same string matching and the same null behavior
	/// for an unknown equipType.
	/// </summary>
	public virtual void  DownStat (string type, float statValue, string equipType, bool justShow)
	{
		int[] _tempStat = null;
		int[] _tempStatUpgrade = null;
		
		if (equipType.ToLower () == "body")
		{
			_tempStat = clothStat;
			_tempStatUpgrade = clothStatUpgrade;
		}
		else if (equipType.ToLower () == "foot")
		{
			_tempStat = footStat;
			_tempStatUpgrade = footStatUpgrade;
		}
		else if (equipType.ToLower () == "acc")
		{
			_tempStat = accStat;
			_tempStatUpgrade = accStatUpgrade;
		}
		else if (equipType.ToLower () == "staff")
		{
			_tempStat = staffStat;
			_tempStatUpgrade = staffStatUpgrade;
		}
		
		
		if (type.ToLower () == "hp")
		{
			// Same float-then-truncate step as UpStat: slot value 3 minus 0.5 is 2.5 and stores 2.
			if (justShow)
				_tempStatUpgrade[0] = (int)(_tempStatUpgrade[0] - statValue);
			else
				_tempStat[0] = (int)(_tempStat[0] - statValue);
		}
		else if (type.ToLower () == "mn")
		{
			if (justShow)
				_tempStatUpgrade[1] = (int)(_tempStatUpgrade[1] - statValue);
			else
				_tempStat[1] = (int)(_tempStat[1] - statValue);
		}
		else if (type.ToLower () == "atk")
		{
			if (justShow)
				_tempStatUpgrade[2] = (int)(_tempStatUpgrade[2] - statValue);
			else
				_tempStat[2] = (int)(_tempStat[2] - statValue);
		}
		else if (type.ToLower () == "def")
		{
			if (justShow)
				_tempStatUpgrade[3] = (int)(_tempStatUpgrade[3] - statValue);
			else
				_tempStat[3] = (int)(_tempStat[3] - statValue);
		}
		else if (type.ToLower () == "move")
		{
			if (justShow)
				_tempStatUpgrade[4] = (int)(_tempStatUpgrade[4] - statValue);
			else
				_tempStat[4] = (int)(_tempStat[4] - statValue);
		}
		else if (type.ToLower () == "castspeed")
		{
			if (justShow)
				_tempStatUpgrade[5] = (int)(_tempStatUpgrade[5] - statValue);
			else
				_tempStat[5] = (int)(_tempStat[5] - statValue);
		}
		else if (type.ToLower () == "aspd")
		{
			if (justShow)
				_tempStatUpgrade[6] = (int)(_tempStatUpgrade[6] - statValue);
			else
				_tempStat[6] = (int)(_tempStat[6] - statValue);
		}
		else if (type.ToLower () == "hpre")
		{
			if (justShow)
				_tempStatUpgrade[7] = (int)(_tempStatUpgrade[7] - statValue);
			else
				_tempStat[7] = (int)(_tempStat[7] - statValue);
		}
		else if (type.ToLower () == "mnre")
		{
			if (justShow)
				_tempStatUpgrade[8] = (int)(_tempStatUpgrade[8] - statValue);
			else
				_tempStat[8] = (int)(_tempStat[8] - statValue);
		}
		
		
		
		// Same-reference write-back as in UpStat; the element has already changed in place.
		if (equipType.ToLower () == "body")
		{
			clothStat = _tempStat;
			clothStatUpgrade = _tempStatUpgrade;
		}
		else if (equipType.ToLower () == "foot")
		{
			footStat = _tempStat;
			footStatUpgrade = _tempStatUpgrade;
		}
		else if (equipType.ToLower () == "acc")
		{
			accStat = _tempStat;
			accStatUpgrade = _tempStatUpgrade;
		}
		else if (equipType.ToLower () == "staff")
		{
			staffStat = _tempStat;
			staffStatUpgrade = _tempStatUpgrade;
		}
		
		// Redraws just this stat's label, so any difference left in the preview arrays shows up at
		// once.
		CheckAndShowStat (type);
	}
	
	
	
	/// <summary>
	/// Each total is the base plus the four applied arrays; the preview arrays are ignored. mn,
	/// aspd, hpre and mnre have float bases, so their sums are floats and print as such, e.g. base
	/// 1.5 plus 2 prints 3.5, while the other five print whole numbers.
	/// </summary>
	public virtual void  ShowStat ()
	{	
		
		hpLabel.text = (realHp + clothStat[0] + footStat[0] + accStat[0] + staffStat[0]) + "";
		
		mnLabel.text = (realMn + clothStat[1] + footStat[1] + accStat[1] + staffStat[1]) + "";
		
		atkLabel.text = (realAtk + clothStat[2] + footStat[2] + accStat[2] + staffStat[2]) + "";
		
		defLabel.text = (realDef + clothStat[3] + footStat[3] + accStat[3] + staffStat[3]) + "";
		
		moveLabel.text = (realMove + clothStat[4] + footStat[4] + accStat[4] + staffStat[4]) + "";
		
		castSpeedLabel.text = (realCastSpeed + clothStat[5] + footStat[5] + accStat[5] + staffStat[5]) + "";
		
		aspdLabel.text = (realAspd + clothStat[6] + footStat[6] + accStat[6] + staffStat[6]) + "";
		
		hpReLabel.text = (realHpRe + clothStat[7] + footStat[7] + accStat[7] + staffStat[7]) + "";
		
		mnReLabel.text = (realMnRe + clothStat[8] + footStat[8] + accStat[8] + staffStat[8]) + "";
	}
	
	
	
	/// <summary>
	/// For every stat, _last is the total ShowStat would print, and _new is the sum of the four
	/// preview arrays with no base added. The float stats are cast to int here, so their printed
	/// totals drop any fraction. All nine pairs are computed even though at most one label is
	/// written.
	/// </summary>
	public virtual void  CheckAndShowStat (string type)
	{
		int _lastHp = realHp + clothStat[0] + footStat[0] + accStat[0] + staffStat[0];
		int _newHp = clothStatUpgrade[0] + footStatUpgrade[0] + accStatUpgrade[0] + staffStatUpgrade[0];
		
		int _lastMn = (int)(realMn + clothStat[1] + footStat[1] + accStat[1] + staffStat[1]);
		int _newMn = clothStatUpgrade[1] + footStatUpgrade[1] + accStatUpgrade[1] + staffStatUpgrade[1];
		
		int _lastAtk = realAtk + clothStat[2] + footStat[2] + accStat[2] + staffStat[2];
		int _newAtk = clothStatUpgrade[2] + footStatUpgrade[2] + accStatUpgrade[2] + staffStatUpgrade[2];
		
		int _lastDef = realDef + clothStat[3] + footStat[3] + accStat[3] + staffStat[3];
		int _newDef = clothStatUpgrade[3] + footStatUpgrade[3] + accStatUpgrade[3] + staffStatUpgrade[3];
		
		int _lastMove = realMove + clothStat[4] + footStat[4] + accStat[4] + staffStat[4];
		int _newMove = clothStatUpgrade[4] + footStatUpgrade[4] + accStatUpgrade[4] + staffStatUpgrade[4];
		
		int _lastCastSpeed = realCastSpeed + clothStat[5] + footStat[5] + accStat[5] + staffStat[5];
		int _newCastSpeed = clothStatUpgrade[5] + footStatUpgrade[5] + accStatUpgrade[5] + staffStatUpgrade[5];
		
		int _lastAspd = (int)(realAspd + clothStat[6] + footStat[6] + accStat[6] + staffStat[6]);
		int _newAspd = clothStatUpgrade[6] + footStatUpgrade[6] + accStatUpgrade[6] + staffStatUpgrade[6];
		
		int _lastHpRe = (int)(realHpRe + clothStat[7] + footStat[7] + accStat[7] + staffStat[7]);
		int _newHpRe = clothStatUpgrade[7] + footStatUpgrade[7] + accStatUpgrade[7] + staffStatUpgrade[7];
		
		int _lastMnRe = (int)(realMnRe + clothStat[8] + footStat[8] + accStat[8] + staffStat[8]);
		int _newMnRe = clothStatUpgrade[8] + footStatUpgrade[8] + accStatUpgrade[8] + staffStatUpgrade[8];
		
		
		// realHp + _newHp - _lastHp reduces to the preview sum minus the applied equipment sum.
		// Example with atk: realAtk 50 and clothStat[2] 10 give _lastAtk 60; clothStatUpgrade[2]
		// 15 gives _newAtk 15; 50 + 15 - 60 = 5, so "60(+5)". A preview of 8 gives "60(-2)", where
		// the minus comes from the number itself, and a preview equal to the applied sum prints
		// just "60".
		if (type.ToLower () == "hp")
		{
			if (realHp + _newHp - _lastHp > 0)
				hpLabel.text = _lastHp + "(+" + (realHp + _newHp - _lastHp) + ")";
			else if (realHp + _newHp - _lastHp < 0)
				hpLabel.text = _lastHp + "(" + (realHp + _newHp - _lastHp) + ")";
			else
				hpLabel.text = _lastHp + "";
		}
		else if (type.ToLower () == "mn")
		{
			if (realMn + _newMn - _lastMn > 0)
				mnLabel.text = _lastMn + "(+" + (realMn + _newMn - _lastMn) + ")";
			else if (realMn + _newMn - _lastMn < 0)
				mnLabel.text = _lastMn + "(" + (realMn + _newMn - _lastMn) + ")";
			else
				mnLabel.text = _lastMn + "";
		}
		else if (type.ToLower () == "atk")
		{
			if (realAtk + _newAtk - _lastAtk > 0)
				atkLabel.text = _lastAtk + "(+" + (realAtk + _newAtk - _lastAtk) + ")";
			else if (realAtk + _newAtk - _lastAtk < 0)
				atkLabel.text = _lastAtk + "(" + (realAtk + _newAtk - _lastAtk) + ")";
			else
				atkLabel.text = _lastAtk + "";
		}
		else if (type.ToLower () == "def")
		{
			if (realDef + _newDef - _lastDef > 0)
				defLabel.text = _lastDef + "(+" + (realDef + _newDef - _lastDef) + ")";
			else if (realDef + _newDef - _lastDef < 0)
				defLabel.text = _lastDef + "(" + (realDef + _newDef - _lastDef) + ")";
			else
				defLabel.text = _lastDef + "";
		}
		else if (type.ToLower () == "move")
		{
			if (realMove + _newMove - _lastMove > 0)
				moveLabel.text = _lastMove + "(+" + (realMove + _newMove - _lastMove) + ")";
			else if (realMove + _newMove - _lastMove < 0)
				moveLabel.text = _lastMove + "(" + (realMove + _newMove - _lastMove) + ")";
			else
				moveLabel.text = _lastMove + "";
		}
		else if (type.ToLower () == "castspeed")
		{
			// Same three-way format: a plus sign is added only for a positive difference, and a
			// zero difference prints the total alone.
			if (realCastSpeed + _newCastSpeed - _lastCastSpeed > 0)
				castSpeedLabel.text = _lastCastSpeed + "(+" + (realCastSpeed + _newCastSpeed - _lastCastSpeed) + ")";
			else if (realCastSpeed + _newCastSpeed - _lastCastSpeed < 0)
				castSpeedLabel.text = _lastCastSpeed + "(" + (realCastSpeed + _newCastSpeed - _lastCastSpeed) + ")";
			else
				castSpeedLabel.text = _lastCastSpeed + "";
		}
		
		else if (type.ToLower () == "aspd")
		{
			// aspd has a float base, so the difference here is a float expression while _lastAspd
			// is already an int.
			if (realAspd + _newAspd - _lastAspd > 0)
				aspdLabel.text = _lastAspd + "(+" + (realAspd + _newAspd - _lastAspd) + ")";
			else if (realAspd + _newAspd - _lastAspd < 0)
				aspdLabel.text = _lastAspd + "(" + (realAspd + _newAspd - _lastAspd) + ")";
			else
				aspdLabel.text = _lastAspd + "";
		}
		
		else if (type.ToLower () == "hpre")
		{
			if (realHpRe + _newHpRe - _lastHpRe > 0)
				hpReLabel.text = _lastHpRe + "(+" + (realHpRe + _newHpRe - _lastHpRe) + ")";
			else if (realHpRe + _newHpRe - _lastHpRe < 0)
				hpReLabel.text = _lastHpRe + "(" + (realHpRe + _newHpRe - _lastHpRe) + ")";
			else
				hpReLabel.text = _lastHpRe + "";
		}
		else if (type.ToLower () == "mnre")
		{
			// Last of the nine names; a type matching none of them reaches the end without writing
			// any label.
			if (realMnRe + _newMnRe - _lastMnRe > 0)
				mnReLabel.text = _lastMnRe + "(+" + (realMnRe + _newMnRe - _lastMnRe) + ")";
			else if (realMnRe + _newMnRe - _lastMnRe < 0)
				mnReLabel.text = _lastMnRe + "(" + (realMnRe + _newMnRe - _lastMnRe) + ")";
			else
				mnReLabel.text = _lastMnRe + "";
		}
	}
	
	
	
	/// <summary>
	/// Computes the same nine pairs as CheckAndShowStat but writes every label, so each one gains a
	/// bracket whenever its preview sum differs from its applied equipment sum, and shows the plain
	/// total otherwise.
	/// </summary>
	public virtual void  ShowAllStat ()
	{
		int _lastHp = realHp + clothStat[0] + footStat[0] + accStat[0] + staffStat[0];
		int _newHp = clothStatUpgrade[0] + footStatUpgrade[0] + accStatUpgrade[0] + staffStatUpgrade[0];
		
		int _lastMn = (int)(realMn + clothStat[1] + footStat[1] + accStat[1] + staffStat[1]);
		int _newMn = clothStatUpgrade[1] + footStatUpgrade[1] + accStatUpgrade[1] + staffStatUpgrade[1];
		
		int _lastAtk = realAtk + clothStat[2] + footStat[2] + accStat[2] + staffStat[2];
		int _newAtk = clothStatUpgrade[2] + footStatUpgrade[2] + accStatUpgrade[2] + staffStatUpgrade[2];
		
		int _lastDef = realDef + clothStat[3] + footStat[3] + accStat[3] + staffStat[3];
		int _newDef = clothStatUpgrade[3] + footStatUpgrade[3] + accStatUpgrade[3] + staffStatUpgrade[3];
		
		int _lastMove = realMove + clothStat[4] + footStat[4] + accStat[4] + staffStat[4];
		int _newMove = clothStatUpgrade[4] + footStatUpgrade[4] + accStatUpgrade[4] + staffStatUpgrade[4];
		
		int _lastCastSpeed = realCastSpeed + clothStat[5] + footStat[5] + accStat[5] + staffStat[5];
		int _newCastSpeed = clothStatUpgrade[5] + footStatUpgrade[5] + accStatUpgrade[5] + staffStatUpgrade[5];
		
		int _lastAspd = (int)(realAspd + clothStat[6] + footStat[6] + accStat[6] + staffStat[6]);
		int _newAspd = clothStatUpgrade[6] + footStatUpgrade[6] + accStatUpgrade[6] + staffStatUpgrade[6];
		
		int _lastHpRe = (int)(realHpRe + clothStat[7] + footStat[7] + accStat[7] + staffStat[7]);
		int _newHpRe = clothStatUpgrade[7] + footStatUpgrade[7] + accStatUpgrade[7] + staffStatUpgrade[7];
		
		int _lastMnRe = (int)(realMnRe + clothStat[8] + footStat[8] + accStat[8] + staffStat[8]);
		int _newMnRe = clothStatUpgrade[8] + footStatUpgrade[8] + accStatUpgrade[8] + staffStatUpgrade[8];
		
		
		// Same sign rules as CheckAndShowStat: positive gets a plus sign, negative keeps its own
		// minus, zero prints only the total.
		if (realHp + _newHp - _lastHp > 0)
			hpLabel.text = _lastHp + "(+" + (realHp + _newHp - _lastHp) + ")";
		else if (realHp + _newHp - _lastHp < 0)
			hpLabel.text = _lastHp + "(" + (realHp + _newHp - _lastHp) + ")";
		else
			hpLabel.text = _lastHp + "";
		
		if (realMn + _newMn - _lastMn > 0)
			mnLabel.text = _lastMn + "(+" + (realMn + _newMn - _lastMn) + ")";
		else if (realMn + _newMn - _lastMn < 0)
			mnLabel.text = _lastMn + "(" + (realMn + _newMn - _lastMn) + ")";
		else
			mnLabel.text = _lastMn + "";
		
		if (realAtk + _newAtk - _lastAtk > 0)
			atkLabel.text = _lastAtk + "(+" + (realAtk + _newAtk - _lastAtk) + ")";
		else if (realAtk + _newAtk - _lastAtk < 0)
			atkLabel.text = _lastAtk + "(" + (realAtk + _newAtk - _lastAtk) + ")";
		else
			atkLabel.text = _lastAtk + "";
		
		if (realDef + _newDef - _lastDef > 0)
			defLabel.text = _lastDef + "(+" + (realDef + _newDef - _lastDef) + ")";
		else if (realDef + _newDef - _lastDef < 0)
			defLabel.text = _lastDef + "(" + (realDef + _newDef - _lastDef) + ")";
		else
			defLabel.text = _lastDef + "";
		
		if (realMove + _newMove - _lastMove > 0)
			moveLabel.text = _lastMove + "(+" + (realMove + _newMove - _lastMove) + ")";
		else if (realMove + _newMove - _lastMove < 0)
			moveLabel.text = _lastMove + "(" + (realMove + _newMove - _lastMove) + ")";
		else
			moveLabel.text = _lastMove + "";
		
		if (realCastSpeed + _newCastSpeed - _lastCastSpeed > 0)
			castSpeedLabel.text = _lastCastSpeed + "(+" + (realCastSpeed + _newCastSpeed - _lastCastSpeed) + ")";
		else if (realCastSpeed + _newCastSpeed - _lastCastSpeed < 0)
			castSpeedLabel.text = _lastCastSpeed + "(" + (realCastSpeed + _newCastSpeed - _lastCastSpeed) + ")";
		else
			castSpeedLabel.text = _lastCastSpeed + "";
		
		// _lastAspd is the truncated total, so the number before the bracket has no fraction even
		// when the float base has one.
		if (realAspd + _newAspd - _lastAspd > 0)
			aspdLabel.text = _lastAspd + "(+" + (realAspd + _newAspd - _lastAspd) + ")";
		else if (realAspd + _newAspd - _lastAspd < 0)
			aspdLabel.text = _lastAspd + "(" + (realAspd + _newAspd - _lastAspd) + ")";
		else
			aspdLabel.text = _lastAspd + "";
		
		if (realHpRe + _newHpRe - _lastHpRe > 0)
			hpReLabel.text = _lastHpRe + "(+" + (realHpRe + _newHpRe - _lastHpRe) + ")";
		else if (realHpRe + _newHpRe - _lastHpRe < 0)
			hpReLabel.text = _lastHpRe + "(" + (realHpRe + _newHpRe - _lastHpRe) + ")";
		else
			hpReLabel.text = _lastHpRe + "";
		
		// mn regen is the last of the nine labels; after this every label reflects both applied
		// and preview arrays.
		if (realMnRe + _newMnRe - _lastMnRe > 0)
			mnReLabel.text = _lastMnRe + "(+" + (realMnRe + _newMnRe - _lastMnRe) + ")";
		else if (realMnRe + _newMnRe - _lastMnRe < 0)
			mnReLabel.text = _lastMnRe + "(" + (realMnRe + _newMnRe - _lastMnRe) + ")";
		else
			mnReLabel.text = _lastMnRe + "";
	}
}
