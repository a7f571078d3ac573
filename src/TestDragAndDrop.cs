/*
 * A drag-and-drop item that logs the name of the surface it is released on, then runs the base
 * release handling; ClickBT logs a click.
 */
using System;
using UnityEngine;
using Parse;

[Serializable]
public class TestDragAndDrop:UIDragDropItem
{
	public GameObject prefab;
	public GameObject mainParent;
	protected override void  OnDragDropRelease (GameObject surface)
	{
		if (surface != null)
			Debug.Log ("[surface]: " + surface.name);
		
		base.OnDragDropRelease (surface);
	}
	public virtual void  ClickBT ()
	{
		Debug.Log ("Click");
	}
}
