/*
 * Handles a projectile's splash damage as its child trigger. ActivateExplosion detaches the
 * trigger so it stays where the projectile was destroyed, then removes it after 0.5 s. While it
 * lives, each collider entering it is damaged by the side chosen in explosiveTarget, with
 * mainTarget skipped.
 */
using UnityEngine;

public class Damage_Explosion : MonoBehaviour {
	public int attackerType = 1;
	public TargetType explosiveTarget = TargetType.Allies;
	public GameObject mainTarget;
	public int damage;
	
	public void Start () {
	}
	
	public void Update () {
		
	}
	
	public void ActivateExplosion()
	{
		this.gameObject.SetActive(true);
		// Detaching first keeps the explosion alive when the parent arrow is destroyed right after
		// this call.
		gameObject.transform.parent = null;
		GameObject.Destroy(this.gameObject, 0.5f);
	}
	
	public void OnTriggerEnter(Collider hitObject)
	{
		// If play is no longer running, the explosion removes itself and deals no damage.
		if(GameControl.state != GameControl.PLAYSTATE)
			Destroy(this.gameObject);
		else		
			if(hitObject.GetComponent<Collider>().gameObject != mainTarget)
				if(explosiveTarget == TargetType.Allies)
			{
				if(hitObject.GetComponent<Collider>().gameObject.tag == "Player")
					((PlayerScript)hitObject.GetComponent<Collider>().gameObject.GetComponent(typeof(PlayerScript))).UpdateHealth(-damage);
				else if(hitObject.GetComponent<Collider>().gameObject.tag == "UnitPlayer")
					((UnitScript)hitObject.GetComponent<Collider>().gameObject.GetComponent(typeof(UnitScript))).UpdateHealth(-damage, attackerType);
				else if(hitObject.GetComponent<Collider>().gameObject.tag == "CastlePlayer")
					((PlayerTowerScript)hitObject.GetComponent<Collider>().gameObject.GetComponent(typeof(PlayerTowerScript))).UpdateHealth(-damage, attackerType);
			}
		else
		{
			// On the enemy side only Enemy, FortressEnemy and CastleEnemy tags take splash damage,
			// so KeyTrapEnemy objects are left untouched.
			if(hitObject.GetComponent<Collider>().gameObject.tag == "Enemy" || hitObject.GetComponent<Collider>().gameObject.tag == "FortressEnemy")
				((EnemyScript)hitObject.GetComponent<Collider>().gameObject.GetComponent(typeof(EnemyScript))).UpdateHealth(-damage, attackerType);
			else if(hitObject.GetComponent<Collider>().gameObject.tag == "CastleEnemy")
				((EnemyTowerScript)hitObject.GetComponent<Collider>().gameObject.GetComponent(typeof(EnemyTowerScript))).UpdateHealth(-damage, attackerType);
		}
	}
}
