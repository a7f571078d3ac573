/*
 * Draws a row of 120-pixel buttons, one per FX entry, each naming its object. A button sets the
 * ExplosionAtPoint prefab on this object.
 */
using UnityEngine;
using System;

[System.Serializable]
public class GUIEffectPicker : MonoBehaviour
{
public Transform[] FX;

public virtual void OnGUI()
{
for(int i = 0; i < FX.Length; i += 1)
{
if(GUI.Button(new Rect(120 * i, 0, 120, 80), FX[i].gameObject.name))
{
((ExplosionAtPoint)gameObject.GetComponent(typeof(ExplosionAtPoint))).explosionPrefab = FX[i];
}
}
// The slider reads and writes the global time scale, from 0 (paused) to 15.
Time.timeScale = GUI.HorizontalSlider(new Rect(0, 130, Screen.width, 10), Time.timeScale, 0, 15);
}

}
