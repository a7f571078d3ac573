/*
 * Drives two Animators together, the model in use and its "Boots Model" child, so both play the
 * same state. The static instance is assigned in Awake and is used by other scripts, for example
 * PlayerMoveScript sends OnMoving every frame. Each method does nothing until Update has found the
 * animators.
 */
using System;
using Boo.Lang;

[Serializable]
public class PlayerAnimationController : UnityEngine.MonoBehaviour
{
	public UnityEngine.GameObject modelOnUse;
	
	[NonSerialized]
	public static PlayerAnimationController instance;
	
	private UnityEngine.Animator animator;
	
	private UnityEngine.Animator animatorBoots;
	
	public virtual void Awake()
	{
		// Each Awake overwrites the instance, so the most recent component to wake is the one
		// other scripts reach.
		instance = this;
	}

	public virtual void Start()
	{
	}

	public virtual void Update()
	{
		// The animators are looked up once modelOnUse is assigned and then kept. animatorBoots is
		// only checked through animator, so both must be found together.
		if (animator == null && modelOnUse != null)
		{
			animator = (UnityEngine.Animator)modelOnUse.GetComponent(typeof(UnityEngine.Animator));
			animatorBoots = (UnityEngine.Animator)modelOnUse.transform.FindChild("Boots Model").GetComponent(typeof(UnityEngine.Animator));
		}
	}

	public virtual void OnMoving(bool state)
	{
		if (animator != null)
		{
			animator.SetBool("IsMoving", state);
			animatorBoots.SetBool("IsMoving", state);
		}
	}

	public virtual void AttackTarget()
	{
		if (animator != null)
		{
			animator.SetTrigger("AttackTarget");
			animatorBoots.SetTrigger("AttackTarget");
		}
	}

	public virtual void BeAttacked()
	{
		if (animator != null)
		{
			animator.SetTrigger("BeAttacked");
			animatorBoots.SetTrigger("BeAttacked");
		}
	}

	public virtual void OnCast(bool state, float castTime)
	{
		if (animator != null)
		{
			if (state)
			{
				// Playback is scaled to the cast time. A castTime of 4 gives speed 0.5 and a
				// castTime of 1 gives speed 2.
				animator.speed = 2f / castTime;
				animatorBoots.speed = 2f / castTime;
			}
			else
			{
				animator.speed = 1;
				animatorBoots.speed = 1;
			}
			
			animator.SetBool("OnCast", state);
			animatorBoots.SetBool("OnCast", state);
		}
	}

	public virtual float UseSpell()
	{
		if (animator != null)
		{
			animator.speed = 1;
			animatorBoots.speed = 1;
			// With int bounds the range is 0 or 1, so each trigger is chosen about half the time.
			// The returned value, 1.25 or 0.5, goes with the chosen trigger. The method returns 0
			// when there is no animator.
			int num = UnityEngine.Random.Range(0, 2);
			if (num == 0)
			{
				animator.SetTrigger("UseSpell_1");
				animatorBoots.SetTrigger("UseSpell_1");
				return 1.25f;
			}
			
			if (num == 1)
			{
				animator.SetTrigger("UseSpell_2");
				animatorBoots.SetTrigger("UseSpell_2");
				return 0.5f;
			}
		}
		
		return 0;
	}

	public virtual void OnDie(bool state)
	{
		if (animator != null)
		{
			animator.SetBool("OnDie", state);
			animatorBoots.SetBool("OnDie", state);
		}
	}

	public virtual void OnWin()
	{
		if (animator != null)
		{
			animator.SetBool("OnWin", true);
			animatorBoots.SetBool("OnWin", true);
		}
	}

	public virtual void Main()
	{
	}
}
