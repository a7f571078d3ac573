/*
 * Turns the object once at start to face the main camera.
 */
using System;
using UnityEngine;

[System.Serializable]
public class LookAtCamera : MonoBehaviour{
	public virtual void Start(){
		transform.LookAt(Camera.main.transform.position);
	}
	
	public virtual void Update(){
	}
}
