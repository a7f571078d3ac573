/*
 * Moves this object's local x among -250, 0 and 250 on keys A, S and D, D first if several go down
 * together.
 */
using UnityEngine;

[System.Serializable]
public class Test : MonoBehaviour
{
	public Test (){
		
	}
	
	public void Start (){
	
	}
	
	public void Update (){
		if(Input.GetKeyDown(KeyCode.D)){
			transform.localPosition = new Vector3(250,0,0);
		}else if(Input.GetKeyDown(KeyCode.S)){
			transform.localPosition = Vector3.zero;
		}else if(Input.GetKeyDown(KeyCode.A)){
			transform.localPosition = new Vector3(-250,0,0);
		}
	}

}
