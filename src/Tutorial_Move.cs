/*
 * Tutorial marker: the first click makes the player move by ray, and the player touching it
 * advances the tutorial and removes it.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class Tutorial_Move : MonoBehaviour {
	public PlayerMoveScript playerMoveScript;
	public Tutorial_Gameplay tutorial;
	
	private bool onMove = false;
	
	// Use this for initialization
	public virtual void Start () {
	
	}
	
	// Update is called once per frame
	public virtual void Update () {
	
	}
	
	public virtual void OnMouseDown(){
		if(!onMove){
			onMove = true;
			GameControl.onTutorial = false;
			// The coroutine is started by name, so MoveToPosition must keep that name.
			StartCoroutine("MoveToPosition");
		}
	}
	
	public virtual IEnumerator MoveToPosition(){
		// ShootRay runs one frame later, while GameControl.onTutorial is still false; the flag is
		// restored right after.
		yield return null;
		playerMoveScript.ShootRay();
		GameControl.onTutorial = true;
	}
	
	public virtual void OnTriggerEnter (Collider col){
		if(col.gameObject.tag == "Player"){
			tutorial.NextTutorial();
			GameObject.Destroy(gameObject);
		}
	}
	
	public virtual void Main (){}
}
