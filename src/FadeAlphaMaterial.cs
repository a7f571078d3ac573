/*
 * Fades the alpha of this object's renderer material from 1 to 0 over fadeTime seconds when
 * FadeOut is called.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
//------------------------------------------------------------------

[Serializable]
public class FadeAlphaMaterial : MonoBehaviour
{
    public float fadeTime = 0.2f;

    public virtual void Start()
    {

    }

    public virtual void Update()
    {

    }

    public virtual void FadeOut()
    {
        // The coroutine is stopped and started by name, so a running fade is cancelled and the new
        // one starts over from full alpha.
        StopCoroutine("Anim_FadeOut");
        StartCoroutine("Anim_FadeOut");
    }

    public virtual IEnumerator Anim_FadeOut()
    {
        float durationPercent = 0;
        // A fadeTime of 0.2 gives 5 per second; progress is clamped at 1, so alpha ends exactly at
        // 0.
        float durationRate = 1 / fadeTime;
        while (durationPercent < 1)
        {
            durationPercent += durationRate * Time.deltaTime;
            if (durationPercent > 1) durationPercent = 1;

            float newAlpha = Mathf.Lerp(1, 0, durationPercent);
            Color temp = this.GetComponent<Renderer>().material.color;
            temp.a = newAlpha;
            this.GetComponent<Renderer>().material.color = temp;

            yield return null;
        }
    }

    //------------------------------------------------------------------
}
