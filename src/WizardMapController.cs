/*
 * Moves this object along a PathManager's waypoints one segment at a time, with progress running
 * from 0 to 100 between the two transforms in currentPath. Start or SetupTargetForStart prepares
 * the first segment, and WarpTo jumps to a waypoint. SetToMove starts a walk that Update advances
 * each frame, stepping segments forward or back until GetPointOnPath finds the target and clears
 * isMoving. AddChild borrows a character model whose animators receive IsMoving and UseSpell, and
 * arrival is only detected while it is attached.
 */
using System;
using UnityEngine;
using System.Collections.Generic;

[Serializable]
public class WizardMapController : MonoBehaviour
{
	public AudioClip spellSound;

	public PathManager pathContainer;
	public int speed = 5;
	public float sizeToAdd;
	public iTween.EaseType easetype = iTween.EaseType.linear;
	/// <summary>
	/// Progress units per second, speed * 100 / segment length, so the object covers speed world
	/// units per second; e.g. speed 5 on a 10-unit segment gives 50, crossing it in 2 s.
	/// </summary>
	float avgSpeed;
	public bool orientToPath;

	Transform[] waypoints;
	Transform[] currentPath = new Transform[2];
	public int currentPoint;
	int targetPoint;
	/// <summary>
	/// The waypoint the current move started from; comparing it with targetPoint gives the
	/// direction, and it becomes targetPoint on arrival.
	/// </summary>
	int lastCurrentPoint;
	List<int> pointList = new List<int>();
	float progress=0;

	GameObject currentChild;
	PlayerAnimationController playerAnimControl;
	Animator currentAnimator;
	Animator currentShoesAnimator;

	bool isMoving;
	float transformPositionZ;
	int targetForStart;
	GameObject btForStart;
	bool hasTargetStart;
	float avatarPosZ;
	[HideInInspector]public bool isSpelling;

	public virtual void  SetupTargetForStart (int tg,GameObject bt){
		waypoints = pathContainer.waypoints;
		currentPath[0] = waypoints [currentPoint];
		currentPath[1] = waypoints [currentPoint + 1];
		avgSpeed = ((float)speed / Vector3.Distance (currentPath [0].position, currentPath [1].position)) * 100;
		// Update pins the object's z to this value on every moving frame.
		avatarPosZ = transform.position.z;
		WarpTo (tg, bt);
	}

	public virtual void  Start (){
		if(waypoints == null){
			waypoints = pathContainer.waypoints;
			currentPath[0] = waypoints [currentPoint];
			currentPath[1] = waypoints [currentPoint + 1];
			transformPositionZ = transform.position.z;
			avgSpeed = ((float)speed / Vector3.Distance (currentPath [0].position, currentPath [1].position)) * 100;
		}
		if (hasTargetStart) {
			WarpTo (targetForStart, btForStart);
		}
	}

	public virtual void  SetWayPoint (Transform[] wayPointList){
		waypoints = wayPointList;
		currentPath[0] = waypoints [currentPoint];
		currentPath[1] = waypoints [currentPoint + 1];
	}

	public virtual void  Update (){
		if (isMoving) {
			
			if (currentPoint > targetPoint) {
				progress -= Time.deltaTime * avgSpeed;
			} else if (currentPoint < targetPoint) {
				progress += Time.deltaTime * avgSpeed;
			}
			
			
			// Backing past a segment start switches to the previous segment, entered at its far
			// end; e.g. at point 3 the path becomes waypoints 2 to 3, currentPoint 2, progress
			// 100.
			if (progress < 0 && currentPoint > 0) {
				currentPath [0] = waypoints [currentPoint - 1];
				currentPath [1] = waypoints [currentPoint];
				currentPoint--;
				progress = 100;
				avgSpeed = ((float)speed / Vector3.Distance (currentPath [0].position, currentPath [1].position)) * 100;
			}
            else if ((lastCurrentPoint > targetPoint && currentPoint == targetPoint) && progress > 0) {
				progress -= Time.deltaTime * avgSpeed;
				if(progress < 0){
					progress = 0;
				}
			}
			else if (progress > 100 && currentPoint < waypoints.Length - 1) {
				currentPoint++;
				if (currentPoint != targetPoint) {
					currentPath [0] = waypoints [currentPoint];
					currentPath [1] = waypoints [currentPoint + 1];
				}else{
					currentPath [0] = waypoints [currentPoint];
					currentPath [1] = waypoints [currentPoint];
				}
				progress = 0;
				if(currentPoint != targetPoint)
					avgSpeed = ((float)speed / Vector3.Distance (currentPath [0].position, currentPath [1].position)) * 100;
			}
			else{
				if (progress < 0) {
					progress = 0;
				} 
				if (progress > 100) {
					progress = 100;
				}
			}

			transform.position = GetPointOnPath (progress / 100);
			
			float newZ;
			newZ = avatarPosZ;
			Vector3 translatXY = transform.position;
			translatXY.z = newZ;
			transform.position = translatXY;
			
			// Aims 2% further along the segment, or back along it when heading to a lower target,
			// then drops the pitch; once stopped it faces 180 degrees.
			if (orientToPath && currentChild!=null) {
				float calc = 0.02f;
				if (lastCurrentPoint > targetPoint)
					calc = -calc;
				
				transform.LookAt (GetPointOnPath (Mathf.Clamp (progress / 100 + calc, 0, 1)));
				
				float newRX;
				newRX = 0;
				Vector3 transformLocalEulerAngles = transform.localEulerAngles;
				transformLocalEulerAngles.x = newRX;
				transform.localEulerAngles = transformLocalEulerAngles;
				if(!isMoving)
					transform.localEulerAngles = new Vector3(0,180,0);
			}
		}
		// Skipped while spelling, so the flags SetSpell set are not overwritten.
		if (currentAnimator != null && !isSpelling) {
				currentAnimator.SetBool("IsMoving", isMoving);
				currentShoesAnimator.SetBool("IsMoving", isMoving);
		}
	}
	
	public virtual Vector3 GetPointOnPath(float number){
		// Arrival: only at progress 0, with a child attached, when the segment starts at the
		// target and the move has not already ended there.
		if (currentChild != null && number == 0) {
			if((lastCurrentPoint < targetPoint && currentPath[0] == waypoints[targetPoint])
            || (lastCurrentPoint > targetPoint && currentPath[0] == waypoints[targetPoint])){
				transform.localEulerAngles = new Vector3(0,180,0);
				isMoving = false;
				lastCurrentPoint = targetPoint;
			}
		}
		return iTween.PointOnPath (currentPath, number) + new Vector3(0,sizeToAdd,transformPositionZ);
	}
	

	/// <summary>
	/// Only a forward move rebuilds the segment here; a backward one keeps the current segment and
	/// Update steps back from it. A target equal to currentPoint starts nothing.
	/// </summary>
	public virtual void SetToMove (int tgPoint){
		lastCurrentPoint = currentPoint;
		targetPoint = tgPoint;
		if (currentPoint < targetPoint) {
			avgSpeed = ((float)speed / Vector3.Distance (waypoints [currentPoint].position, waypoints [currentPoint + 1].position)) * 100;
			currentPath [0] = waypoints [currentPoint];
			currentPath [1] = waypoints [currentPoint + 1];
		}

		if(currentPoint != targetPoint)
			isMoving = true;
	}

	/// <summary>
	/// Warping to the point last arrived at, including point 0 before any move since
	/// lastCurrentPoint starts at 0, only stops movement and leaves the position unchanged.
	/// </summary>
	public virtual void WarpTo(int tgPoint,GameObject btObj){
		if (lastCurrentPoint == tgPoint) {
			isMoving = false;
			return;
		}
		Debug.Log("[lastCurrentPoint]: "+lastCurrentPoint+" [tgPoint]: "+tgPoint);
		if(tgPoint<0){
			tgPoint = 0;
			Debug.LogError("you don't set waypoint in levelconfig!!!!!");
		}
		lastCurrentPoint = tgPoint;
		currentPoint = tgPoint;
		targetPoint = tgPoint;

		currentPath [0] = waypoints [currentPoint];
		currentPath [1] = waypoints [currentPoint];

		Debug.Log("WarpTo"+tgPoint);

		Vector3 wpos = GetPointOnPath (0f);
		wpos.z = transform.position.z;
		transform.position = wpos;
		transform.localEulerAngles = new Vector3(0,180,0);
		isMoving = false;
	}

	public virtual void AddChild(){

		// Needs an object named MainCharacter with a child; that child moves under this object
		// with its whole hierarchy on one layer, and a transform named with "Boot " supplies the
		// shoes animator.
		currentChild = GameObject.Find ("MainCharacter").transform.GetChild (0).gameObject;
		currentChild.transform.parent = transform;
		currentChild.transform.localPosition = Vector3.zero;
		currentChild.transform.localScale = Vector3.one;
		currentChild.transform.localEulerAngles = Vector3.zero;
		currentChild.layer = LayerMask.NameToLayer ("Push Collider Enemy");
		var tempList = currentChild.GetComponentsInChildren (typeof (Transform));
		foreach (Transform t in tempList) {
			t.gameObject.layer = currentChild.layer;
			if(t.name.Contains("Boot "))
				currentShoesAnimator = t.GetComponent(typeof(Animator)) as Animator;
		}

		currentAnimator = currentChild.GetComponent (typeof(Animator)) as Animator;
	}

	public virtual void RemoveChild(){
		currentChild.transform.parent = GameObject.Find ("MainCharacter").transform;
		currentChild.transform.localPosition = Vector3.zero;
		currentChild.transform.localScale = Vector3.one;
		currentChild.transform.localEulerAngles = Vector3.zero;
		currentChild.layer = LayerMask.NameToLayer ("Default");
		var tempList = currentChild.GetComponentsInChildren (typeof (Transform));
		foreach (Transform t in tempList) {
			t.gameObject.layer = currentChild.layer;
		}
		if (currentAnimator != null) {
			currentAnimator.SetBool("IsMoving", false);
			currentShoesAnimator.SetBool("IsMoving", false);
		}
		currentAnimator = null;
		currentShoesAnimator = null;
		currentChild = null;
	}
	
	/// <summary>
	/// Requires AddChild first, as both animators are used directly. The sound is invoked by method
	/// name 0.8 s later, so PlaySpellSound must keep its name.
	/// </summary>
	public virtual void SetSpell(){
		isSpelling = true;
		currentAnimator.SetBool("IsMoving", false);
		currentShoesAnimator.SetBool("IsMoving", false);
		currentAnimator.StopPlayback();
		currentShoesAnimator.StopPlayback();
		currentAnimator.SetBool("UseSpell", true);
		currentShoesAnimator.SetBool("UseSpell", true);
		Invoke("PlaySpellSound", 0.8f);
	}
	
	public virtual void PlaySpellSound(){
		// Plays the clip once from a temporary child placed at the main camera's position, with
		// linear rolloff to 30 units, destroyed after 5 s.
		GameObject soundEff = new GameObject();
		soundEff.name = "Sound Effect Object";
		soundEff.transform.parent = transform;
		AudioSource source = soundEff.AddComponent(typeof(AudioSource)) as AudioSource;
		source.rolloffMode = AudioRolloffMode.Linear;
		source.maxDistance = 30;
		soundEff.transform.position = Camera.main.gameObject.transform.position;
		Destroy(soundEff, 5f);
		soundEff.GetComponent<AudioSource>().PlayOneShot(spellSound);
	}
}
