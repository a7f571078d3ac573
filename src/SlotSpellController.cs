/*
 * Keeps the spell slot objects and moves a spell's drag object into one of them. SpellBTInfo calls
 * it for owned spells that are in the hero's use list.
 */
using UnityEngine;

[System.Serializable]
public class SlotSpellController : MonoBehaviour
{
	public System.Collections.Generic.List<GameObject> slotSpellsList = new System.Collections.Generic.List<GameObject> ();

	[System.NonSerialized]
	private static SlotSpellController instance;
	
	public virtual void  Awake (){instance = this;}

	public virtual void  AddslotSpellsList ( GameObject subSpellObj ,   int spellIndex  ){
		// spellIndex must be a valid index in slotSpellsList. Scale is multiplied, so placing the
		// same object twice compounds it: 1.5 × 1.5 = 2.25.
		subSpellObj.transform.parent.GetComponent<Collider>().enabled = true;
		slotSpellsList[spellIndex].GetComponent<Collider>().enabled = false;
		(subSpellObj.transform.parent.transform.parent.FindChild("Spell Select").GetComponent(typeof(UISprite)) as UISprite).enabled = true;
		subSpellObj.transform.parent = slotSpellsList[spellIndex].transform;
		subSpellObj.transform.localScale = subSpellObj.transform.localScale * 1.5f;
	}
	
	public virtual void  Start (){}
	
	public virtual void  Update (){}
}
