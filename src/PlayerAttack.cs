/*
 * Repeated auto-attack. While canAttack is set and a target exists, a timer builds up and sends
 * AttackEnemy with playerDmg each time it passes attackSpeed. The collision triggers in
 * PlayerMoveScript toggle canAttack.
 */
using System;

[Serializable]
public class PlayerAttack : UnityEngine.MonoBehaviour
{
	public int playerDmg;
	
	public UnityEngine.GameObject enemyList;
	
	public bool canAttack;
	
	public float attackSpeed;
	
	public float delayAttackSpeed;
	
	public PlayerAttack()
	{
		playerDmg = 10;
		attackSpeed = 0.5f;
	}

	public virtual void Start()
	{
	}

	public virtual void Update()
	{
		if (canAttack && enemyList != null)
		{
			// With attackSpeed 0.5, a hit fires on the first frame past half a second. The timer
			// keeps its value while attacking is off.
			delayAttackSpeed += UnityEngine.Time.deltaTime;
			bool flag = delayAttackSpeed > attackSpeed;
			
			if (flag)
			{
				enemyList.SendMessage("AttackEnemy", playerDmg);
				delayAttackSpeed = 0;
			}
		}
	}

	public virtual void EnemyList(UnityEngine.GameObject enemy)
	{
		enemyList = enemy;
	}

	public virtual void Main()
	{
	}
}
