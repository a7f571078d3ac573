/*
 * Holds only an inspector-editable foodPer value, 20 by default; Start and Update do nothing.
 */
using System;
using UnityEngine;
//------------------------------------------------------------------

[Serializable]
public class FoodButtonScript : MonoBehaviour
{
    public float foodPer = 20;

    public virtual void Start()
    {

    }

    public virtual void Update()
    {

    }

    //------------------------------------------------------------------
}
