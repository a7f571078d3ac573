/*
 * One-shot tutorial trigger: the first collider tagged UnitPlayer spawns two orc warriors at the
 * two spawn points, using this object's rotation. It then destroys the first spawn point and
 * itself, leaving placeToSpawn2 in place.
 */
using UnityEngine;

[System.Serializable]
public class Tutorial_Orc : MonoBehaviour {
	public Tutorial_Gameplay tutorial;
	public GameObject orcWarrior;
	public GameObject placeToSpawn;
	public GameObject placeToSpawn2;
	
	// Use this for initialization
	public virtual void Start () {
	
	}
	
	// Update is called once per frame
	public virtual void Update () {
	
	}
	
	public virtual void OnTriggerEnter(Collider col){
		if(col.gameObject.tag == "UnitPlayer"){
			Instantiate(orcWarrior, placeToSpawn.transform.position, transform.rotation);
			Instantiate(orcWarrior, placeToSpawn2.transform.position, transform.rotation);
			GameObject.Destroy(placeToSpawn);
			GameObject.Destroy(gameObject);
		}
	}
	
	public virtual void Main (){}
}
