/*
 * Moves this object along its local forward axis from the Vertical input axis. It turns the object
 * about y from the Horizontal axis, at per-second rates.
 */
using UnityEngine;

[System.Serializable]
public class TestPlayerScript : MonoBehaviour
{
public float moveSpeed = 5.0f;
public float rotateSpeed = 100.0f;

public virtual void Start()
{
}

public virtual void Update()
{
transform.Translate(0, 0, Input.GetAxis("Vertical") * moveSpeed * Time.deltaTime);
transform.Rotate(0, Input.GetAxis("Horizontal") * rotateSpeed * Time.deltaTime, 0);
}

}
