/*
 * Pins a character's feet to the ground under them. OnEnable finds two foot objects three levels
 * below the first and second children of the object named CATPelvis, then raycasts straight down
 * from each to store a contact point. OnAnimatorIK then sets both feet's IK goals there at full
 * weight on every IK pass.
 */
using UnityEngine;

[System.Serializable]
public class PlaceFootIK : MonoBehaviour
{
	private Animator animator;
	private GameObject leftFoot, rightFoot;
	private Vector3 leftContact, rightContact;
	
	public virtual void OnEnable() {
		animator = (Animator)GetComponent(typeof(Animator));
		leftFoot = GameObject.Find("CATPelvis").transform.GetChild(0).GetChild(0).GetChild(0).gameObject;
		rightFoot = GameObject.Find("CATPelvis").transform.GetChild(1).GetChild(0).GetChild(0).gameObject;
		RaycastHit hit;
		// Contacts are taken once per enable; on a miss the point keeps its last value, which is
		// Vector3.zero if it was never hit.
		if (Physics.Raycast(leftFoot.transform.position, Vector3.down, out hit, Mathf.Infinity)) leftContact = hit.point;
		if (Physics.Raycast(rightFoot.transform.position, Vector3.down, out hit, Mathf.Infinity)) rightContact = hit.point;
	}    
	
	public virtual void OnDisable() {
		animator.SetIKPositionWeight(AvatarIKGoal.LeftFoot, 0);
		animator.SetIKRotationWeight(AvatarIKGoal.LeftFoot, 0);
		animator.SetIKPositionWeight(AvatarIKGoal.RightFoot, 0);
		animator.SetIKRotationWeight(AvatarIKGoal.RightFoot, 0);
		animator = null;
	}    
	
	public virtual void OnAnimatorIK() {
		if (animator) {
			animator.SetIKPositionWeight (AvatarIKGoal.LeftFoot, 1.0f);
			animator.SetIKRotationWeight(AvatarIKGoal.LeftFoot, 1.0f);
			animator.SetIKPositionWeight(AvatarIKGoal.RightFoot, 1.0f);
			animator.SetIKRotationWeight(AvatarIKGoal.RightFoot, 1.0f);
			
			animator.SetIKPosition(AvatarIKGoal.LeftFoot, leftContact);
			animator.SetIKPosition(AvatarIKGoal.RightFoot, rightContact);
		}
	}
}
