/*
 * A projectile that flies straight to an aim point fixed when addTarget is called, then damages
 * its target on arrival or when its trigger touches that target. Awake must run before addTarget,
 * because addTarget writes into the child explosion component that Awake caches. The target's tag
 * string picks which health script receives the damage and which side the optional splash
 * explosion hurts. The arrow destroys itself once it hits, arrives without a hit, loses its
 * target, or play ends.
 */
using UnityEngine;

public class ArrowScript : MonoBehaviour {
	public int attackerType = 1;
	// For store
	public GameObject target;
	public bool exploseOnTarget;
	public int arrowDMG;
	public float step = 1;
	public string tagTarget;
	// For calculate
	private Vector3 vtTg;
	private Vector3 startTg;
	private GameObject explosionCheckingObj;
	private Damage_Explosion damage_Explosion;
	
	public void Awake()
	{
		// The child "Explosion" is cached and disabled so its trigger deals no splash damage in
		// flight; ActivateExplosion turns it back on.
		explosionCheckingObj = transform.FindChild("Explosion").gameObject;
		damage_Explosion = (Damage_Explosion)explosionCheckingObj.GetComponent (typeof(Damage_Explosion));
		explosionCheckingObj.SetActive(false);
	}
	
	public void Start () {
	}
	
	/// <summary>
	/// The aim point vtTg is captured only here, so the arrow flies to where the target was and
	/// does not home. Player-side tags make the splash hurt Allies and enemy-side tags make it hurt
	/// Enemies; any other tag leaves explosiveTarget unchanged.
	/// </summary>
	public void addTarget(GameObject tg, int arrDMG, string tagTg, int atkType)
	{
		bool towerFlag = true;
		attackerType = atkType;
		target = tg;
		arrowDMG = arrDMG;
		tagTarget = tagTg;
		vtTg = target.transform.position;
		startTg = transform.position;
		damage_Explosion.damage = arrDMG;
		damage_Explosion.mainTarget = tg;
		damage_Explosion.attackerType = atkType;
		if (tagTarget == "Player" || tagTarget == "UnitPlayer" || tagTarget == "CastlePlayer") {
			damage_Explosion.explosiveTarget = TargetType.Allies;
			if (tagTarget == "CastlePlayer")
				vtTg += Vector3.up;
		} else if (tagTarget == "Enemy" || tagTarget == "FortressEnemy" || tagTarget == "CastleEnemy" || tagTarget == "KeyTrapEnemy") {
			damage_Explosion.explosiveTarget = TargetType.Enemies;
			if (tagTarget == "Enemy") {
				// Among plain enemies only towers get the raised aim (about 0.67 units up); ground
				// enemies are aimed at their origin.
				if (((EnemyScript)tg.GetComponent (typeof(EnemyScript))).isTower == towerFlag)
					vtTg += Vector3.up / 1.5f;
			} else if (tagTarget == "CastleEnemy" || tagTarget == "FortressEnemy")
				vtTg += Vector3.up / 1.5f;
			else if (tagTarget == "KeyTrapEnemy")
				vtTg += Vector3.up / 1.5f;
		}
	}
	
	public void FixedUpdate()
	{
		// While paused the arrow returns before moving, so it freezes in place.
		if(GameControl.isPaused)
			return;
		if(GameControl.state != GameControl.PLAYSTATE)
			Destroy(this.gameObject);
		else if(target != null)
		{
			// step is the distance moved per physics tick, and MoveTowards never overshoots, so
			// the arrow lands on vtTg, which the equality check below needs.
			transform.position = Vector3.MoveTowards(transform.position, vtTg, step);
			transform.LookAt(vtTg);
			if(transform.position == vtTg)
			{
				// On arrival, the launch-to-target direction uses the target's current position,
				// while the launch-to-aim direction uses the stored aim point.
				Vector3 toTarget = target.transform.position - startTg;
				float toTargetLength = toTarget.magnitude;
				Vector3 toTargetDir = toTarget/toTargetLength;
				
				Vector3 toAim = vtTg - startTg;
				float toAimLength = toAim.magnitude;
				Vector3 toAimDir = toAim/toAimLength;
				// This counts as a hit if the target is within one unit or both directions share
				// the same z component; otherwise the arrow is removed with no damage.
				if(Vector3.Distance(transform.position,target.transform.position)<1 || toTargetDir.z == toAimDir.z)
				{
					// Damage is passed as a negative health change, and the Player call takes no
					// attackerType.
					if (tagTarget == "Player")
						((PlayerScript)target.GetComponent(typeof(PlayerScript))).UpdateHealth(-arrowDMG);
					else if(tagTarget == "UnitPlayer")
						((UnitScript)target.GetComponent(typeof(UnitScript))).UpdateHealth(-arrowDMG, attackerType);
					else if(tagTarget == "Enemy" || tagTarget == "FortressEnemy")
						((EnemyScript)target.GetComponent(typeof(EnemyScript))).UpdateHealth(-arrowDMG, attackerType);
					else if(tagTarget == "CastlePlayer")
						((PlayerTowerScript)target.GetComponent(typeof(PlayerTowerScript))).UpdateHealth(-arrowDMG, attackerType);
					else if(tagTarget == "CastleEnemy")
						((EnemyTowerScript)target.GetComponent(typeof(EnemyTowerScript))).UpdateHealth(-arrowDMG, attackerType);
					else if(tagTarget == "KeyTrapEnemy")
						((KeyTrapScript)target.GetComponent(typeof(KeyTrapScript))).UpdateHealth(-arrowDMG, attackerType);
					
					// The explosion runs after the main target is damaged, and it skips
					// mainTarget, so that target is not hit twice.
					if(exploseOnTarget)
						damage_Explosion.ActivateExplosion();
					Destroy(this.gameObject);
				}
				else
					Destroy(this.gameObject);
			}
		}
		else
		{
			Destroy(this.gameObject);
		}
	}
	
	public void OnTriggerEnter(Collider hitObject)
	{
		// Only the assigned target reacts to a trigger hit, so the arrow passes through every
		// other collider and may score before reaching vtTg.
		if(hitObject.GetComponent<Collider>().gameObject == target)
		{
			if (tagTarget == "Player")
				((PlayerScript)target.GetComponent(typeof(PlayerScript))).UpdateHealth(-arrowDMG);
			else if(tagTarget == "UnitPlayer")
				((UnitScript)target.GetComponent(typeof(UnitScript))).UpdateHealth(-arrowDMG, attackerType);
			else if(tagTarget == "Enemy" || tagTarget == "FortressEnemy")
				((EnemyScript)target.GetComponent(typeof(EnemyScript))).UpdateHealth(-arrowDMG, attackerType);
			else if(tagTarget == "CastlePlayer")
				((PlayerTowerScript)target.GetComponent(typeof(PlayerTowerScript))).UpdateHealth(-arrowDMG, attackerType);
			else if(tagTarget == "CastleEnemy")
				((EnemyTowerScript)target.GetComponent(typeof(EnemyTowerScript))).UpdateHealth(-arrowDMG, attackerType);
			else if(tagTarget == "KeyTrapEnemy")
				((KeyTrapScript)target.GetComponent(typeof(KeyTrapScript))).UpdateHealth(-arrowDMG, attackerType);
			
			if(exploseOnTarget)
				damage_Explosion.ActivateExplosion();
			// Destroying the arrow here stops FixedUpdate from applying the damage a second time.
			Destroy(this.gameObject);
		}
	}
}
