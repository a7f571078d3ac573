/*
 * Spins a model about its vertical axis when the player drags horizontally, by adding torque to
 * its Rigidbody. When rotation is deactivated, it turns the model back to its starting rotation.
 */
using UnityEngine;
using System.Collections;

public class CharacterRotation : MonoBehaviour {
	
	public float rotatePower;
	
	Quaternion defaultRotation;
	
	Vector2 preMousePosition;
	
	public CharacterRotation ()
	{
		rotatePower = 1;
		
		preMousePosition = Vector2.zero;
	}
	
	public void Awake ()
	{
		defaultRotation = this.transform.rotation;
	}
	
	public void Update ()
	{
	}
	
	public void OnMouseDown() 
	{
		preMousePosition = Input.mousePosition;
	}
	
	public void OnMouseDrag ()
	{
		if(this.preMousePosition.x != Input.mousePosition.x)
        {
			// The sign follows the drag direction; a 10 pixel drag to the left with rotatePower 1
			// adds a torque of 10 on Y.
			float degree = this.preMousePosition.x - Input.mousePosition.x;
			this.GetComponent<Rigidbody>().AddTorque(new Vector3(0, degree*this.rotatePower, 0));
			this.preMousePosition = Input.mousePosition;
		}
	}
	
	public void ActiveCharacterRotation() 
	{
		((SphereCollider) this.gameObject.GetComponent(typeof(SphereCollider))).enabled = true;
		
		// Stops the return coroutine so it does not fight the player's drag.
		StopCoroutine("RotateToDefault");
	}
	
	public void DeactiveCharacterRotation() 
	{
		((SphereCollider) this.gameObject.GetComponent(typeof(SphereCollider))).enabled = false;
		
		StartCoroutine("RotateToDefault");
	}
	
	public IEnumerator RotateToDefault ()
	{		
		while(this.transform.rotation != this.defaultRotation)
		{
			// Each frame moves by a fraction equal to deltaTime; the loop ends only when the
			// rotations compare equal.
			this.transform.rotation = Quaternion.Slerp(this.transform.rotation, this.defaultRotation, Time.deltaTime);
			yield return null;
		}		
	}
}
