/*
 * Flashes the warning label in and out. A coroutine starts it fully transparent, activates it,
 * then alternates half-second alpha tweens with 1 and 0.7 second waits, leaving it faded out but
 * still active.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class WarningUIScript : MonoBehaviour
{
	public UILabel warningLB ;
	

	// Use this for initialization
	public virtual void Start () {
	
	}
	
	// Update is called once per frame
	public virtual void Update () {
	
	}
	
	/// <summary>
	/// Calling again while a flash runs starts an overlapping coroutine.
	/// </summary>
	public virtual void StartWarning(){
		StartCoroutine(StartWarningInClass()) ;
	}
	public virtual IEnumerator StartWarningInClass(){
		Color tempColor = warningLB.color ;
		tempColor.a = 0 ;
		warningLB.color = tempColor ;
		warningLB.gameObject.SetActive(true) ;
		TweenAlpha.Begin(warningLB.gameObject,0.5f,1) ;
		yield return new WaitForSeconds(1) ;
		TweenAlpha.Begin(warningLB.gameObject,0.5f,0) ;
		yield return new WaitForSeconds(0.7f) ;
		TweenAlpha.Begin(warningLB.gameObject,0.5f,1) ;
		yield return new WaitForSeconds(1) ;
		TweenAlpha.Begin(warningLB.gameObject,0.5f,0) ;
	}
	
}
