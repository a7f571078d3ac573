/*
 * Each frame, looks up the text for descriptionName, turns literal backslash-n sequences into line
 * breaks, and shows it on the attached UILabel.
 */
using System;
using UnityEngine;
using Parse;

[Serializable]
public class AutoLocalization:MonoBehaviour
{
	public string descriptionName = String.Empty;
	
	UILabel label = null;
	public virtual void  Start ()
	{
		label = (UILabel)gameObject.GetComponent(typeof(UILabel));
	}
	
	public virtual void  Update ()
	{
		string text = TextManager.GetText (descriptionName);
		text = text.Replace ("\\n","\n");
		
		label.text = text;
	}
}
