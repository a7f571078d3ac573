/*
 * Runs an enemy tower: once game data is ready it loads the tower's stats from the level table,
 * keeps a health bar over it on screen, applies damage and heals, and on death plays a sinking
 * animation and hands off to the winning sequence. Update drives the one-time setup and the death
 * check, and it redraws the bar whenever towerHP differs from lastHp. Side effects add armor that
 * soaks up hits, or start a burn coroutine that calls UpdateHealth each second. IsDie sets onDie
 * before anything else, so death runs once and the bar stops updating.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
//------------------------------------------------------------------

[Serializable]
public class EnemyTowerScript : MonoBehaviour
{
    public Boolean showHealthBar = true;
    /// <summary>
    /// SetupData sets this to 4, which marks a tower in UpdateHealth's matchup table.
    /// </summary>
    public int unitType = 1; //1 = swordman, 2= sciodt, 3= paladin
    public int towerMaxHP = 100, towerHP = 100, unitDMG = 25, unitDEF = 25;
    public float unitASPD = 3;
    GameObject uiHPObj, uiHPForeground;
    /// <summary>
    /// Last health value drawn on the bar; Update compares it with towerHP so the bar is rescaled
    /// only when health changes.
    /// </summary>
    int lastHp;
    public Vector3 offsetUp = new Vector3(0, 1, 0);
    /// <summary>
    /// Set once the level stats have been applied, so SetupData runs a single time.
    /// </summary>
    bool setupData;
    [HideInInspector]
    public bool onDie;

    public virtual void Start()
    {
        // In a scene whose name contains BattleField, the bar is hidden in edit mode and shown
        // otherwise; in other scenes the inspector value stands.
        if (Application.loadedLevelName.Contains("BattleField"))
            if (BattleFieldController.state == BattleFieldController.EditFieldMode)
                showHealthBar = false;
            else
                showHealthBar = true;

        //add UI
        if (showHealthBar)
        {
            // The bar is created under the object named Panel(HP) at double scale, and its
            // Foreground child is the part stretched to show health.
            uiHPObj = NGUITools.AddChild(GameObject.Find("Panel(HP)"), GameControl.HPUI_2);
            uiHPObj.transform.localScale *= 2;
            uiHPForeground = uiHPObj.transform.FindChild("Foreground").gameObject;
        }
        lastHp = towerHP;


    }

    public virtual void SetupData() 
    {
        foreach (Level level in DataManager.levelConfig.levelList)
        {
            // Level ids are compared as text with the current level index, so index 3 matches Id
            // "3". If several match, the last one wins; if none match, the inspector values stay.
            if (level.Id == string.Empty + LevelSetup.levelIndexToSet)
            {
                // HP is set to full while lastHp still holds the old value, so the next Update
                // redraws the bar.
                towerHP = level.HP_Base;
                towerMaxHP = level.HP_Base;
                unitDMG = level.ATK_Base;
                unitDEF = level.DEF_Base;
                unitASPD = level.ASPD_Base;
                unitType = 4;


            }
        }
    }
    public virtual void Update()
    {
        // Stats are applied on the first frame in which game data reports loaded, and the flag
        // keeps this to one run.
        if (GameControl.loadDataComplete == true && setupData == false) 
        { 
            setupData = true;
            SetupData();
        } 

        // While paused, neither death nor the bar is checked.
        if (GameControl.isPaused)
            return;

         

        if (!onDie)
        {
            // IsDie sets onDie before its first yield, so this coroutine starts only once.
            if (towerHP < 1)
                StartCoroutine(IsDie());
            //Death
            //update progressbar
            if (lastHp != towerHP)
            {
                lastHp = towerHP;
                // Bar width is the health fraction; for example, 40 of 160 HP gives an x scale of
                // 0.25.
                if (showHealthBar)
                    uiHPForeground.transform.localScale = new Vector3((float)((double)towerHP + 0.00) / (float)towerMaxHP, uiHPForeground.transform.localScale.y, uiHPForeground.transform.localScale.z);
            }
        }
    }


    //UI position update
    public virtual void  LateUpdate()
    {
        if (!onDie)
            if (showHealthBar)
                if (uiHPObj)
                {
                    Vector3 wantedPos = Camera.main.WorldToScreenPoint(transform.position + offsetUp);
                    // The world point above the tower becomes screen pixels, which are divided by
                    // the screen height times the panel grandparent's y scale over 640. A
                    // 1280-pixel screen at scale 1 gives ratio 2, so a point at (400, 600) is
                    // placed at (200, 300).
                    float ratio = Screen.height * uiHPObj.transform.parent.parent.localScale.y / 640;

                    wantedPos.x = wantedPos.x / ratio;
                    wantedPos.y = wantedPos.y / ratio;
                    wantedPos.z = 0;

                    uiHPObj.transform.localPosition = wantedPos;
                }
    }
    /// <summary>
    /// Negative amounts are damage and positive amounts heal. A 1.5 bonus applies when the attacker
    /// type beats this unit in the cycle 2 beats 1, 3 beats 2, 4 beats 3, 1 beats 4.
    /// </summary>
    public virtual void UpdateHealth(int amount, int attackerType)
    {
        Boolean superAttack = false;
        if (unitType == 1 && attackerType == 2) //swordMan vs sciodt
        {
            amount = Mathf.RoundToInt(amount * 1.5f);
            superAttack = true;
        }
        else if (unitType == 2 && attackerType == 3) //sciodt vs paladin
        {
            amount = Mathf.RoundToInt(amount * 1.5f);
            superAttack = true;
        }
        else if (unitType == 3 && attackerType == 4) //paladin vs tower
        {
            amount = Mathf.RoundToInt(amount * 1.5f);
            superAttack = true;
        }
        else if (unitType == 4 && attackerType == 1) //tower vs swordMan
        {
            amount = Mathf.RoundToInt(amount * 1.5f);
            superAttack = true;
        }

        // A hit effect is spawned one unit above the unit and parented to it on every call, heals
        // and burn ticks included.
        GameObject spriteEffectObj = null;
        if (superAttack == false)
            spriteEffectObj = (GameObject)Instantiate(ResourcesLoader.instance.normalHitEffect,
                transform.position, ResourcesLoader.instance.normalHitEffect.transform.rotation);
        else
            spriteEffectObj = (GameObject)Instantiate(ResourcesLoader.instance.superHitEffect,
                transform.position, ResourcesLoader.instance.superHitEffect.transform.rotation);

        spriteEffectObj.transform.position += Vector3.up;
        spriteEffectObj.transform.parent = transform;

        if (amount < 0)
        {
            // Defense removes unitDEF percent of the damage. For example, a -20 hit from attacker
            // type 1 on type 4 becomes -30 with the bonus, then (int)(-30 + 7.5) = -22 after
            // truncation at 25 defense.
            amount = (int)(amount - ((unitDEF / 100.0f) * amount));

            // While armor is positive it takes the whole hit, even one larger than what is left,
            // and HP is untouched.
            if (armorHP > 0)
            {
                armorHP += amount;
                return;
            }
        }

        // Only the upper bound is clamped; HP can go below zero, and Update treats anything under
        // 1 as death.
        if (towerHP + amount <= towerMaxHP)
            towerHP += amount;
        else
            towerHP = towerMaxHP;
        
    }
    public virtual IEnumerator IsDie()
    {
        onDie = true;

        SoundController.PlaySoundEffect(SoundType.StructureDestroy, gameObject.gameObject.transform.position);
        if (showHealthBar)
            Destroy(uiHPObj);

        PlayerAnimationController.instance.OnWin();

        if (transform.Find("enemyList") != null)
            Destroy(transform.Find("enemyList").gameObject);
        //animation tower die
        StartCoroutine(Anim_DieAndGone(2.5f));
        // Winning preparation starts at once, while the final Winner call waits 4 seconds, after
        // the 2.5-second sink has finished.
        GameControl.PrepareWinning();

        //Destroy effect
        GameObject destroyEffect = ResourcesLoader.instance.enemyBaseDestroyEffect;
        // The destroy effect appears one unit below the Enemy Base/Enemy Tower child.
        Instantiate(destroyEffect, transform.FindChild("Enemy Base/Enemy Tower").position - Vector3.up, destroyEffect.transform.rotation);

        yield return new WaitForSeconds(4);

        MissionController.AddTowerCount();

        GameControl.Winner();
    }
    /// <summary>
    /// Moves the first child of Enemy Base 12 units down along its own up axis. Progress is clamped
    /// at 1, so it ends exactly at endPosition; 2.5 seconds gives a rate of 0.4 per second.
    /// </summary>
    public virtual IEnumerator Anim_DieAndGone(float animationTime)
    {
        Transform target = transform.FindChild("Enemy Base").GetChild(0);
        Vector3 startPosition = target.position;
        Vector3 endPosition = target.position - target.up * 12;

        float durationPercent = 0;
        float animationRate = 1 / animationTime;

        while (durationPercent < 1)
        {
            durationPercent += Time.deltaTime * animationRate;
            if (durationPercent > 1) durationPercent = 1;
            target.position = Vector3.Lerp(startPosition, endPosition, durationPercent);

            yield return null;
        }
    }

    Boolean onBurn;
    /// <summary>
    /// While the tower is alive, each second deals burnDamage percent of max HP. For example, 5
    /// percent of 200 is passed as -10 with attacker type 0, so no bonus applies but defense and
    /// armor still do. onBurn blocks a second burn from starting.
    /// </summary>
    public virtual IEnumerator ActiveBurn(float burnDamage)
    {
        onBurn = true;
        GameObject burnEffect = null;
        while (!onDie)
        {
            UpdateHealth(Mathf.RoundToInt(-(towerMaxHP * (burnDamage / 100))), 0);

            if (burnEffect == null) burnEffect = ResourcesLoader.instance.burnEffect;
            GameObject burnEffectObject = (GameObject)Instantiate(burnEffect,
             transform.position,
             burnEffect.transform.rotation);

            burnEffectObject.transform.parent = transform;
            yield return new WaitForSeconds(1);

        }
        onBurn = false;
    }

    int armorHP;
    public virtual void ActiveSideEffect(string sideEffect, float sideEffectPercent, float sideEffectChance)
    {
        // Range(0, 100) with int arguments rolls 0 to 99, so the effect applies when rand is
        // below the chance, e.g. a chance of 30 passes 30% of the time.
        float rand = UnityEngine.Random.Range(0, 100);
        if (rand >= sideEffectChance) return;

        // Armor is granted only when none is left, so it neither stacks nor refreshes; 30 percent
        // of 100 max HP gives 30 armor. Unknown effect names do nothing.
        if (sideEffect == "Armor")
        {
            if (armorHP <= 0)
                armorHP = (int)(towerMaxHP * (sideEffectPercent / 100));
        }
        else if (sideEffect == "Burn")
        {
            if (!onBurn)
                StartCoroutine(ActiveBurn(sideEffectPercent));
        }
    }
    //------------------------------------------------------------------
}
