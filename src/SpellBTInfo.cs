/*
 * Drives a spell button that decides whether the hero can use a spell, can buy it, or cannot yet
 * buy it, and sets sprites, depth and colliders to match. The same component also sits on the drag
 * copy, where isSubSpellDrag is set and each public method forwards to mainSpellBTInfo. All state
 * therefore lives on the main button. SetInfo binds a Spell, sets sprites, runs CheckSpell and
 * places already-equipped spells into SlotSpellController. CheckSpell records each requirement's
 * result in requireIdToBooleanDic, which SetDetailToLabel reads to colour the prerequisite lines.
 */
using UnityEngine;
using System.Collections.Generic;

[System.Serializable]
public class SpellBTInfo : MonoBehaviour
{
	public UILabel label;

	public GameObject subSpellDragObj;
	
	public Spell spellInfo;
	
	public bool canUse;
	public bool canBuy;
	
	/// <summary>
	/// The drag-sprite depth restored by SetCanUse and SetShowCanUse; every assignment in this
	/// class sets it to 7.
	/// </summary>
	private int lastDepthSubSpellDrag = 7;
	
	public bool isSubSpellDrag;
	
	public SpellBTInfo mainSpellBTInfo;
	
	/// <summary>
	/// Keyed by the raw requirement entry, for example "Active 3". Entries from earlier checks are
	/// overwritten but never removed.
	/// </summary>
	private Dictionary<string, bool> requireIdToBooleanDic = new Dictionary<string, bool>();
	
	/// <summary>
	/// NGUI colour tags put before each prerequisite line.
	/// </summary>
	private string redColorStr = "[ff0000]";
	private string greenColorStr = "[00dc05]";
	
	private Transform border;
	
	public virtual void  Awake (){
		// The border is a sibling named "Spell Border"; the other methods look it up again if it
		// is still null.
		border = transform.parent.FindChild( "Spell Border" ); 
	}

	public virtual void Start (){}
	
	public virtual void Update (){}
	
	public virtual void  OnEnable (){
		// Re-checks whenever the button is shown, so requirements met since the last check are
		// picked up.
		CheckSpell();
	}
	
	public virtual void  SetInfo ( Spell spell  ,   GameObject targetBTMsgObj ){
		if( isSubSpellDrag ){
			mainSpellBTInfo.SetInfo( spell , targetBTMsgObj );
		}else{
			spellInfo = spell;
			(gameObject.GetComponent(typeof(UIButtonMessage)) as UIButtonMessage).target = targetBTMsgObj;
			(subSpellDragObj.GetComponent(typeof(UIButtonMessage)) as UIButtonMessage).target = targetBTMsgObj;
			SetLabel( spellInfo.Name );
			(subSpellDragObj.GetComponent(typeof(UISprite)) as UISprite).depth = 7;
			
			CheckSpell();
			
			// The spell's position in SpellsUseList is used as the slot index, and the controller
			// is taken from the root object.
			if( canUse &&  DataManager.hero.SpellsUseList.Contains( spellInfo.Name ) ){
				(transform.root.GetComponent(typeof(SlotSpellController)) as SlotSpellController).AddslotSpellsList( subSpellDragObj , DataManager.hero.SpellsUseList.IndexOf( spellInfo.Name ) ); 
			}
		}
	}
	
	public virtual void  CheckSpell (){
		if( isSubSpellDrag ){
			mainSpellBTInfo.CheckSpell();
		}else{
		
			// Once canUse is true, the check stops here, so a usable spell is never downgraded by
			// a later check.
			if( canUse ) return;
			
			if( DataManager.hero.SpellsList.Contains( spellInfo.Name ) ){
				SetCanUse();
			}else{
				// Require is ';'-separated. "Active N" or "Passive N" means the hero's count must
				// be at least N; any other entry is a spell name the hero must own. An empty
				// Require has no entries, so the spell is buyable at once.
				string[] requireSplitArray = spellInfo.Require.Split(new char[]{';'}, System.StringSplitOptions.RemoveEmptyEntries);
				int numTrueRequire = 0;
				foreach( string str in requireSplitArray ){
					if( str.StartsWith( "Active " ) ){
						// Example: "Active 3" with hero.ActiveSpell at 2 fails because 3 > 2; with
						// ActiveSpell at 3 it passes.
						if( UnityScript.Lang.UnityBuiltins.parseInt( str.Substring( "Active ".Length ) ) > DataManager.hero.ActiveSpell ){
							// SetCantUse runs for each failing entry, and all entries are still
							// evaluated so the cache is complete.
							SetCantUse();
							requireIdToBooleanDic[str] = false;
						}else{
							requireIdToBooleanDic[str] = true;
							numTrueRequire++;
						}
					}else if( str.StartsWith( "Passive " ) ){
						if( UnityScript.Lang.UnityBuiltins.parseInt( str.Substring( "Passive ".Length ) ) > DataManager.hero.PassiveSpell ){
							SetCantUse();
							requireIdToBooleanDic[str] = false;
						}else{
							requireIdToBooleanDic[str] = true;
							numTrueRequire++;
						}
					}else if( DataManager.hero.SpellsList.Contains( str ) == false ){
						SetCantUse();
						requireIdToBooleanDic[str] = false;
					}else{
						requireIdToBooleanDic[str] = true;
						numTrueRequire++;
					}
				}
				// Every entry either passes or fails, so the counts match only when nothing
				// failed. For "Shield;Active 2" with both met, 2 == 2 and the spell becomes
				// buyable.
				if( numTrueRequire == requireSplitArray.Length ){
					SetCanBuy();
				}
				
			}
		}
	}
	
	/// <summary>
	/// The spell name is the drag sprite's name; the button sprite adds the suffix "G".
	/// </summary>
	public virtual void  SetLabel ( string str  ){
		if( isSubSpellDrag ){
			mainSpellBTInfo.SetLabel( str );
		}else{
			(subSpellDragObj.GetComponent(typeof(UISprite)) as UISprite).spriteName = str;
			(GetComponent(typeof(UISprite)) as UISprite).spriteName = str+"G";
			
			// If the atlas has no "G" sprite for this spell, the whole parent button is hidden.
			if( (GetComponent(typeof(UISprite)) as UISprite).atlas.GetSprite( str+"G" ) == null ){
				transform.parent.gameObject.SetActive( false );
			}
			
			if( border == null ) border = transform.parent.FindChild( "Spell Border" ); 
			(border.GetComponent(typeof(UISprite)) as UISprite).spriteName = "SkillFrameG";
		}
	}
	
	/// <summary>
	/// Usable state: the drag copy takes touches and the button stops taking them. Passive spells
	/// keep their drag object but cannot be dragged.
	/// </summary>
	public virtual void  SetCanUse (){
		if( isSubSpellDrag ){
			mainSpellBTInfo.SetCanUse();
		}else{
			canUse = true;
			canBuy = false;
			(subSpellDragObj.GetComponent(typeof(UISprite)) as UISprite).depth = lastDepthSubSpellDrag;
			
			if( border == null ) border = transform.parent.FindChild( "Spell Border" ); 
			(border.GetComponent(typeof(UISprite)) as UISprite).spriteName = "SkillFrame";
			(GetComponent(typeof(UISprite)) as UISprite).spriteName = spellInfo.Name+"Ac";
		
			subSpellDragObj.GetComponent<Collider>().enabled = true;
			GetComponent<Collider>().enabled = false;
			if (spellInfo.Type == "Passive") {
				(subSpellDragObj.GetComponent(typeof(DragAndDropSpell)) as DragAndDropSpell).enabled = false;		
			}
		}
	}
	
	public virtual void  SetShowCanUse (){
		if( isSubSpellDrag ){
			mainSpellBTInfo.SetShowCanUse();
		}else{
			(subSpellDragObj.GetComponent(typeof(UISprite)) as UISprite).depth = lastDepthSubSpellDrag;
		}
	}
	
	/// <summary>
	/// Not yet buyable: depth -1 keeps the drag sprite out of view, and the button takes the
	/// touches.
	/// </summary>
	public virtual void  SetCantUse (){
		if( isSubSpellDrag ){
			mainSpellBTInfo.SetCantUse();
		}else{
			canUse = false;
			canBuy = false;
			
			lastDepthSubSpellDrag = 7;
			(subSpellDragObj.GetComponent(typeof(UISprite)) as UISprite).depth = -1;
		
			subSpellDragObj.GetComponent<Collider>().enabled = false;
			GetComponent<Collider>().enabled = true;
			
			if( border == null ) border = transform.parent.FindChild( "Spell Border" ); 
			(border.GetComponent(typeof(UISprite)) as UISprite).spriteName = "SkillFrameG";
		}
	}
	
	/// <summary>
	/// Buyable state: the same collider and depth setup as SetCantUse, but with the active frame
	/// and the "G" button sprite.
	/// </summary>
	public virtual void  SetCanBuy (){
		if( isSubSpellDrag ){
			mainSpellBTInfo.SetCanBuy();
		}else{
			canBuy = true;
			canUse = false;
		
			lastDepthSubSpellDrag = 7;
			(subSpellDragObj.GetComponent(typeof(UISprite)) as UISprite).depth = -1;
		
			subSpellDragObj.GetComponent<Collider>().enabled = false;
			GetComponent<Collider>().enabled = true;
			
			(GetComponent(typeof(UISprite)) as UISprite).spriteName = spellInfo.Name+"G";
			if( border == null ) border = transform.parent.FindChild( "Spell Border" ); 
			(border.GetComponent(typeof(UISprite)) as UISprite).spriteName = "SkillFrame";
		}
	}
	
	
	/// <summary>
	/// The prerequisite lines are listed only when the spell is not usable.
	/// </summary>
	public virtual void  SetDetailToLabel ( UILabel detailLabel  ,   UITextList requireTextList , UISprite haveScrollDownSpr ){
		if( isSubSpellDrag ){
			mainSpellBTInfo.SetDetailToLabel( detailLabel , requireTextList , haveScrollDownSpr );
		}else{
			detailLabel.text = TextManager.GetText( "Name" + spellInfo.Name );
			
			
			string[] requireSplitArray = spellInfo.Require.Split(new char[]{';'}, System.StringSplitOptions.RemoveEmptyEntries);
			string tmpTextContainColor = string.Empty;
			
			(requireTextList.GetComponent(typeof(UIScrollView)) as UIScrollView).ResetPosition();
			requireTextList.Clear();
			requireTextList.Add( TextManager.GetText( spellInfo.Name ) );
			
			if( !canUse ){
				
				requireTextList.Add( " " );
				requireTextList.Add( TextManager.GetText( "Prerequisite" )+ " :" );
				string[] tmpSplitForSpaceName;
				for( int i=0 ; i<requireSplitArray.Length ; i++ ){
					// An entry missing from the cache, for example before any check has run, is
					// shown in red.
					if( requireIdToBooleanDic.ContainsKey( requireSplitArray[ i ] )&& requireIdToBooleanDic[ requireSplitArray[ i ] ] ){
						tmpTextContainColor += greenColorStr;
					}else{
						tmpTextContainColor += redColorStr;
					}
					
					// Example: "Active 2" splits into "Active" and "2", giving
					// GetText("NameActive") + " 2"; "Shield" gives GetText("NameShield"). Any
					// entry with a space uses only its first two words.
					tmpSplitForSpaceName = requireSplitArray[ i ].Split(' ');
					if( tmpSplitForSpaceName.Length > 1 ){
						tmpTextContainColor +=  TextManager.GetText("Name"+tmpSplitForSpaceName[0] ) + " "+tmpSplitForSpaceName[1]; 
					}else{
						tmpTextContainColor +=  TextManager.GetText( "Name" + requireSplitArray[ i ] ); 
					}
					
					requireTextList.Add( tmpTextContainColor );
					tmpTextContainColor = string.Empty;
				}
				
			}
			
			
			(requireTextList.GetComponent(typeof(UIScrollView)) as UIScrollView).ResetPosition();
			// The collider is resized after the list is filled, so it fits the new text.
			requireTextList.textLabel.ResizeCollider();
		}
	}
}
