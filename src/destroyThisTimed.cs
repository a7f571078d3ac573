/*
 * Destroys its game object destroyTime seconds after Start, 5 by default.
 */
using UnityEngine;

[System.Serializable]
public class destroyThisTimed : MonoBehaviour
{
public float destroyTime = 5;

public virtual void Start()
{
Destroy(gameObject, destroyTime);
}

public virtual void Update()
{
}

}
