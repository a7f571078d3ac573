/*
 * On each left mouse press, casts a ray from this camera through the cursor. Where the ray first
 * hits a collider, it spawns explosionPrefab with no rotation.
 */
using UnityEngine;

[System.Serializable]
public class ExplosionAtPoint : MonoBehaviour
{
public Transform explosionPrefab;
public float rate;
public float nextCopy;

public virtual void Update()
{
if(Input.GetKeyDown("mouse 0"))
{
nextCopy = Time.time + rate;
Ray ray = GetComponent<Camera>().ScreenPointToRay(Input.mousePosition);
RaycastHit hit = default(RaycastHit);
if(Physics.Raycast(ray, out hit))
{
Quaternion rotation = Quaternion.FromToRotation(Vector3.up, hit.normal);
Instantiate(explosionPrefab, hit.point, Quaternion.identity);
}
}
}

}
