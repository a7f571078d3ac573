/*
 * Waits time seconds and stops every listed particle emitter from emitting. It then waits a
 * further maxTime seconds so that emitted particles can play out, and destroys the game object.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class DestroyRubble : MonoBehaviour
{
public float maxTime = 3;
public ParticleEmitter[] particleEmitters;
public float time;

public virtual IEnumerator Start()
{
yield return new WaitForSeconds(time);
for(int i = 0; i < particleEmitters.Length; i += 1)
{
particleEmitters[i].emit = false;
}
yield return new WaitForSeconds(maxTime);
Destroy(gameObject);
}

}
