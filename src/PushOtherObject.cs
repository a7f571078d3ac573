using UnityEngine;

[System.Serializable]
public class PushOtherObject : MonoBehaviour {						// class : create function

	public float pushForce = 5f;									// float : pushForce

	public ForceDirection pushDirection = ForceDirection.None;		// class ForceDirection : pushDirection

	public string pushObjectWithTag = string.Empty;					// String : pushObjectWithTag

	public virtual void Start () {									// void function
		
	}
	
	public virtual void Update () {									// void function
		
	}

	//------------ When Collider ----------------//
	public virtual void OnTriggerStay(Collider hitObject) {			// void function

		// The object must have a Rigidbody or the AddForce call throws.
		if(hitObject.GetComponent<Collider>().gameObject.tag == this.pushObjectWithTag) {	// check tag
			if(this.pushDirection == ForceDirection.Left)			// push to left
				hitObject.GetComponent<Collider>().GetComponent<Rigidbody>().AddForce((-transform.right - transform.forward) * pushForce);
			else if(this.pushDirection == ForceDirection.Right)	// push to right
				hitObject.GetComponent<Collider>().GetComponent<Rigidbody>().AddForce((transform.right - transform.forward) * pushForce);
		}
	}

	public virtual void Main () {
	}
}
