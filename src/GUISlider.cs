/*
 * Slides this object along a progress bar: Start finds the bar's edges, SetProgressValue stores a
 * clamped fraction, and Update places the object that far between the edges on every frame.
 */
using System;
using UnityEngine;

[Serializable]
public class GUISlider : MonoBehaviour
{
	float gUIStartPosition;
	float gUIEndPosition;
	public float progressValue;

	public GUISlider(){
		gUIEndPosition = 1;
	}

	public virtual void  Start (){
		GameObject panel = GameObject.FindGameObjectWithTag("LevelProgessPanel");
		
		GameObject bar = panel.transform.parent.FindChild("Progress Bar").gameObject;
		
		// The edges are the bar's x position plus or minus half its local x scale, inset by 0.005;
		// a bar at x 2 with scale 4 gives edges at 0.005 and 3.995.
		gUIStartPosition = bar.transform.position.x - (bar.transform.localScale.x/2) + 0.005f;
		gUIEndPosition = bar.transform.position.x + (bar.transform.localScale.x/2) - 0.005f;
	}

	public virtual void  Update (){
		float x = Mathf.Lerp(gUIStartPosition, gUIEndPosition, progressValue);
		transform.position = new Vector3(x, transform.position.y, transform.position.z);
	}

	public virtual void  SetProgressValue ( float progress  ){
		// The negated tests also send NaN to 0, since NaN fails both comparisons.
		if (!(progress >= 0))
        	progress = 0;
        else if (!(progress <= 1))
			progress = 1;
		
		progressValue = progress;
	}
}
