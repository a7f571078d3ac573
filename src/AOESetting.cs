/*
 * An area-of-effect marker: SettingAOE stores a radius and a target group and tints the projector.
 * Enabling the object runs a coroutine that grows the sphere trigger and projector from zero to
 * that radius in 0.15 seconds. Trigger enter and exit events keep a list of objects whose tags
 * match the chosen group, which callers read through GetTargetList, and disabling clears the list
 * and shrinks both back to zero. The cast methods spawn a spell prefab and configure its
 * SpellEffect, and all of them except the boss variant add to MissionController's cast count.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Collections;

[System.Serializable]
public class AOESetting : MonoBehaviour 
{
	private List<GameObject> targetList;
	private int currentRadius;
	private string currentTarget;
	private SphereCollider sphereCollider;
	private Projector projector;

	public AOESetting()
	{
		targetList = new List<GameObject>();
		currentTarget = string.Empty;
	}

	public void Awake()
	{
		// The coroutine and OnDisable use these cached references without checks, so the object
		// needs both a SphereCollider and a Projector.
		sphereCollider = (SphereCollider)this.gameObject.GetComponent(typeof(SphereCollider));
		projector = (Projector)this.gameObject.GetComponent(typeof(Projector));
	}
	
	public void Start()
	{

	}
	
	public void Update()
	{

	}
	
	public void OnEnable()
	{   
		StartCoroutine(Anim_AOERadiusExpanding(0.15f));
	}
	
	public void OnDisable()
	{
		// Resetting to zero makes the next enable grow again from nothing rather than from the old
		// size.
		targetList.Clear();
		sphereCollider.radius = 0;
		projector.fieldOfView = 0;
	}
	
	public void SettingAOE(float radius, string target)
	{
		// The cast truncates, so a radius of 2.7 becomes 2.
		currentRadius = (int)radius;

		currentTarget = target;

		// Any string other than "Allies" is handled as the enemy group, both here and in the
		// trigger handlers.
		if(currentTarget == "Allies")
			projector.material.SetColor("_Color", Color.green);
		else
			projector.material.SetColor("_Color", Color.white);
	}
	
	public IEnumerator Anim_AOERadiusExpanding(float animTime)
	{
		float animCurrentTime = 0;
		// With the 0.15 passed from OnEnable, the rate is about 6.67 per second, so progress
		// reaches 1 after roughly 0.15 seconds of frames.
		float animPlayRate = 1f / animTime; 
		
		while(animCurrentTime < 1.0f)
		{
			animCurrentTime += animPlayRate * Time.deltaTime;
			
			// The clamp makes the last frame land exactly on the full radius instead of
			// overshooting.
			if(animCurrentTime > 1.0f)	 
				animCurrentTime = 1.0f;
			
			// currentRadius is read on every frame, so a SettingAOE call during the animation
			// changes its end size.
			sphereCollider.radius = animCurrentTime * currentRadius;
			// The projected circle uses five times the radius as its field of view, so a radius of
			// 4 ends at 20.
			projector.fieldOfView = animCurrentTime * (currentRadius * 5);

			yield return null;
		}
	}
	
	public void OnTriggerEnter(Collider other)
	{
		if(currentTarget == "Allies")
		{
			if(other.gameObject.tag == "UnitPlayer" || other.gameObject.tag == "Player" || other.gameObject.tag == "CastlePlayer")
				targetList.Add(other.gameObject);
		}
		else
		{
			if(other.gameObject.tag == "Enemy" || other.gameObject.tag == "CastleEnemy" || other.gameObject.tag == "FortressEnemy")
				targetList.Add(other.gameObject);
		}
	}
	
	public void OnTriggerExit(Collider other)
	{
		// Objects whose tags don't match the current group were never added, so they are ignored
		// here.
		int indexOfTarget = 0;
		
		if(currentTarget == "Allies")
		{
			if(other.gameObject.tag == "UnitPlayer" || 
			   other.gameObject.tag == "Player" || 
			   other.gameObject.tag == "CastlePlayer")
			{
				for(indexOfTarget = 0; indexOfTarget < targetList.Count; indexOfTarget++)
				{
					if(targetList[indexOfTarget] == other.gameObject) 
						targetList.RemoveAt(indexOfTarget);
				}
			}
		}
		else
		{
			if(other.gameObject.tag == "Enemy" || 
				other.gameObject.tag == "CastleEnemy" || 
				other.gameObject.tag == "FortressEnemy")
			{
				for(indexOfTarget = 0; indexOfTarget < targetList.Count; indexOfTarget++)
				{
					if(targetList[indexOfTarget] == other.gameObject) 
						targetList.RemoveAt(indexOfTarget);
				}
			}
		}
	}

	public List<GameObject> GetTargetList()
	{
		// This is the live list, so callers see later enter and exit changes.
		return targetList;
	}
	
	public void CastSpellOnTargetArea(GameObject spellObject, Spell spellProperties, int additionalDamage, int playerAttack, float additionArea)
	{
		// The mask limits the ray to layer 10, and it runs from this object along its forward axis
		// with no distance limit.
		int layer = 1 << 10;
		RaycastHit hit = new RaycastHit();
		
		// If the ray hits nothing on that layer, nothing is spawned and no cast is counted.
		if(Physics.Raycast(transform.position, transform.forward, out hit, Mathf.Infinity, layer))
		{
			GameObject effect = (GameObject)Instantiate(spellObject, hit.point, Quaternion.identity);
			
			SpellEffect effectSetting = (SpellEffect)effect.GetComponent(typeof(SpellEffect));
			effectSetting.SetupSpellProperties(spellProperties, additionalDamage, playerAttack, additionArea, true);
			effectSetting.ActiveSpell();

			MissionController.AddCastSpellCount();
		}
	}

	public void CastSpellToTargetArea(GameObject spellObject, Spell spellProperties, int additionalDamage, GameObject startPoint, int playerAttack, float additionArea)
	{
		int layer = 1 << 10;
		RaycastHit hit = new RaycastHit();
		
		if(Physics.Raycast(transform.position, transform.forward, out hit, Mathf.Infinity, layer))
		{
			// The effect starts half a unit above startPoint and travels to the hit point.
			GameObject effect = (GameObject)Instantiate(spellObject, startPoint.transform.position + Vector3.up / 2, Quaternion.identity);

			SpellEffect effectSetting = (SpellEffect)effect.GetComponent(typeof(SpellEffect));
			effectSetting.SetupSpellProperties(spellProperties, additionalDamage, playerAttack, additionArea, true);
			// The target keeps the effect's own height, so it moves only horizontally.
			effectSetting.MoveToAndExploseAtTarget(new Vector3(hit.point.x, effect.transform.position.y, hit.point.z));

			MissionController.AddCastSpellCount();
		}
	}

	public void CastSpellToTargetAreaByBoss(GameObject spellObject, Spell spellProperties, int additionalDamage, GameObject startPoint, int playerAttack, float additionArea, Vector3 targetPos)
	{
		// No raycast here: the caller supplies the target position, false is passed as the last
		// setup flag, and no cast is counted.
		GameObject effect = (GameObject)Instantiate(spellObject, startPoint.transform.position + Vector3.up / 2, Quaternion.identity);
		
		SpellEffect effectSetting = (SpellEffect)effect.GetComponent(typeof(SpellEffect));
		effectSetting.SetupSpellProperties(spellProperties, additionalDamage, playerAttack, additionArea, false);
		effectSetting.MoveToAndExploseAtTarget(targetPos);
	}
	
	public void CastSpellAura(GameObject spellObject, Spell spellProperties, int additionalDamage, GameObject startPoint, int playerAttack, float additionArea)
	{
		// The aura spawns one unit below startPoint and is parented to it so it follows that
		// object.
		GameObject effect = (GameObject)Instantiate(spellObject, startPoint.transform.position - Vector3.up, Quaternion.identity);
		effect.transform.parent = startPoint.transform;
		
		SpellEffect effectSetting = (SpellEffect)effect.GetComponent(typeof(SpellEffect));
		effectSetting.SetupSpellProperties(spellProperties, additionalDamage, playerAttack, additionArea, true);
		effectSetting.ActiveSpell();

		MissionController.AddCastSpellCount();
	}
}
