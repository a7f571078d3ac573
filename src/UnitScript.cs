/*
 * Drives one pooled allied unit: it walks a NavMeshAgent toward the enemy base, chases or stops at
 * targets passed to Target, and takes damage and status effects through UpdateHealth and
 * ActiveSideEffect. It also keeps a screen-space health bar and a level progress slider in step
 * with the unit. Awake builds the UI, while Start, ActiveThisUnit and Revive point the agent and
 * the enemyList sensor at the base. Update watches HP each frame and starts IsDie at zero; IsDie
 * either returns the object to the pool list stored by ActiveThisUnit or, if Revive ran during its
 * wait, leaves it alive. The flags onDie, onFreeze and isPaused are shared by Update, the
 * collision callbacks and the effect coroutines.
 */
using System.Collections.Generic; 
using System.Collections; 
using UnityEngine;

[System.Serializable]
public class UnitScript : MonoBehaviour
{
	public bool showHealthBar = true;
	public bool showProgression = true;
	public bool useAdditionalPhysics = true;
	public GameObject modelOnUse;
	public GameObject baseEnemy;
	public int unitID = 1;
	/// <summary>
	/// Position in a four-way advantage cycle used by UpdateHealth: type 1 is hit harder by type 2,
	/// 2 by 3, 3 by 4 and 4 by 1.
	/// </summary>
	public int unitType = 1; 
	public int unitMaxHP = 100; 
	public int unitHP = 100; 
	public int unitDMG = 25; 
	public float unitASPD = 3; 
	public Transform target; 
	public bool range; 
	/// <summary>
	/// Percentage of incoming damage removed in UpdateHealth; 25 turns a hit of -40 into -30.
	/// </summary>
	public  int unitDEF; 
	/// <summary>
	/// Percentage of a base agent speed of 6; the default 50 gives a speed of 3.
	/// </summary>
	public int unitMOVE = 50; 
	public float atkRange = 3; 
	/// <summary>
	/// HP seen on the last frame; Update redraws the health bar only when unitHP differs from it.
	/// </summary>
	public int lastHp; 
	public AnimationClip animIdle; 
	public AnimationClip animMove; 
	public AnimationClip animAttack; 
	public AnimationClip animDie; 
	/// <summary>
	/// World offset above the unit's pivot where the health bar is anchored.
	/// </summary>
	public Vector3 offsetUp = new Vector3(0, 1, 0);
	private GameObject uiHPObj;
	private GameObject uiHPForeground;
	private GameObject lastTarget;
	private bool isPaused;
	/// <summary>
	/// Set by Target when the current target is within atkRange; OnCollisionStay reads it to stop
	/// sidestepping.
	/// </summary>
	private bool onAttackRange;
	private GameObject basePlayer;
	private GameObject levelProgessPanel;
	private GameObject levelProgessBar;
	private GameObject levelProgessSlider;
	private GUISlider guiSlider;
	private float progessBarLength;
	private float levelDistance;
	private float defaultProgessSliderPosition;
	[HideInInspector]
	public NavMeshAgent myNavMeshAgent;
	/// <summary>
	/// Zero until the first crowding contact, then either right or left in local space for
	/// OnCollisionStay's sidestep.
	/// </summary>
	private Vector3 sideDirection = Vector3.zero;
	private float sideDirectionPower = 0.5f;
	private float timeBeforeChangeSide = 2;
	/// <summary>
	/// Seconds spent sidestepping in one direction; when it passes timeBeforeChangeSide the
	/// direction flips.
	/// </summary>
	private float changeSideTimer;
	[HideInInspector]
	public bool onDie;
	private Vector3 startPosition;
	/// <summary>
	/// Pool list handed in by ActiveThisUnit; Anim_DieAndGone adds this object back to it, so
	/// ActiveThisUnit must run before the unit can die.
	/// </summary>
	private List<GameObject> thisObjectPoolList;
	/// <summary>
	/// Damage-absorbing pool from the Armor side effect; while positive, UpdateHealth takes damage
	/// from it and not from unitHP.
	/// </summary>
	private int armorHP;
	/// <summary>
	/// Set by Revive so that an IsDie still waiting out its delay does not sink and pool the
	/// revived unit.
	/// </summary>
	private bool onRevive;
	private bool onBurn;
	private bool onSlow;
	private bool onFreeze;

	public virtual void  Awake () 
	{
		// In the menu scene the unit gets no agent, health bar or slider; the agent is then left
		// alone.
		if (Application.loadedLevelName != "Menu Scene")
		{
			myNavMeshAgent = (NavMeshAgent)gameObject.GetComponent(typeof(NavMeshAgent));
			
			if (showHealthBar)
			{
				// The bar is a child of the HP panel at half scale and stays hidden until
				// ActiveThisUnit or Revive positions and shows it.
				uiHPObj = NGUITools.AddChild(GameObject.Find("Panel(HP)"), GameControl.HPUI);
				uiHPObj.transform.localScale = uiHPObj.transform.localScale / 2;
				uiHPForeground = uiHPObj.transform.FindChild("Foreground").gameObject;
				uiHPObj.gameObject.SetActive(false);
			}
			if (showProgression)
			{
				// The slider prefab is chosen by unitID, so unitID must be a valid index into
				// GameControl.progessSliderUI.
				levelProgessSlider = Instantiate(GameControl.progessSliderUI[unitID]);
				this.ProgessBarSetup();
			}
			// Both clips play at 1.25 times their normal speed; this needs modelOnUse and the
			// named clips to exist on its Animation.
			modelOnUse.GetComponent<Animation>()[animMove.name].speed = 1.25f;
			modelOnUse.GetComponent<Animation>()[animAttack.name].speed = 1.25f;
		}
	}

	public virtual void Start ()
	{
		// This replaces the CastleEnemy object that ProgessBarSetup stored during Awake, so from
		// here on the agent and the progress measure aim at the BaseEnemy-tagged object.
		baseEnemy = GameObject.FindGameObjectWithTag("BaseEnemy");
		if (myNavMeshAgent != null)
			myNavMeshAgent.destination = baseEnemy.transform.position;
		((UnitSensorTarget)((Transform)transform.Find("enemyList")).GetComponent(typeof(UnitSensorTarget))).baseEnemy = baseEnemy;
		lastHp = unitHP;
	}

	/// <summary>
	/// Measures the full route from the player castle to the enemy castle once, as the denominator
	/// for ProgessBarUpdate, and parks the slider off screen until the unit is activated.
	/// </summary>
	public virtual void ProgessBarSetup ()
	{
		basePlayer = GameObject.FindGameObjectWithTag("CastlePlayer");
		baseEnemy = GameObject.FindGameObjectWithTag("CastleEnemy");
		
		NavMeshPath path = new NavMeshPath();
		// Area mask -1 allows every NavMesh area; the length is the sum of straight segments
		// between path corners, e.g. corners 10 and then 30 apart give 40.
		NavMesh.CalculatePath (basePlayer.transform.position, baseEnemy.transform.position, -1, path); 
		float length = 0;
		Vector3 prev = path.corners[0];           
		for (int i = 1; i < path.corners.Length; i++)
		{
			Vector3 current = path.corners[i];
			length += Vector3.Distance(prev, current);
			prev = current;
		} 
		levelDistance = length; 
		levelProgessPanel = GameObject.FindGameObjectWithTag("LevelProgessPanel");
		guiSlider = (GUISlider)levelProgessSlider.GetComponent(typeof(GUISlider));
		levelProgessSlider.transform.parent = levelProgessPanel.transform;
		
		// Moving the slider far to the left keeps it out of view even before it is deactivated.
		int HideInScreen = -10000;
		Vector3 pos = levelProgessSlider.transform.position;
		pos.x = HideInScreen;
		levelProgessSlider.transform.position = pos;
		
		levelProgessSlider.gameObject.SetActive(false);
	}

	public virtual void Update ()
	{
		if (!onDie)
		{
			// IsDie sets onDie on its first synchronous step, so the next frame skips this block
			// and the coroutine starts only once per death.
			if (unitHP < 1) 
			{
				StartCoroutine(IsDie());
			} 
		 
			if (lastHp != unitHP)
			{
				lastHp = unitHP;
				if (showHealthBar)
					uiHPForeground.transform.localScale = new Vector3(((unitHP + 0f)/(unitMaxHP)), uiHPForeground.transform.localScale.y, uiHPForeground.transform.localScale.z);
			}	
		
			if (showProgression)
				this.ProgessBarUpdate();
		}
		// After a win every unit turns toward the camera on the horizontal plane, with agent
		// rotation turned off so it cannot override the turn.
		if (GameControl.state == GameControl.WINSTATE)
		{
			if (myNavMeshAgent != null)
				myNavMeshAgent.updateRotation = false;
		
			Vector3 desiredPosition = new Vector3(Camera.main.transform.position.x, this.gameObject.transform.position.y, Camera.main.transform.position.z); 
			Quaternion targetRotation = Quaternion.LookRotation(desiredPosition - this.gameObject.transform.position);
			  
			// Slerp by deltaTime times 5 moves a fixed fraction of the remaining angle each frame,
			// easing into the facing.
			this.gameObject.transform.rotation = Quaternion.Slerp(this.gameObject.transform.rotation, targetRotation, Time.deltaTime * 5f);
		}
		// A global pause and a freeze or paralyze share the same handling: horizontal drift is
		// zeroed and Paused stops the agent and animation once.
		if (GameControl.isPaused || onFreeze)
		{
			if (GetComponent<Rigidbody>() != null)
				GetComponent<Rigidbody>().velocity = Vector3.zero;
			this.Paused();
		}
		else 
			this.UnPaused();
	}

	/// <summary>
	/// Sets the slider to the share of the level route already covered, using the remaining NavMesh
	/// path length to the base.
	/// </summary>
	public virtual void ProgessBarUpdate ()
	{
		// This straight-line distance is overwritten below by the path length and only the path
		// value is used.
		float dis = Vector3.Distance(transform.position,  baseEnemy.transform.position);
   
		NavMeshPath path = new NavMeshPath();
		NavMesh.CalculatePath (transform.position, baseEnemy.transform.position, -1, path); 
		float length = 0;
		Vector3 prev = path.corners[0];           
		for (int i = 1; i < path.corners.Length; i++)
		{
             Vector3 current = path.corners[i];
             length += Vector3.Distance(prev, current);
             prev = current;
		} 
		dis = length;

		float newLengthX = ((levelDistance - dis) / levelDistance) * progessBarLength;
		// With levelDistance 80 and 20 left to walk, percent is (80-20)/80 = 0.75.
		float percent = (levelDistance - dis) / levelDistance;
		  
		if (newLengthX < 0)
			newLengthX = 0;
		else if (newLengthX > progessBarLength)
			newLengthX = progessBarLength;
	 
		if (showProgression)
			guiSlider.SetProgressValue(percent);
	}

	/// <summary>
	/// Path length along the NavMesh between two points, summed over corners; OnCollisionStay uses
	/// it to decide which of two touching units is closer to the base.
	/// </summary>
	public virtual float GetDistance ( Vector3 fromPosition ,   Vector3 toPosition  )
	{
		NavMeshPath path = new NavMeshPath();
		NavMesh.CalculatePath (fromPosition, toPosition, -1, path); 
		float length = 0;
		Vector3 prev = path.corners[0];           
		for (int i = 1; i < path.corners.Length; i++)
		{
             Vector3 current = path.corners[i];
             length += Vector3.Distance(prev, current);
             prev = current;
		} 
		return length;
	}

	public virtual void LateUpdate ()
	{
		if (!onDie)
		{
			if (showHealthBar)
			{
				if (uiHPObj != null)
				{
					// Screen pixels are divided by a factor so they match the HP panel's UI units;
					// with Screen.height 1280 and a grandparent scale of 1 the factor is 2, so
					// point (800,600) becomes (400,300).
					Vector3 healthBarPosition = Camera.main.WorldToScreenPoint(transform.position + offsetUp);
					float modifier = Screen.height * uiHPObj.transform.parent.parent.localScale.y / 640;
					healthBarPosition.x = healthBarPosition.x / modifier;
					healthBarPosition.y = healthBarPosition.y / modifier;
					// Depth is zeroed so the bar lies flat on the UI plane whatever the unit's
					// distance from the camera.
					healthBarPosition.z = 0;
					uiHPObj.transform.localPosition = healthBarPosition;
				}
			}
		
			// Horizontal drift left by collisions is cleared later by ResetVelocity: after 2
			// seconds if x or z is positive, otherwise after 1 second if either is negative;
			// IsInvoking keeps only one pending call.
			if (GetComponent<Rigidbody>().velocity.x > 0 || GetComponent<Rigidbody>().velocity.z > 0) 
			{ 
				if (!IsInvoking("ResetVelocity"))
					Invoke("ResetVelocity", 2);
			}
			else if (GetComponent<Rigidbody>().velocity.x < 0 || GetComponent<Rigidbody>().velocity.z < 0)
			{
				if (!IsInvoking("ResetVelocity"))
					Invoke("ResetVelocity", 1);
			}
		
			if (modelOnUse != null && myNavMeshAgent != null)
			{
				// The agent may steer rotation only while the move clip plays, so a unit that is
				// idling or attacking keeps its facing.
				if (modelOnUse.GetComponent<Animation>().IsPlaying(animMove.name))
					myNavMeshAgent.updateRotation = true;
				else
					myNavMeshAgent.updateRotation = false;
			} 
		}
	}

	/// <summary>
	/// Decides for each sensed target whether to halt and hold position or to drive the agent
	/// toward it, and records the result in onAttackRange for OnCollisionStay.
	/// </summary>
	public virtual void Target ( GameObject newtarget  )
	{ 
		onAttackRange = false;
		if (newtarget != null)
		{  
			// Ranged units re-check distance on every call; within atkRange they pin the
			// destination to their own position and switch from move to idle.
			if (range && newtarget.tag != "BaseEnemy")
			{ 
				lastTarget = newtarget;
				
				if (Vector3.Distance(transform.position, newtarget.transform.position) <= atkRange) 
				{
					((NavMeshAgent)this.gameObject.GetComponent(typeof(NavMeshAgent))).destination = transform.position;
				   
					if (modelOnUse != null)
					{
						if (modelOnUse.GetComponent<Animation>().IsPlaying(animMove.name))
							modelOnUse.GetComponent<Animation>().CrossFade(animIdle.name); 
					}
					onAttackRange = true;
				} 
				else 
				{
					((NavMeshAgent)this.gameObject.GetComponent(typeof(NavMeshAgent))).Resume();
					((NavMeshAgent)this.gameObject.GetComponent(typeof(NavMeshAgent))).destination = newtarget.transform.position; 
				  
					if (modelOnUse != null)
						modelOnUse.GetComponent<Animation>().Play(animMove.name);
				}
			} 
			else 
			{
				// A melee unit checks range only on a repeated call with the same target; the
				// first call falls through to the block below, which records the target and starts
				// moving toward it.
				if (!range && newtarget.tag != "BaseEnemy" && lastTarget == newtarget)
				{
					bool isTower = false;
					if ((EnemyTowerScript)newtarget.GetComponent(typeof(EnemyTowerScript)) != null)
						isTower = true;
					else if ((EnemyScript)newtarget.GetComponent(typeof(EnemyScript)) != null)
						isTower = ((EnemyScript)newtarget.GetComponent(typeof(EnemyScript))).isTower;
						
					if (Vector3.Distance(transform.position, newtarget.transform.position) <= atkRange)
					{ 
						((NavMeshAgent)this.gameObject.GetComponent(typeof(NavMeshAgent))).destination = transform.position;
					   
						if (modelOnUse != null)
						{
							if (modelOnUse.GetComponent<Animation>().IsPlaying(animMove.name))
								modelOnUse.GetComponent<Animation>().CrossFade(animIdle.name); 
						}
						onAttackRange = true;
						// Returning here skips the chase block, so an in-range melee unit keeps
						// standing still.
						return;
					}
					else
					{
						if (isTower && Vector3.Distance(transform.position, newtarget.transform.position) <= atkRange)
						{
							if (modelOnUse != null)
							{
								if (modelOnUse.GetComponent<Animation>().IsPlaying(animMove.name))
									modelOnUse.GetComponent<Animation>().CrossFade(animIdle.name); 
							}
							onAttackRange = true;
						}
					}
				} 
			
				// A base-tagged target also reaches this block, so the unit walks to it once and
				// does not re-path while it stays the last target.
				if (lastTarget == null || lastTarget != newtarget)
				{
					((NavMeshAgent)this.gameObject.GetComponent(typeof(NavMeshAgent))).Resume();
					((NavMeshAgent)this.gameObject.GetComponent(typeof(NavMeshAgent))).destination = newtarget.transform.position; 
				  
					if (modelOnUse != null)
						modelOnUse.GetComponent<Animation>().Play(animMove.name);
					lastTarget = newtarget; 
				}
			} 
		}
	}

	/// <summary>
	/// Positive amounts heal and negative ones damage, with the type bonus applied first, then the
	/// hit effect, then defense and armor for damage; HP is capped at unitMaxHP.
	/// </summary>
	public virtual void UpdateHealth ( int amount ,   int attackerType  )
	{
		bool critHit = false;
		if (unitType == 1 && attackerType == 2)
		{
			// An advantaged attacker scales the amount by 1.5 and rounds it, e.g. -25 becomes -38
			// (RoundToInt of -37.5 rounds to even).
			amount = Mathf.RoundToInt(amount * 1.5f);
			critHit = true;
		}
		else if (unitType == 2 && attackerType == 3)
		{
			amount = Mathf.RoundToInt(amount * 1.5f);
			critHit = true;
		}
		else if (unitType == 3 && attackerType == 4)
		{
			amount = Mathf.RoundToInt(amount * 1.5f);
			critHit = true;
		}
		else if (unitType == 4 && attackerType == 1)
		{
			amount = Mathf.RoundToInt(amount * 1.5f);
			critHit = true;
		}
		
		GameObject hitEffectObject = null;
		if (!critHit)
			hitEffectObject = (GameObject) Instantiate(ResourcesLoader.instance.normalHitEffect, transform.position, ResourcesLoader.instance.normalHitEffect.transform.rotation);
		else
			hitEffectObject = (GameObject) Instantiate(ResourcesLoader.instance.superHitEffect, transform.position, ResourcesLoader.instance.superHitEffect.transform.rotation);
		// The effect is raised one unit and parented so it follows the unit.
		hitEffectObject.transform.position += Vector3.up;
		hitEffectObject.transform.parent = transform;
		
		if (amount < 0)
		{
			// Defense only reduces damage: amount minus DEF percent of amount, truncated to int,
			// e.g. -40 with DEF 25 gives -30.
			amount = (int) (amount - (((float) unitDEF/( 100)) * amount));
			if (armorHP > 0)
			{
				// Armor takes the reduced hit and the method returns; with armorHP 10 a -30 hit
				// leaves armorHP at -20 and unitHP untouched.
				armorHP += amount;
				return;
			}
		}
	
		// Healing that would pass the maximum sets HP to exactly unitMaxHP; damage has no lower
		// bound here, and Update treats any value under 1 as death.
		if (unitHP + amount <= unitMaxHP)
			unitHP += amount;
		else unitHP = unitMaxHP;
	}

	public virtual IEnumerator IsDie ()
	{
		onDie = true;
		
		SoundController.PlaySoundEffect(SoundType.AllyDeath, gameObject.transform.position);
		
		// The body stops, the collider turns into a trigger so other units pass through, and the
		// target sensor is switched off.
		gameObject.GetComponent<Rigidbody>().velocity = Vector3.zero;
		((CapsuleCollider)gameObject.GetComponent(typeof(CapsuleCollider))).isTrigger = true;
		((Transform)transform.Find("enemyList")).gameObject.SetActive(false);
		
		if (showProgression)
		{
			int HideInScreen = -10000;
			Vector3 pos = levelProgessSlider.transform.position;
			pos.x = HideInScreen;
			levelProgessSlider.transform.position = pos;
			
			levelProgessSlider.gameObject.SetActive(false);
		}
		myNavMeshAgent.Stop();
		if (showHealthBar)
			uiHPObj.gameObject.SetActive(false);
		modelOnUse.GetComponent<Animation>().CrossFade(animDie.name);
		
		var dieEffect = ResourcesLoader.instance.allyDieEffect;
		var dieEffectObject = (GameObject) Instantiate(dieEffect, transform.position, dieEffect.transform.rotation);
		dieEffectObject.transform.parent = transform;
		((GameControl)GameObject.Find("Controller").GetComponent(typeof(GameControl))).DeleteUnitCreatedAndCheckEnableUnit();
		
		// The wait of the die clip plus five seconds is the window in which Revive can still save
		// the unit.
		yield return new WaitForSeconds(animDie.length + 5);
		
		if (!onRevive)
		{
			((CapsuleCollider)gameObject.GetComponent(typeof(CapsuleCollider))).enabled = false;
			// Only a unit that was not revived sinks and returns to the pool; a revived one just
			// clears onRevive.
			StartCoroutine(Anim_DieAndGone(1));
		}
		else
			onRevive = false;
	}

	/// <summary>
	/// Sinks the body two units along its up axis over animationTime seconds, then parks it far
	/// away, returns it to the pool list and deactivates it.
	/// </summary>
	public virtual IEnumerator Anim_DieAndGone ( float animationTime  )
	{
		Vector3 startPosition = transform.position;
		Vector3 endPosition = transform.position - transform.up * 2;
		float durationPercent = 0;
		// With animationTime 1 the rate is 1, so the lerp finishes after one second of frames; the
		// clamp keeps the last step exactly at the end point.
		float animationRate = 1 / animationTime;
		while (durationPercent < 1)
		{ 
			durationPercent += Time.deltaTime * animationRate;
			if (durationPercent > 1)
				durationPercent = 1;
			transform.position = Vector3.Lerp(startPosition, endPosition, durationPercent);
			
			yield return null;
		}
	 
		// The object is moved far away at its original height before it is pooled and deactivated.
		gameObject.transform.position = new Vector3(1000, startPosition.y, 1000);
		thisObjectPoolList.Add(gameObject);
		gameObject.SetActive(false);
	}

	/// <summary>
	/// Resets a pooled unit for a new spawn: full HP, collider and sensor on, agent aimed at the
	/// base at its normal speed, and both UI elements shown.
	/// </summary>
	public virtual void ActiveThisUnit ( List<GameObject> poolList  )
	{
		unitHP = unitMaxHP;
		onAttackRange = false;
		
		thisObjectPoolList = poolList; 
		onDie = false;
		startPosition = transform.position; 
	
		((CapsuleCollider)gameObject.GetComponent(typeof(CapsuleCollider))).enabled = true; 
		((CapsuleCollider)gameObject.GetComponent(typeof(CapsuleCollider))).isTrigger = false;
		((Transform)transform.Find("enemyList")).gameObject.SetActive(true);
		myNavMeshAgent.Resume();
		
		baseEnemy = GameObject.FindGameObjectWithTag("BaseEnemy");
		myNavMeshAgent.destination = baseEnemy.transform.position;
		((UnitSensorTarget)((Transform)transform.Find("enemyList")).GetComponent(typeof(UnitSensorTarget))).baseEnemy = baseEnemy;
		((UnitSensorTarget)((Transform)transform.Find("enemyList")).GetComponent(typeof(UnitSensorTarget))).SetToDefault();
		// Normal speed is unitMOVE percent of 6, which also undoes any lowered speed left by
		// ActiveSlow.
		myNavMeshAgent.speed = (unitMOVE/100f) * 6;
	
		if (showHealthBar)
		{
			// The bar is placed before it is shown so it does not appear for a frame at a stale
			// position.
			Vector3 healthBarPosition = Camera.main.WorldToScreenPoint(transform.position + offsetUp);
			float modifier = Screen.height * uiHPObj.transform.parent.parent.localScale.y / 640;
			healthBarPosition.x = healthBarPosition.x / modifier;
			healthBarPosition.y = healthBarPosition.y / modifier;
			healthBarPosition.z = 0; 
			uiHPObj.transform.localPosition = healthBarPosition;
			uiHPObj.gameObject.SetActive(true);
		}
		if (showProgression)
			levelProgessSlider.gameObject.SetActive(true);
	}

	public virtual bool OnAttackRange()
	{
		return onAttackRange;
	}

	/// <summary>
	/// Scheduled by LateUpdate; it keeps vertical velocity, zeroes x and z, and resumes the agent
	/// that collision sidestepping stopped.
	/// </summary>
	public virtual void ResetVelocity ()
	{
		if (GameControl.isPaused)
			return;
		int VelX = 0;
		Vector3 vel = GetComponent<Rigidbody>().velocity;
		vel.x = VelX;
		GetComponent<Rigidbody>().velocity = vel;
		
		int VelZ = 0;
		Vector3 vel2 = GetComponent<Rigidbody>().velocity;
		vel2.z = VelZ;
		GetComponent<Rigidbody>().velocity = vel2;
		
		((NavMeshAgent)this.gameObject.GetComponent(typeof(NavMeshAgent))).Resume();
	}

	/// <summary>
	/// Runs every frame while paused or frozen; the isPaused flag makes the stop and the animation
	/// switch-off happen only once.
	/// </summary>
	public virtual void Paused()
	{
		if (!isPaused)
		{ 
			((NavMeshAgent)this.gameObject.GetComponent(typeof(NavMeshAgent))).Stop();
			if (modelOnUse != null)
				modelOnUse.GetComponent<Animation>().enabled = false;
			isPaused = true;
		}
	}

	public virtual void UnPaused()
	{
		if (isPaused)
		{
			// Horizontal velocity is cleared one axis at a time, keeping the y component.
			int VelX = 0;
			Vector3 vel = GetComponent<Rigidbody>().velocity;
			vel.x = VelX;
			GetComponent<Rigidbody>().velocity = vel;
			
			int VelZ = 0;
			Vector3 vel2 = GetComponent<Rigidbody>().velocity;
			vel2.z = VelZ;
			GetComponent<Rigidbody>().velocity = vel2;
		
			// A dead unit's agent stays stopped so it does not walk away during its death
			// animation.
			if (!onDie)
				((NavMeshAgent)this.gameObject.GetComponent(typeof(NavMeshAgent))).Resume();
			if (modelOnUse != null)
				modelOnUse.GetComponent<Animation>().enabled = true;
			isPaused = false;
		}
	}
	 
	/// <summary>
	/// When two allied units press together, the one farther from the base along the NavMesh
	/// yields: it stops its agent and sidesteps so the leader can pass.
	/// </summary>
	public virtual void OnCollisionStay ( Collision collide  )
	{
		if (useAdditionalPhysics && !onDie)
		{ 
			if (collide.gameObject.tag == "UnitPlayer" || collide.gameObject.tag == "Player")
			{
				if ((NavMeshAgent)this.gameObject.GetComponent(typeof(NavMeshAgent)) != null)
				{
					float myDistance = GetDistance(transform.position, baseEnemy.transform.position);
					float otherDistance = GetDistance(collide.gameObject.transform.position, baseEnemy.transform.position);
					
					if (myDistance > otherDistance)
					{	
						((NavMeshAgent)this.gameObject.GetComponent(typeof(NavMeshAgent))).Stop();
						if (sideDirection == Vector3.zero)
						{
							// The first sidestep direction is picked at random, since Random.Range
							// with ints 0 and 2 returns 0 or 1.
							int rand = Random.Range(0, 2);
							if (rand == 0)
								sideDirection = Vector3.right;
							else
								sideDirection = -Vector3.right;
						}
						else if (sideDirection == Vector3.right && changeSideTimer > timeBeforeChangeSide)
						{
							sideDirection = -Vector3.right;
							this.gameObject.GetComponent<Rigidbody>().velocity = Vector3.zero;
							changeSideTimer = 0;
						}
						else if (sideDirection == -Vector3.right && changeSideTimer > timeBeforeChangeSide)
						{
							sideDirection = Vector3.right;
							this.gameObject.GetComponent<Rigidbody>().velocity = Vector3.zero;
							changeSideTimer = 0;
						} 
							
						changeSideTimer += Time.deltaTime; 
						if (!this.OnAttackRange())
						{
							// The sidestep runs at half the agent's speed, e.g. 1.5 for an agent
							// speed of 3.
							if (sideDirection == Vector3.right)
								this.gameObject.GetComponent<Rigidbody>().velocity = transform.right * sideDirectionPower * ((NavMeshAgent)this.gameObject.GetComponent(typeof(NavMeshAgent))).speed;
							else
								this.gameObject.GetComponent<Rigidbody>().velocity = -transform.right * sideDirectionPower * ((NavMeshAgent)this.gameObject.GetComponent(typeof(NavMeshAgent))).speed;
						}
						else
						{
							// A unit already in attack range holds still and its side timer
							// restarts.
							this.gameObject.GetComponent<Rigidbody>().velocity = Vector3.zero;
							changeSideTimer = 0;
						}
					}
				}
			}
		} 
	}

	/// <summary>
	/// Ends a sidestep by resuming the agent once the other unit is no longer touching.
	/// </summary>
	public virtual void OnCollisionExit ( Collision collide  )
	{
		if (useAdditionalPhysics && !onDie)
		{ 
			if (collide.gameObject.tag == "UnitPlayer" || collide.gameObject.tag == "Player")
			{
				if ((NavMeshAgent)this.gameObject.GetComponent(typeof(NavMeshAgent)) != null)
					((NavMeshAgent)this.gameObject.GetComponent(typeof(NavMeshAgent))).Resume();
			}
		}
	}

	/// <summary>
	/// Brings a dying unit back in place; it mirrors ActiveThisUnit but sets onRevive so the
	/// pending IsDie skips sinking and pooling.
	/// </summary>
	public virtual void Revive ()
	{ 
		onRevive = true;
		((CapsuleCollider)gameObject.GetComponent(typeof(CapsuleCollider))).isTrigger = false;
		unitHP = unitMaxHP;
		onAttackRange = false;
	
		onDie = false;
		startPosition = transform.position; 
	
		((CapsuleCollider)gameObject.GetComponent(typeof(CapsuleCollider))).enabled = true;
		((Transform)transform.Find("enemyList")).gameObject.SetActive(true);
		myNavMeshAgent.Resume();
		
		baseEnemy = GameObject.FindGameObjectWithTag("BaseEnemy");
		myNavMeshAgent.destination = baseEnemy.transform.position;
		((UnitSensorTarget)((Transform)transform.Find("enemyList")).GetComponent(typeof(UnitSensorTarget))).baseEnemy = baseEnemy;
		((UnitSensorTarget)((Transform)transform.Find("enemyList")).GetComponent(typeof(UnitSensorTarget))).SetToDefault();
		myNavMeshAgent.speed = (unitMOVE/100f) * 6;
	
		if (showHealthBar)
		{
			Vector3 healthBarPosition = Camera.main.WorldToScreenPoint(transform.position + offsetUp);
			float modifier = Screen.height * uiHPObj.transform.parent.parent.localScale.y / 640;
			healthBarPosition.x = healthBarPosition.x / modifier;
			healthBarPosition.y = healthBarPosition.y / modifier;
			healthBarPosition.z = 0;
			uiHPObj.transform.localPosition = healthBarPosition;
			uiHPObj.gameObject.SetActive(true);
		}
		if (showProgression)
			levelProgessSlider.gameObject.SetActive(true);
	}

	/// <summary>
	/// Deals burnDamage percent of max HP each second until the unit dies; onBurn keeps
	/// ActiveSideEffect from stacking a second burn.
	/// </summary>
	public virtual IEnumerator ActiveBurn ( float burnDamage  )
	{
		onBurn = true; 
		
		GameObject burnEffect = null; 
		while (!onDie)
		{
			// With max HP 100 and burnDamage 5 each tick is -5; attacker type 0 gets no type
			// bonus, while defense and armor still apply.
			UpdateHealth(Mathf.RoundToInt(-(unitMaxHP * (burnDamage / 100))), 0);
			
			if (burnEffect == null)
				burnEffect = ResourcesLoader.instance.burnEffect; 
			var burnEffectObject = (GameObject) Instantiate(burnEffect, transform.position, burnEffect.transform.rotation);
			burnEffectObject.transform.parent = transform;  
			 
			yield return new WaitForSeconds(1);
		}
		
		onBurn = false;
	}

	/// <summary>
	/// Reapplies a slowed speed each second until death; slowRate 30 with unitMOVE 50 gives 0.5 × 6
	/// × 0.7 = 2.1.
	/// </summary>
	public virtual IEnumerator ActiveSlow ( float slowRate  )
	{
		onSlow = true; 
		
		GameObject slowEffect = null; 
		while (!onDie)
		{ 
			myNavMeshAgent.speed = (unitMOVE/100f) * (6 * ((100 - slowRate) / 100f));
			
			if (slowEffect == null)
				slowEffect = ResourcesLoader.instance.slowEffect; 
			var slowEffectObject = (GameObject) Instantiate(slowEffect, transform.position, slowEffect.transform.rotation);
			slowEffectObject.transform.parent = transform;  
			 
			yield return new WaitForSeconds(1);
		}
		
		onSlow = false;
	}

	/// <summary>
	/// Freezes the unit for freezeTime seconds by holding onFreeze true, which makes Update pause
	/// the agent and animation; death ends it early.
	/// </summary>
	public virtual IEnumerator ActiveFreeze ( float freezeTime  )
	{
		onFreeze = true; 
		
		GameObject freezeEffect = null;
		float freezeTimer = 0;
		
		if (freezeEffect == null)
			freezeEffect = ResourcesLoader.instance.freezeEffect;
		var freezeEffectObject = (GameObject) Instantiate(freezeEffect, transform.position, freezeEffect.transform.rotation);
		freezeEffectObject.transform.parent = transform;
		
		// Velocity is zeroed every frame so physics pushes cannot move a frozen unit.
		while (!onDie && freezeTimer < freezeTime)
		{ 
			freezeTimer += Time.deltaTime;
			
			onFreeze = true; 
			if (GetComponent<Rigidbody>() != null)
				GetComponent<Rigidbody>().velocity = Vector3.zero;
			
			yield return null;
		} 
		
		onFreeze = false;
	}

	public virtual bool GetOnFreeze ()
	{
		return onFreeze;
	}

	/// <summary>
	/// Works the same way as ActiveFreeze with its own effect, and shares the onFreeze flag, so a
	/// freeze and a paralyze never overlap.
	/// </summary>
	public virtual IEnumerator ActiveParalyze ( float paralyzeTime  )
	{
		onFreeze = true; 
		
		GameObject paralyzeEffect = null;
		float paralyzeTimer = 0;
		
		if (paralyzeEffect == null)
			paralyzeEffect = ResourcesLoader.instance.paralyzeEffect;
		var paralyzeEffectObject = (GameObject) Instantiate(paralyzeEffect, transform.position, paralyzeEffect.transform.rotation);
		paralyzeEffectObject.transform.parent = transform;
		
		while (!onDie && paralyzeTimer < paralyzeTime)
		{ 
			paralyzeTimer += Time.deltaTime;
			
			onFreeze = true; 
			if (GetComponent<Rigidbody>() != null)
				GetComponent<Rigidbody>().velocity = Vector3.zero;
			
			yield return null;
		} 
		
		onFreeze = false;
	}
	
	/// <summary>
	/// Rolls sideEffectChance percent and applies the named effect; for Burn and Slow the percent
	/// is a strength, and for Freeze and Paralyze it is a duration in seconds.
	/// </summary>
	public virtual void ActiveSideEffect ( string sideEffect ,   float sideEffectPercent ,   float sideEffectChance  )
	{
		// Effects apply only to living units, except Rebirth, which is handled here for dead
		// units.
		if (!onDie || sideEffect == "Rebirth")
		{
			// The int overload returns 0 to 99, so a chance of 25 succeeds on 25 of 100 values.
			float rand = Random.Range(0, 100); 
			if (rand < sideEffectChance)
			{
				if (sideEffect == "Armor")
				{
					// Armor is granted only once its pool is used up; 20 percent of 100 max HP
					// gives 20 armor.
					if (armorHP <= 0)
						armorHP = (int) (unitMaxHP * (sideEffectPercent / 100));
				} 
				else if (sideEffect == "Rebirth")
				{
					// Only a dead unit is revived; the outer check lets Rebirth through for it.
					if (onDie)
						this.Revive();
				} 
				else if (sideEffect == "Burn")
				{
					// Each effect starts only when its flag shows none is active, so repeated
					// rolls do not stack coroutines.
					if (!onBurn)
						StartCoroutine(ActiveBurn(sideEffectPercent));
				} 
				else if (sideEffect == "Slow")
				{
					if (!onSlow)
						StartCoroutine(ActiveSlow(sideEffectPercent));
				} 
				else if (sideEffect == "Freeze")
				{
					if (!onFreeze)
						StartCoroutine(ActiveFreeze(sideEffectPercent));
				}
				else if (sideEffect == "Paralyze")
				{
					if (!onFreeze)
						StartCoroutine(ActiveParalyze(sideEffectPercent));
				}
			}
		}
	}
}
