/*
 * Attaches an equipment object to a character named targetName. With isCopyBones, its
 * SkinnedMeshRenderer is rebound to the target's bones by matching bone names. Otherwise its
 * transform is parented under the target with zero local offset and rotation and unit scale.
 */
using UnityEngine;

[System.Serializable]
public class PlayerEquipment : MonoBehaviour
{
	public string targetName;
	public bool isCopyBones;
	public bool isTutorial;
	
	private GameObject target;
	
	public PlayerEquipment() {
		isCopyBones = true;
	}
	
	public virtual void Start() {
		// In tutorial mode no lookup happens, so SetTarget must run before Start or target is
		// null.
		if (isTutorial == false) {
			target = GameObject.Find(targetName);
		}
		
		if (isCopyBones) {
			var skin = target.GetComponent<SkinnedMeshRenderer>();
			var bones = new Transform[skin.bones.Length];
			
			for (var i = 0 ; i < skin.bones.Length ; i++) {
				bones[i] = skin.bones[i];
			}
			
			var mySkin = gameObject.GetComponent<SkinnedMeshRenderer>();
			var mySkeleton = new Transform[mySkin.bones.Length];
			
			for (var i = 0 ; i < mySkin.bones.Length ; i++) {
				GameObject goBone = mySkin.bones[i].gameObject;
				
				// The first target bone with the same name wins; a bone with no match leaves a
				// null slot in mySkeleton.
				for (var j = 0 ; j < bones.Length ; j++) {
					var goOther = bones[j].gameObject;
					if (goBone.name == goOther.name) {
						mySkeleton[i] = bones[j];
						break;
					}
				}
			}
			
			mySkin.bones = mySkeleton;
		}
		else {
			transform.parent = target.transform;
			transform.localPosition = Vector3.zero;
			transform.localEulerAngles = Vector3.zero;
			transform.localScale = Vector3.one;
		}
	}
	
	public virtual void Update() {
		
	}
	
	public virtual void SetTarget(GameObject _target) {
		target = _target;
	}
}
