/*
 * Holds the weapon prefabs that wpcontrol instantiates by index.
 */
using System;
using UnityEngine;
using Parse;

[Serializable]
public class wpgroup:MonoBehaviour
{
	public Transform[] weapons;
	public virtual void  Start ()
	{
		
	}
	public virtual void  Update ()
	{
		
	}
}
