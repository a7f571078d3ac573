using System;
using UnityEngine;


[Serializable]
public class OnScreenNotiController : MonoBehaviour
{
	[NonSerialized]static OnScreenNotiController instance;

	public GameObject labelObj;
	public UILabel label;
	float speed = 0.4f;

	bool startUp;
	bool startLabel;
	Vector3 startPosition;

	public virtual void Awake (){
		instance = this;
		label = labelObj.GetComponent (typeof(UILabel)) as UILabel;
		startPosition = labelObj.transform.localPosition;
	}
	// Use this for initialization
	public virtual void Start (){
	}

	public static void AddNewNoti(string text){
		instance.AddNewNotiInClass(text);
	}

	/// <summary>
	/// A new message restarts from transparent at the label's first position and replaces any
	/// message still showing.
	/// </summary>
	public virtual void AddNewNotiInClass(string text){
		label.text = text;
		labelObj.transform.localPosition = startPosition;
		float newA;
		Color fcLabel = label.color;
		fcLabel.a = newA = 0;
		Color translateColor;
		label.color = translateColor = fcLabel;
		startUp = true;
		startLabel = true;
	}

	public virtual void  LateUpdate (){
		if (startLabel) {

			if (startUp) {
				// Alpha rises 0.025 per frame up to 1.5, about 60 frames, so the text holds at
				// full opacity for about 20 of them before fading.
				float val = label.color.a + 0.025f;
				float newA;
				Color fcLabel = label.color;
				fcLabel.a = newA = val;
				Color translateColor;
				label.color = translateColor = fcLabel;
				if (label.color.a > 1.5f) {
					startUp = false;
				}
			} else {
				// Fades 0.03 per frame; once alpha is below 0 the animation stops.
				float val = label.color.a - 0.03f;
				float newA;
				Color fcLabel = label.color;
				fcLabel.a = newA = val;
				Color translateColor;
				label.color = translateColor = fcLabel;
				if (label.color.a < 0) {
					startLabel = false;

				}
			}





			// The label drifts up 0.4 local units every frame while active; each new message
			// starts again from the first position.
			float newY;
			newY = labelObj.transform.localPosition.y + speed;
			Vector3 translateY = labelObj.transform.localPosition;
			translateY.y = newY;
			labelObj.transform.localPosition = translateY;

		}
	}
}
