/*
 * Acts as the tower's attack range: player-side objects that enter the trigger are queued, and the
 * tower shoots arrows at the head of the queue. Update first drops a dead or destroyed head, then
 * calls Attack, which counts time and fires once more than unitASPD seconds have passed. Damage
 * and speed are copied from the parent EnemyTowerScript at Start, while the tower's unitType is
 * read at each shot.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
//------------------------------------------------------------------

[Serializable]
public class EnemyTowerSensorTarget : MonoBehaviour
{
    EnemyTowerScript mainUnit;
    GameObject target;
    int unitDMG;
    float unitASPD, time;
    /// <summary>
    /// Targets in order of entry; only index 0 is attacked.
    /// </summary>
    public List<GameObject> targetList = new List<GameObject>();
    [HideInInspector]
    bool rang;
    GameObject arrow;

    public virtual void Start()
    {
        // Needs an EnemyTowerScript on the parent; damage and speed are copied once here, so later
        // changes on the tower are not seen.
        mainUnit = (EnemyTowerScript)transform.parent.GetComponent(typeof(EnemyTowerScript));
        unitDMG = mainUnit.unitDMG;
        unitASPD = mainUnit.unitASPD;
    }

    /// <summary>
    /// With no targets, the timer is held above unitASPD, so the first frame spent on a new target
    /// fires at once.
    /// </summary>
    public virtual void Update()
    {
        if (GameControl.isPaused)
            return;

        //Select next target
        if (targetList.Count > 0)
            CheckTargetIsAlive(targetList[0]);
        // A destroyed head compares equal to null and is removed, one per frame.
        if (targetList.Count > 0)
            if (targetList[0] != null)
            {
                target = targetList[0];

                Attack(target);

            }
            else
            {
                targetList.RemoveAt(0);
            }
        else
            time = unitASPD + 1;
    }

    /// <summary>
    /// Removes the head only when its script reports onDie. The tag checks run only for a non-null
    /// target, and other tags are left alone.
    /// </summary>
    public virtual void CheckTargetIsAlive(GameObject target)
    {
        Boolean die = true;
            if (target != null)
                if (target.tag == "UnitPlayer")
                {
                    if (((UnitScript)target.GetComponent(typeof(UnitScript))).onDie == die)
                        targetList.RemoveAt(0);
                }
                else if (target.tag == "Player")
                {
                    if (((PlayerScript)target.GetComponent(typeof(PlayerScript))).onDie == die)
                        targetList.RemoveAt(0);
                }
            else if (target.tag == "CastlePlayer")
        {
            if (((PlayerTowerScript)target.GetComponent(typeof(PlayerTowerScript))).onDie == die)
                targetList.RemoveAt(0);
        }
    }

    public virtual void Attack(GameObject target)
    {
        if (GameControl.state != GameControl.PLAYSTATE)
            return;
        time += Time.deltaTime;

        // With unitASPD 3, an arrow leaves on the first frame after 3 seconds of play, and the
        // timer resets to 0.
        if (time > unitASPD)
        {
            // Targets tagged Player get the "Player" label; all others, CastlePlayer included, get
            // "UnitPlayer".
            if (target.gameObject.tag == "Player")
            {
                arrow = (GameObject)Instantiate(ResourcesLoader.instance.arrowPrefab, transform.position, transform.rotation);
                ((ArrowScript)arrow.GetComponent(typeof(ArrowScript))).addTarget(target, unitDMG, "Player", mainUnit.unitType);
            }
            else
            {
                arrow = (GameObject)Instantiate(ResourcesLoader.instance.arrowPrefab, transform.position, transform.rotation);
                ((ArrowScript)arrow.GetComponent(typeof(ArrowScript))).addTarget(target, unitDMG, "UnitPlayer", mainUnit.unitType);
            }
            time = 0;

            SoundController.PlaySoundEffect(SoundType.UnitAttack, gameObject.gameObject.transform.position);
        }

    }

    public virtual void OnTriggerEnter(Collider other)
    {
        // There is no duplicate check, so an object is added again each time it enters.
        if (other.gameObject.tag == "UnitPlayer" || other.gameObject.tag == "Player" || other.gameObject.tag == "CastlePlayer")
        {
            targetList.Add(other.gameObject);
        }
    }

    public virtual void OnTriggerExit(Collider other)
    {
        if (other.gameObject.tag == "UnitPlayer" || other.gameObject.tag == "Player" || other.gameObject.tag == "CastlePlayer")
        {
            // Removes entries equal to the leaving object.
            for (int i = 0; i < targetList.Count; i++)
            {
                if (targetList[i] == other.gameObject)
                {
                    targetList.RemoveAt(i);
                }
            }
        }
    }

    //------------------------------------------------------------------
}
