/*
 * Drives the player's spell casting: aiming an area marker, walking into range, showing a timed
 * cast bar, applying the spell and then charging mana and/or starting a cooldown. Once game data
 * has loaded, Update calls SetupData, which maps the hero's spell names onto three static Spell
 * slots and their buttons. TriggerSpell picks the spell for a pressed button and turns on
 * targeting. While the mouse is held, Update raycasts to place the AOE marker; on release it
 * starts the CastSpell coroutine. CastSpell and Update share state through onMoveToCast, onCast,
 * currentSpellUse and castPosition, so a click in Update can cancel a cast in progress.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;


[Serializable]
public class PlayerSpellController : MonoBehaviour
{
	public float castDistance = 5;
	/// <summary>
	/// Decides what a finished cast costs in CastSpell: Mana subtracts ManaUse, Cooldown starts
	/// SpellCoolDown, and any other value does both; Start also hides the mana bar for Cooldown.
	/// </summary>
	public SpellResourceType spellResourceType = SpellResourceType.Mana;
	public GameObject spellBT_1;
	public GameObject spellBT_2;
	public GameObject spellBT_3;
	public GameObject spellCancelArea;
	public GameObject manaBarUI;
	private UISprite manaPointUI;
	public Vector3 offsetUp = new Vector3(0, 1, 0);
	private GameObject castBarUI;
	private UIScrollBar castBarComponent;
	/// <summary>
	/// Static, so every instance of this component shares the same slots; SetupData clears and
	/// refills the first three.
	/// </summary>
	[NonSerialized]
	public static Spell spellConfig_1;
	[NonSerialized]
	public static Spell spellConfig_2;
	[NonSerialized]
	public static Spell spellConfig_3;
	[NonSerialized]
	public static Spell spellConfig_4;
	/// <summary>
	/// Current mana; SetupSpellProperties sets both this and the maximum to the same pool.
	/// </summary>
	public int playerMana = 250;
	private int playerMaxMana;
	/// <summary>
	/// Last seen mana value; Update compares against it so the negative clamp runs only when mana
	/// has changed.
	/// </summary>
	private int lastMana;
	/// <summary>
	/// Seconds between single mana points in ManaRegeneration once SetupSpellProperties has stored
	/// the reciprocal of the given rate.
	/// </summary>
	public float manaRegenRate = 5;
	/// <summary>
	/// Subtracted from a spell's CastTime in CastSpell before that time is divided by 60.
	/// </summary>
	public float reduceCastSpeed = 30;
	public float additionArea;
	private bool setupData;
	private PlayerMoveScript playerMoveScript;
	private List<GameObject> targetList = new List<GameObject>();
	private AOESetting aoeComponent;
	private Spell currentSpellUse;
	private GameObject currentSpellObject;
	private bool onCast;
	private Vector3 castPosition;
	/// <summary>
	/// Sum of AddDamage from each ground click during a timed cast; Update resets it to 0 on every
	/// frame with no timed cast.
	/// </summary>
	private int additionalDamage;
	private NavMeshAgent aoeNavigation;
	private bool onMoveToCast;
	private UIImageButton uiSpellButton_1;
	private UIImageButton uiSpellButton_2;
	private UIImageButton uiSpellButton_3;
	/// <summary>
	/// Set by SpellCoolDown while that slot's cooldown runs; TriggerSpell refuses a slot whose flag
	/// is set.
	/// </summary>
	private bool onSpellDelay_1;
	private bool onSpellDelay_2;
	private bool onSpellDelay_3;
	private bool onSpellDelay_4;
	/// <summary>
	/// -1 means not yet read; CastSpell fills it once from the Player-tagged PlayerScript's unitDMG
	/// and reuses it afterwards.
	/// </summary>
	private int playerAttack = -1;

		public virtual void Start()
	{ 
			// The NavMeshAgent sits on the AOE marker's parent, so setting its destination glides
			// the marker toward a target point.
			aoeNavigation = (NavMeshAgent)GameControl.aoeArea.transform.parent.GetComponent(typeof(NavMeshAgent));
		
		// Hide mana bar if it spell with cooldown type;
		manaPointUI = (UISprite)manaBarUI.GetComponent(typeof(UISprite));
		
		if (spellResourceType == SpellResourceType.Cooldown) manaBarUI.gameObject.SetActive(false);
		
		// deactivate AOE first;
		GameControl.aoeArea.SetActive(false);
		// Get reference componentes;
		playerMoveScript = (PlayerMoveScript)gameObject.GetComponent(typeof(PlayerMoveScript));
		aoeComponent = (AOESetting)GameControl.aoeArea.GetComponent(typeof(AOESetting));
		
		// Instantiate cast bar to panel HP object;
		castBarUI = NGUITools.AddChild(GameObject.Find("Panel(HP)"),GameControl.castUI);
		castBarUI.name = "Player Cast Bar";
		castBarComponent = (UIScrollBar)castBarUI.GetComponent(typeof(UIScrollBar));
		castBarUI.transform.localScale *=2;
		// get components between cast bar and background for set depth;
		UISprite foreGround = (UISprite)castBarUI.transform.FindChild("Foreground").GetComponent(typeof(UISprite));
		UISprite background = (UISprite)castBarUI.transform.FindChild("Background").GetComponent(typeof(UISprite));
		
		
		// Foreground gets the higher depth so the progress fill draws above its background.
		background.depth = 30;
		foreGround.depth = 31;
		
		uiSpellButton_1 = (UIImageButton)spellBT_1.GetComponent(typeof(UIImageButton));
		uiSpellButton_2 = (UIImageButton)spellBT_2.GetComponent(typeof(UIImageButton));
		uiSpellButton_3 = (UIImageButton)spellBT_3.GetComponent(typeof(UIImageButton));
}
	// Spell propertices from hero rune upgrade data;
	public virtual void SetupSpellProperties (int manaPool, float regenRate, float reduceCast, float additionalArea)
	{
		playerMana = manaPool;
		playerMaxMana = manaPool;
		// Stored as a period, not a rate: a regenRate of 4 gives one point every 0.25 seconds.
		manaRegenRate = 1 /regenRate;
		// The first 30 units of reduction are discounted: reduceCast 50 gives 20, and anything
		// under 30 is clamped to 0.
		reduceCastSpeed = reduceCast - 30;
		additionArea = additionalArea;
		if(reduceCastSpeed < 0) reduceCastSpeed = 0;
	}
	// Update is called once per frame
	public virtual void Update ()
	{
		// Runs SetupData once, after loading finishes; this happens before the pause check, so
		// buttons are set up even while paused.
		if(GameControl.loadDataComplete && !setupData)
		{
			SetupData ();
			setupData = true;
		}
		// When paused, all input and mana handling stop, except during the tutorial.
		if(GameControl.isPaused && !GameControl.onTutorial)return;
		if(GameControl.state != GameControl.PLAYSTATE) return;
		
		// Aiming only happens while the left button is held, targeting mode is on, and no walk or
		// cast is underway.
		if(Input.GetMouseButton(0) && playerMoveScript.GetOnUseSpell() && !onCast && !onMoveToCast)
		{
			// Mask for layers 10, 11 and 12 (1024 + 2048 + 4096 = 7168).
			int layer = (1<<12)+(1<<10)+(1<<11);
			Ray mouseRay = Camera.main.ScreenPointToRay(Input.mousePosition);
			RaycastHit layerHit;
			
			if(Physics.Raycast(mouseRay, out layerHit, Mathf.Infinity, layer))
			{
				// While the marker is hidden, its parent jumps straight to the hit point; once
				// shown, the nav agent moves it instead.
				if(!GameControl.aoeArea.activeSelf)GameControl.aoeArea.transform.parent.position = new Vector3(layerHit.point.x,GameControl.aoeArea.transform.position.y, layerHit.point.z);
						// Player
				if(layerHit.collider.gameObject.layer == 10)
				{
						// Check is boost spell;
						if(currentSpellUse.Name == "HealAura" || currentSpellUse.Name == "ArmorAura" || currentSpellUse.Name == "HealArmor")
						{
							GameControl.aoeArea.SetActive(true);
							aoeNavigation.destination = new Vector3(transform.position.x, GameControl.aoeArea.transform.parent.position.y,transform.position.z);
							castPosition = aoeNavigation.destination;
						}
						// Damage spell;
						else
						{
							GameControl.aoeArea.SetActive(true);
							aoeNavigation.destination = new Vector3(layerHit.point.x, GameControl.aoeArea.transform.parent.position.y,layerHit.point.z);
							castPosition = aoeNavigation.destination;
						}
				}
						// Ground
				else if(layerHit.collider.gameObject.layer == 11) GameControl.aoeArea.SetActive(false);
						// UI
				else if(layerHit.collider.gameObject.layer == 12 && 
						(gameObject.name == "Rosalina"||gameObject.name == "Gloden"||gameObject.name == "Lisa")) GameControl.aoeArea.SetActive(false);
			}
		}
		// Releasing the mouse casts only if the marker is showing; otherwise targeting mode is
		// dropped.
		if(Input.GetMouseButtonUp(0) && !onCast && !onMoveToCast)
		{
			if(GameControl.aoeArea.activeInHierarchy) 
            {
				StartCoroutine(CastSpell());
           }

			else 
			{
				playerMoveScript.OnUseSpell(false);
				GameControl.aoeArea.SetActive(false);
			}
			spellCancelArea.SetActive(false);
		}
		
		if(spellResourceType == SpellResourceType.Mana || spellResourceType == SpellResourceType.Both)
		{
			if(lastMana != playerMana)
			{
				lastMana = playerMana;
				if(playerMana<0)playerMana = 0;
			}
			// Button enabling waits for SetupData, because the spell slots are empty until then.
			if(setupData)ManaAndSpellChecking();
			
			if(Debug.isDebugBuild && Input.GetKeyDown(KeyCode.M)) GameControl.heroProperties.ManaRegen = GameControl.heroProperties.ManaRegen/2; 

		}	
		
		// Eases the bar toward half-plus-half of the mana ratio, so the fill runs from 0.5 to 1:
		// 125 of 250 mana targets 0.75.
		manaPointUI.fillAmount=  Mathf.Lerp(manaPointUI.fillAmount,((float)(playerMana + 0) / playerMaxMana)*0.5f+0.5f,Time.deltaTime*10);
		
		// Keep casting progress bar object on top of player;
		CastProgessBar();
		
		// Rotate player object to face cast position;
		if(onCast == true && currentSpellUse.CastTime > 0)
		{
			// Flattens the target to the player's height so the turn is only around the vertical
			// axis.
			Vector3 targetPosition = new Vector3(castPosition.x,transform.position.y,castPosition.z);
			  Quaternion rotation = Quaternion.LookRotation(targetPosition - transform.position);
			transform.rotation = Quaternion.Slerp(transform.rotation, rotation, Time.deltaTime * 5);
			
			// During a timed cast, each click that hits layer 11 spawns a one-second effect, plays
			// a sound and adds the spell's AddDamage to the pending bonus.
			if(Input.GetMouseButtonDown(0))
			{
				int layer =  (1<<11);
				Ray mouseRay = Camera.main.ScreenPointToRay(Input.mousePosition);
				RaycastHit layerHit;

				if(Physics.Raycast(mouseRay, out layerHit, Mathf.Infinity, layer))
				{
					GameObject temp = (GameObject)Instantiate(GameControl.damageSpellEffect,layerHit.point,Quaternion.identity);
					UnityEngine.Object.Destroy(temp,1f);
					SoundController.PlaySoundEffect(SoundType.CastFever,gameObject.transform.position);
					additionalDamage += currentSpellUse.AddDamage;
				}
			}
		}
		// Reset addition damage on fever mode;
		else additionalDamage = 0;
		
		// Clicking while walking into range clears onMoveToCast; this ends CastSpell's walk loop
		// and sends it to its cancel branch.
		if(Input.GetMouseButtonDown(0) && onMoveToCast == true)
		{
			onMoveToCast = false;
			ResetSpell();
		}
}
	// Function for set data for each hero;
	public virtual void SetupData ()
	{
		spellCancelArea.SetActive(false);
		spellConfig_1 = null;
		spellConfig_2 = null;
		spellConfig_3 = null;
		
		// Holds up to four hero spell names in list order; only the first three are looked up
		// below.
		String[] spellName = new String[4];
		int i = 0;
		// Export all SpellsUseList to spell name array;
		foreach(String text in DataManager.hero.SpellsUseList)
		{
			spellName[i] = text;
			i++;
		}
		
		// Check name and copy to spellConfig;
		for(int s = 0; s < 3;s++)
		{
			// The first spell in the config list with a matching name fills the slot; a name with
			// no match leaves the slot null, and its button is hidden.
			foreach(Spell spell in DataManager.spellConfig.spellList)
			{
				if(spell.Name == spellName[s])
				{
					if(s == 0) { spellConfig_1 = spell; break; }
					else if(s == 1) { spellConfig_2 = spell; break; }
					else if(s == 2) { spellConfig_3 = spell; break; }
					else if(s == 3) { spellConfig_4 = spell; break; }
				}
			}
		}
		
		// Check if button have spell config assign;
		if(spellConfig_1 == null) spellBT_1.SetActive(false);
		if(spellConfig_2 == null) spellBT_2.SetActive(false);
		if(spellConfig_3 == null) spellBT_3.SetActive(false);
		
		// Setup spell button image;
		if(spellConfig_1 != null)
		{
			// Sprite naming: the plain name for normal, name + "Ac" for hover and pressed, and
			// name + "G" for disabled and for the gray overlay that SpellCoolDown fills.
			uiSpellButton_1.target.spriteName = spellConfig_1.Name;
			uiSpellButton_1.normalSprite = spellConfig_1.Name;
			uiSpellButton_1.hoverSprite = spellConfig_1.Name + "Ac";
			uiSpellButton_1.pressedSprite = spellConfig_1.Name + "Ac";
			uiSpellButton_1.disabledSprite = spellConfig_1.Name + "G";
			
			((UISprite)uiSpellButton_1.transform.FindChild("Gray Scale BG").GetComponent(typeof(UISprite))).spriteName = spellConfig_1.Name + "G";
		}
		if(spellConfig_2 != null)
		{
			uiSpellButton_2.target.spriteName = spellConfig_2.Name;
			uiSpellButton_2.normalSprite = spellConfig_2.Name;
			uiSpellButton_2.hoverSprite = spellConfig_2.Name + "Ac";
			uiSpellButton_2.pressedSprite = spellConfig_2.Name + "Ac";
			uiSpellButton_2.disabledSprite = spellConfig_2.Name + "G";
			
			((UISprite)uiSpellButton_2.transform.FindChild("Gray Scale BG").GetComponent(typeof(UISprite))).spriteName = spellConfig_2.Name + "G";
		}
		if(spellConfig_3 != null)
		{
			uiSpellButton_3.target.spriteName = spellConfig_3.Name;
			uiSpellButton_3.normalSprite = spellConfig_3.Name;
			uiSpellButton_3.hoverSprite = spellConfig_3.Name + "Ac";
			uiSpellButton_3.pressedSprite = spellConfig_3.Name + "Ac";
			uiSpellButton_3.disabledSprite = spellConfig_3.Name + "G";
			
			((UISprite)uiSpellButton_3.transform.FindChild("Gray Scale BG").GetComponent(typeof(UISprite))).spriteName = spellConfig_3.Name + "G";	
		}
		
		setupData = true;
	}
	// Trigger to spell casting on player;
	public virtual void TriggerSpell(GameObject fromSpellButton)
	{
		// Button presses are ignored while a cast is running.
		if(!onCast)
		{
			// Check spell delay;
			bool canCast = false;
			// The button is matched by object reference, and a slot still cooling down leaves
			// canCast false.
			if(fromSpellButton == spellBT_1 && onSpellDelay_1 == false)
			{
				currentSpellUse = spellConfig_1;
				canCast = true;
			}
			else if(fromSpellButton == spellBT_2 && onSpellDelay_2 == false)
			{
				currentSpellUse = spellConfig_2;
				canCast = true;
			}
			else if(fromSpellButton == spellBT_3 && onSpellDelay_3 == false)
			{
				currentSpellUse = spellConfig_3;
				canCast = true;
			}
			
			if(canCast)
			{
				playerMoveScript.OnUseSpell(true);
				spellCancelArea.SetActive(true);
				// Marker radius is the spell radius plus the rune bonus, e.g. 3 + 0.5 = 3.5.
				aoeComponent.SettingAOE(currentSpellUse.Radius+ additionArea, currentSpellUse.Target);
			}
		}
	}
	
	// Start regenerate own mana;
	public virtual void StartRegenMana ()
	{StartCoroutine("ManaRegeneration");}
	
	// Stop regenerate own mana;
	public virtual void StopRegenMana ()
	{StopCoroutine("ManaRegeneration");}
	
	// function for regence mana every 5 seconds;
	public virtual IEnumerator ManaRegeneration ()
	{
		// The loop ends when the game leaves PLAYSTATE, so StartRegenMana must be called again to
		// resume regeneration.
		while(GameControl.state == GameControl.PLAYSTATE)
		{
			if(!GameControl.isPaused && playerMana < playerMaxMana)
			{
				// Gains one point per manaRegenRate seconds; if the game is paused when the wait
				// ends, that point is lost.
				yield return new WaitForSeconds(manaRegenRate);
				if(!GameControl.isPaused)playerMana++;
			}
			
			else yield return null;
		}		
	}
	
	// Check mana with spell buttons;
	public virtual void ManaAndSpellChecking ()
	{
		// Disable spell button if player no have enough mana;
		if(spellConfig_1 != null)
		{
			// A button is usable only while mana is at least the spell's ManaUse; this check also
			// runs in Both mode.
			if(playerMana < spellConfig_1.ManaUse)uiSpellButton_1.isEnabled = false;
			else uiSpellButton_1.isEnabled = true;
		}
		
		if(spellConfig_2 != null)
		{
			if(playerMana < spellConfig_2.ManaUse)uiSpellButton_2.isEnabled = false;
			else uiSpellButton_2.isEnabled = true;
		}
		
		if(spellConfig_3 != null)
		{
			if(playerMana < spellConfig_3.ManaUse)uiSpellButton_3.isEnabled = false;
			else uiSpellButton_3.isEnabled = true;
		}
	}
	
	// Update mana;
	public virtual void UpdateMana (int amount)
	{
		// Caps at the maximum; negative amounts are not floored here, but Update raises mana below
		// zero back to 0 on its next frame.
		if(playerMana + amount > playerMaxMana) playerMana = playerMaxMana;
		else playerMana +=amount;
	}
	
	// Spell cooldown function;
	public virtual IEnumerator SpellCoolDown (Spell spellObject)
	{
		// declare variable;
		Spell coolDownSpell = null;
		// These stay null if the spell matches no slot.
		GameObject spellImageObject = null;
		UISprite grayScaleBGSprite = null;
		
		// selected spell to cooldown;
		if(spellConfig_1 != null && spellObject.Name == spellConfig_1.Name)
		{
			coolDownSpell = spellConfig_1;
			spellImageObject = spellBT_1;
			grayScaleBGSprite = (UISprite)spellImageObject.transform.Find("Gray Scale BG").gameObject.GetComponent(typeof(UISprite));
			onSpellDelay_1 = true;
		}
		else if(spellConfig_2 != null && spellObject.Name == spellConfig_2.Name)
		{
			coolDownSpell = spellConfig_2;
			spellImageObject = spellBT_2;
			grayScaleBGSprite = (UISprite)spellImageObject.transform.Find("Gray Scale BG").gameObject.GetComponent(typeof(UISprite));
			onSpellDelay_2 = true;
		}
		else if(spellConfig_3 != null && spellObject.Name == spellConfig_3.Name)
		{
			coolDownSpell = spellConfig_3;
			spellImageObject = spellBT_3;
			grayScaleBGSprite = (UISprite)spellImageObject.transform.Find("Gray Scale BG").gameObject.GetComponent(typeof(UISprite));
			onSpellDelay_3 = true;
		}
		
		float coolDownDuration = 0;				// time counter used for slider;
		// The gray bar empties over CoolDown minus half a second: CoolDown 5.5 gives a rate of
		// 0.2, so 5 seconds.
		float coolDownRate 	= 1/(coolDownSpell.CoolDown-0.5f);	// how fast bar going 0% - 100%;
		// Start cooldown;
		while(coolDownDuration < 1)
		{
			// Progress advances unless paused; while paused it still advances during the tutorial,
			// except at step 7.
			if(!GameControl.isPaused || (GameControl.onTutorial && GameControl.tutorialStep != 7)) coolDownDuration += coolDownRate * Time.deltaTime;
			if(coolDownDuration > 1) coolDownDuration = 1;
			// The gray overlay shrinks from full to empty as the cooldown runs.
			grayScaleBGSprite.fillAmount = 1 - coolDownDuration;
			yield return null;
		}			
		// Back to active animation, and set cooldown spell sprite back to active;
		StartCoroutine(Anim_SpellBackToAcive(spellImageObject,0.5f));
		// The slot's delay flag clears on the same frame the pop animation starts, so the spell is
		// usable again straight away.
		grayScaleBGSprite.fillAmount = 0;
		// set spell on dealy to false;
		if(spellConfig_1 != null && spellObject.Name == spellConfig_1.Name) onSpellDelay_1 = false;
		else if(spellConfig_2 != null && spellObject.Name == spellConfig_2.Name) onSpellDelay_2 = false;
		else if(spellConfig_3 != null && spellObject.Name == spellConfig_3.Name) onSpellDelay_3 = false;
	}
	
	// Spell reset animation;
	public virtual IEnumerator  Anim_SpellBackToAcive(GameObject targetSpellObject,float animTime)
	{
		// Grows to 1.2 times the scale and back, each half taking animTime / 2: 0.5 gives an
		// animRate of 4, so 0.25 seconds per half.
		Vector3 defaultScale = targetSpellObject.transform.localScale;
		Vector3 expandScale = targetSpellObject.transform.localScale*1.2f;
		float animDuration = 0;					// Time counter for animation appear;
		float animRate = 1/(animTime/2);				// Animation speed, Use to LERP value from 0 - 1;
		// Set active condition;
		while(animDuration < 1)
		{
			// Increase count variable value to (1/rate * second) or zoom effect animation duration;
			animDuration += animRate * Time.deltaTime;
			// Fix count variable value;
			if(animDuration > 1) animDuration = 1;
			
			// Animate by lerping value from 0 - 1;
			targetSpellObject.transform.localScale = Vector3.Lerp(defaultScale,expandScale,animDuration);
			
			yield return null;
		}
		
		// The counter is reset so the shrink half runs for the same length as the grow half.
		animDuration = 0;
		// Set active condition;
		while(animDuration < 1)
		{
			// Increase count variable value to (1/rate * second) or zoom effect animation duration;
			animDuration += animRate * Time.deltaTime;
			// Fix count variable value;
			if(animDuration > 1) animDuration = 1;
			
			// Animate by lerping value from 0 - 1;
			targetSpellObject.transform.localScale = Vector3.Lerp(expandScale,defaultScale,animDuration);
			
			yield return null;
		}
		
		// Fix scale;
		targetSpellObject.transform.localScale = defaultScale;
	}
		
	// Cast a spell function;
	
	public virtual IEnumerator CastSpell()
	{
		// Start move to spell area;
		onMoveToCast = true;

		// Walks toward castPosition until within the spell's CastDistance; a CastDistance of 0
		// skips walking, and a click in Update can end the loop early.
		while(Mathf.Abs(Vector3.Distance(castPosition,transform.position)) > currentSpellUse.CastDistance && onMoveToCast && currentSpellUse.CastDistance != 0)
		{
			playerMoveScript.MoveTo(castPosition);
			
			yield return null;
		}
		
		// Start cast;
		if(onMoveToCast)
		{
			// Stop spell preparing;
			onMoveToCast = false;
			
			// Start cast spell;
			onCast = true;
			// The agent is stopped so the player stays put during the cast bar.
			playerMoveScript.StopNavMeshAgent();
			if(currentSpellUse != null)PlayerAnimationController.instance.OnCast(onCast, currentSpellUse.CastTime/60);
			// cast progress bar function;
			float castDuration = 0;								// Time counter;
			// CastTime 120 with reduceCastSpeed 30 gives (120 - 30) / 60 = 1.5 seconds, a rate of
			// about 0.667 per second; a CastTime of 0 or less skips the bar entirely.
			float castRate = 1/((currentSpellUse.CastTime - reduceCastSpeed)/60);	// time rate to seconds;
            SoundController.PlaySoundEffect(SoundType.PlayerCast, gameObject.transform.position);
				// Cast progress;
			if(currentSpellUse.CastTime > 0)
				while(castDuration <1)
				{
					if(!GameControl.isPaused || (GameControl.onTutorial && GameControl.tutorialStep != 7)) castDuration += castRate * Time.deltaTime;
					// Time count limiter;
					if(castDuration > 1) castDuration = 1;
					castBarComponent.barSize = castDuration;
					
					yield return null;
				}
			
			// Set attack animation and return animation delay time;
			float delayAfterCast = PlayerAnimationController.instance.UseSpell();
			
			// Waits for the delay that UseSpell returns before the effect is applied.
			yield return new WaitForSeconds(delayAfterCast);
			
			// Break if player die during casting;
			if(gameObject.GetComponent<PlayerScript>().onDie)
			{
				// If the player died, casting mode is cleaned up with no effect, mana cost or
				// cooldown.
				playerMoveScript.OnUseSpell(false);
				PlayerAnimationController.instance.OnCast(false, 0);
					
				GameControl.aoeArea.SetActive(false);
				onCast = false;
				castBarComponent.barSize = 0;
				yield break;
			}

			// Damage values below are taken from the Player-tagged unit, not necessarily from this
			// object.
			if(playerAttack == -1) playerAttack = (GameObject.FindGameObjectWithTag("Player").GetComponent(typeof(PlayerScript)) as PlayerScript).unitDMG;

			// spell effect;
			currentSpellObject = ResourcesLoader.instance.GetSpellEffect(currentSpellUse.Name);

			// Cast spell to the target area;
			if(currentSpellUse.Name == "Fire1" || currentSpellUse.Name == "Ice1" || currentSpellUse.Name == "Thunder1")
				((AOESetting)GameControl.aoeArea.GetComponent(typeof(AOESetting))).CastSpellToTargetArea(currentSpellObject, currentSpellUse, additionalDamage,gameObject, playerAttack,additionArea);
			// Cast spell to self area;
			else if(currentSpellUse.Name == "HealAura" || currentSpellUse.Name == "ArmorAura" || currentSpellUse.Name == "HealArmor")
				((AOESetting)GameControl.aoeArea.GetComponent(typeof(AOESetting))).CastSpellAura(currentSpellObject, currentSpellUse, additionalDamage,gameObject, playerAttack,additionArea);
			// Cast spell to the target area;
			else
				((AOESetting)GameControl.aoeArea.GetComponent(typeof(AOESetting))).CastSpellOnTargetArea(currentSpellObject, currentSpellUse,additionalDamage, playerAttack,additionArea);

			// Stop cast progress;
			playerMoveScript.OnUseSpell(false);
			// The cleanup runs before the cost is charged, so the marker and targeting mode are
			// already off when mana drops.
			GameControl.aoeArea.SetActive(false);
			onCast = false;
			if(currentSpellUse != null)
				PlayerAnimationController.instance.OnCast(onCast, currentSpellUse.CastTime/60);
			
			// reset spell to cancel target of AOE;
			ResetSpell();
			
			castBarComponent.barSize = 0;
			
			
			// Mana regen after use;
			if(spellResourceType == SpellResourceType.Mana)
			{
				// Mana can drop below zero here; Update's lastMana check raises it back to 0.
				playerMana = playerMana - currentSpellUse.ManaUse;
			}
			// Cooldown regen;
			else if(spellResourceType == SpellResourceType.Cooldown)
			{
				// Cooldown is timed from the end of the cast, not from its start.
				StartCoroutine(SpellCoolDown(currentSpellUse));
			}
			// Regen both;
			else
			{
				playerMana = playerMana - currentSpellUse.ManaUse;
				StartCoroutine(SpellCoolDown(currentSpellUse));
			}
		}
		else // Cancle casting,reset all variable;
		{
			// Cancelled by a click during the walk: nothing is charged and no cooldown starts.
			playerMoveScript.OnUseSpell(false);
			GameControl.aoeArea.SetActive(false);
			onCast = false;
			castBarComponent.barSize = 0;
		}
	}
	
	// Show cast progress bar above player head;
	public virtual void CastProgessBar()
	{
		bool canShow = true;
		// canShow is always true, so this tests onCast; when not casting, the bar is parked at y =
		// 1000.
		if(onCast == canShow && currentSpellUse.CastTime > 0)
		{
			if(castBarUI)
			{
				// Show above target gameobject;
				Vector3 TextPos = Camera.main.WorldToScreenPoint(transform.position+offsetUp);
				
				// Scales screen pixels to UI units against a 640-pixel reference height and the
				// root's y scale: a 1280-pixel screen with scale 1 gives 2, halving both
				// coordinates.
				float NewDpi = (Screen.height * (castBarUI.transform.parent.parent.localScale.y*100) ) / (640*100);
				TextPos.x = (TextPos.x /NewDpi);
				TextPos.y = (TextPos.y /NewDpi);
				TextPos.z = 0;
				
				castBarUI.transform.localPosition = TextPos;
			}
		}
		else castBarUI.transform.localPosition = new Vector3(0,1000,0);
	}
	
	
	// Reset spell if cast success;
	public virtual void ResetSpell()
	{
		
		// Using UIImageButton;
		UIImageButton uiButton = null;
		
		// Check current using spell and get the button;
		if(currentSpellUse == spellConfig_1)
		{
			// The slot is found by comparing Spell references; its highlight is cleared and its
			// sprite refreshed.
			uiButton = (UIImageButton)spellBT_1.GetComponent(typeof(UIImageButton));
			if(uiButton !=null)
			{
				UICamera.Highlight(spellBT_1, false);
				// upadte sprite;
				uiButton.UpdateImage();
			}
		}
		else if(currentSpellUse == spellConfig_2)
		{
			uiButton = (UIImageButton)spellBT_2.GetComponent(typeof(UIImageButton));
			if(uiButton !=null)
			{
				UICamera.Highlight(spellBT_2, false);
				// upadte sprite;
				uiButton.UpdateImage();
			}
		}
		else if(currentSpellUse == spellConfig_3)
		{
			uiButton = (UIImageButton)spellBT_3.GetComponent(typeof(UIImageButton));
			if(uiButton !=null)
			{
				UICamera.Highlight(spellBT_3, false);
				// upadte sprite;
				uiButton.UpdateImage();
			}
		}
	}
	
	// Add bonus mana;
	public virtual void AddBoostMana(int percent)
	{
		// Integer math on the maximum, e.g. 250 at 20% becomes 300, and mana is refilled to that
		// new maximum.
		playerMaxMana += playerMaxMana * percent/100;
		playerMana = playerMaxMana;
	}
	// Add bonus cast speed;
	public virtual void AddBoostCastSpeed (int percent)
	{
		// A positive reduction is scaled by the percent (20 at 20% becomes 24); zero or less has
		// the percent added as a flat amount.
		if(reduceCastSpeed > 0) reduceCastSpeed += reduceCastSpeed * percent/100;
		else reduceCastSpeed += percent;
	}
	
	public virtual void Main(){}
        
    
}
