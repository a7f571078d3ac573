/*
 * Moves this object every frame along its own local axes at the given per-second speeds.
 */
using UnityEngine;

[System.Serializable]
public class moveThis : MonoBehaviour
{
public float translationSpeedX = 0.0f;
public float translationSpeedY = 1;
public float translationSpeedZ = 0.0f;

public virtual void Update()
{
transform.Translate(new Vector3(translationSpeedX, translationSpeedY, translationSpeedZ) * Time.deltaTime);
}

}
