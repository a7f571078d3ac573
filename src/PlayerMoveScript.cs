/*
 * Click-to-move control for the player on a NavMeshAgent. LateUpdate checks pause, freeze,
 * tutorial and game state, then turns a held mouse press into a raycast target through ShootRay
 * and MoveTo. MovePlayer steers the agent, stops near a target or the destination, and hides the
 * marker by moving it to (1000,1000,1000). Triggers set PlayerAttack.canAttack, collisions with
 * "Fortress Block" push the player back, and Update passes the moving state to
 * PlayerAnimationController.
 */
using System;
using Boo.Lang;

[Serializable]
public class PlayerMoveScript : UnityEngine.MonoBehaviour
{
	private UnityEngine.GameObject mark;
	
	private UnityEngine.Vector3 vDestination;
	
	private UnityEngine.Vector3 lastFramePosition;
	
	private UnityEngine.NavMeshAgent nma;
	
	public bool canMove;
	
	public bool isMoving;
	
	public String animMove;
	
	public String animIdle;
	
	public PlayerAttack playerAttack;
	
	/// <summary>
	/// A zero vector here means no point is held for the current press. It is cleared on mouse-up.
	/// </summary>
	private UnityEngine.Vector3 lastHitPoint;
	
	private UnityEngine.Vector3 lastVDestination;
	
	public UnityEngine.GameObject currentTarget;
	
	[UnityEngine.HideInInspector]
	public bool onUseSpell;
	    
	private PlayerScript mainScript;
	
	public PlayerMoveScript()
	{
		canMove = true;
	}

	public virtual void Start()
	{
		mainScript = (PlayerScript)gameObject.GetComponent(typeof(PlayerScript));
		isMoving = false;
		lastFramePosition = transform.position;
		mark = UnityEngine.GameObject.Find("MarkPoint");
		nma = (UnityEngine.NavMeshAgent)gameObject.GetComponent(typeof(UnityEngine.NavMeshAgent));
	}

	public virtual void Update()
	{
		bool flag = true;
		object obj = gameObject.GetComponent(typeof(UnityEngine.NavMeshAgent));
		// isMoving is only cleared once the agent has no path and none pending, so a path still
		// being computed keeps the walk animation on.
		flag = ((UnityEngine.NavMeshAgent)obj).hasPath;
		if (!flag)
		{
			flag = ((UnityEngine.NavMeshAgent)gameObject.GetComponent(typeof(UnityEngine.NavMeshAgent))).pathPending;
			if (!flag)
				isMoving = false;
		}
		
		PlayerAnimationController.instance.OnMoving(isMoving);
	}

	public virtual void LateUpdate()
	{
		// A freeze stops the agent and zeroes its velocity, unless onlyPlayerCanMove exempts the
		// player. In that case control falls through to the normal checks.
		bool flag = GameControl.isPaused || mainScript.GetOnFreeze() || GameControl.freezePlayerMove;
		if (flag)
		{
			flag = GameControl.onlyPlayerCanMove;
			if (!flag)
			{
				isMoving = false;
				((UnityEngine.NavMeshAgent)gameObject.GetComponent(typeof(UnityEngine.NavMeshAgent))).Stop();
				mark.transform.position = new UnityEngine.Vector3(1000, 1000, 1000);
				GetComponent<UnityEngine.Rigidbody>().velocity = UnityEngine.Vector3.zero;
				return;
			}
		}
		
		// During the tutorial this returns early, so input, the mouse-up reset and MovePlayer are
		// all skipped.
		flag = GameControl.onTutorial;
		if (flag)
			return;
		
		flag = canMove && !onUseSpell && !mainScript.onDie && GameControl.state == GameControl.PLAYSTATE;
		if (flag)
		{
			flag = UnityEngine.Input.GetMouseButton(0);
			if (flag)
			{
				UnityEngine.Ray ray = UnityEngine.Camera.main.ScreenPointToRay(UnityEngine.Input.mousePosition);
				UnityEngine.RaycastHit raycastHit = default(UnityEngine.RaycastHit);
				flag = UnityEngine.Physics.Raycast(ray, out raycastHit, float.PositiveInfinity);
				if (flag)
				{
					// Hits on "StopClick" colliders are ignored. ShootRay then casts its own ray
					// from the same mouse position.
					flag = raycastHit.collider.tag != "StopClick";
					if (flag)
					{
						ShootRay();
					}
				}
			}
		}
		else
		{
			flag = GameControl.state == GameControl.WINSTATE;
			if (flag)
			{
				nma.updateRotation = false;
				// The camera point is flattened to the player's height, so the win turn is a pure
				// yaw. It slerps toward that point at deltaTime * 5 each frame.
				UnityEngine.Vector3 v = new UnityEngine.Vector3(UnityEngine.Camera.main.transform.position.x, gameObject.transform.position.y, UnityEngine.Camera.main.transform.position.z);
				UnityEngine.Quaternion quaternion = UnityEngine.Quaternion.LookRotation(v - gameObject.transform.position);
				gameObject.transform.rotation = UnityEngine.Quaternion.Slerp(gameObject.transform.rotation, quaternion, UnityEngine.Time.deltaTime * 5);
				if (transform.Find("enemyList") != null)
					transform.Find("enemyList").gameObject.SetActive(false);
			}
		}
		
		flag = UnityEngine.Input.GetMouseButtonUp(0);
		if (flag)
			lastHitPoint = UnityEngine.Vector3.zero;
		
		MovePlayer();
	}

	public virtual void MoveTo(UnityEngine.Vector3 vPoint)
	{
		// The agent target is lifted 0.05 and the marker 0.01 above the hit point. The touch
		// animation is skipped while a spell is in use.
		vDestination = vPoint + new UnityEngine.Vector3(0, 0.05f, 0);
		mark.transform.position = vPoint + new UnityEngine.Vector3(0, 0.01f, 0);
		bool flag = !onUseSpell;
		if (flag)
			mark.transform.GetChild(0).GetComponent<UnityEngine.Animation>().Play("Active - Touch");
		
		isMoving = true;
	}

	public virtual void MovePlayer()
	{
		UnityEngine.Vector3 position = transform.position;
		float a = UnityEngine.Vector3.Distance(lastFramePosition, position);
		lastFramePosition = position;
		float num = UnityEngine.Mathf.Abs(a) / UnityEngine.Time.deltaTime;
		if (isMoving)
		{
			// The agent's destination is updated and movement resumed through this branch.
			// lastVDestination records the last value sent.
			bool flag = lastVDestination != UnityEngine.Vector3.zero || lastVDestination != vDestination;
			if (flag)
			{
				object obj = gameObject.GetComponent(typeof(UnityEngine.NavMeshAgent));
				((UnityEngine.NavMeshAgent)obj).destination = vDestination;
				((UnityEngine.NavMeshAgent)gameObject.GetComponent(typeof(UnityEngine.NavMeshAgent))).Resume();
				lastVDestination = vDestination;
			}
			
			GetComponent<UnityEngine.Rigidbody>().AddExplosionForce(5, transform.position, 5);
			flag = currentTarget != null;
			if (flag)
			{
				flag = currentTarget.tag == "FortressEnemy";
				if (flag)
				{
					// Both tag branches use the same 5-unit stop distance. Within it, the agent's
					// destination is set to the player's own position and the marker is hidden.
					float num2 = UnityEngine.Vector3.Distance(transform.position, currentTarget.transform.position);
					flag = num2 > 5;
					if (!flag)
					{
						((UnityEngine.NavMeshAgent)gameObject.GetComponent(typeof(UnityEngine.NavMeshAgent))).destination = transform.position;
						isMoving = false;
						mark.transform.position = new UnityEngine.Vector3(1000, 1000, 1000);
						return;
					}
				}
				else
				{
					float num3 = UnityEngine.Vector3.Distance(transform.position, currentTarget.transform.position);
					flag = num3 > 5;
					if (!flag)
					{
						((UnityEngine.NavMeshAgent)gameObject.GetComponent(typeof(UnityEngine.NavMeshAgent))).destination = transform.position;
						isMoving = false;
						mark.transform.position = new UnityEngine.Vector3(1000, 1000, 1000);
						return;
					}
				}
			}
			
			UnityEngine.Vector3 vector = transform.position - vDestination;
			// Arrival counts as within 1.1 units of the raised destination.
			flag = vector.magnitude < 1.1f;
			if (!flag)
				return;
			
			isMoving = false;
			((UnityEngine.NavMeshAgent)gameObject.GetComponent(typeof(UnityEngine.NavMeshAgent))).Stop();
			mark.transform.position = new UnityEngine.Vector3(1000, 1000, 1000);
		}
	}

	public virtual void ShootRay()
	{
		UnityEngine.Ray ray = UnityEngine.Camera.main.ScreenPointToRay(UnityEngine.Input.mousePosition);
		UnityEngine.RaycastHit raycastHit = default(UnityEngine.RaycastHit);
		bool flag = UnityEngine.Physics.Raycast(ray, out raycastHit, float.PositiveInfinity);
		if (flag)
		{
			// The first ray of a press always moves the player. While the button is held, a new
			// point within 1.5 units of the last one clears the attack target, and a farther point
			// moves the player again.
			if (lastHitPoint == UnityEngine.Vector3.zero)
			{
				MoveTo(raycastHit.point);
				lastHitPoint = raycastHit.point;
			}
			else
			{
				UnityEngine.Vector3 vector = lastHitPoint - raycastHit.point;
				if (vector.magnitude <= 1.5f)
				{
					playerAttack.enemyList = null;
					currentTarget = null;
				}
				else
				{
					MoveTo(raycastHit.point);
					lastHitPoint = raycastHit.point;
				}
			}
		}
	}

	public virtual void OnAttacking(bool state)
	{
		// The agent does not rotate the player while attacking, so other code can turn the player
		// toward the target.
		nma.updateRotation = !state;
	}

	public virtual void OnTriggerEnter(UnityEngine.Collider other)
	{
		bool flag = other.gameObject.tag == "Enemy" || other.gameObject.tag == "CastleEnemy" || other.gameObject.tag == "FortressEnemy";
		if (flag)
			playerAttack.canAttack = true;
	}

	public virtual void OnTriggerExit(UnityEngine.Collider other)
	{
		bool flag = other.gameObject.tag == "Enemy" || other.gameObject.tag == "CastleEnemy" || other.gameObject.tag == "FortressEnemy";
		if (flag)
			playerAttack.canAttack = false;
	}

	public virtual void OnCollisionStay(UnityEngine.Collision other)
	{
		bool flag = other.collider.gameObject.tag == "Fortress Block";
		if (flag)
		{
			isMoving = false;
			((UnityEngine.NavMeshAgent)gameObject.GetComponent(typeof(UnityEngine.NavMeshAgent))).Stop();
			mark.transform.position = new UnityEngine.Vector3(1000, 1000, 1000);
			// This runs on every physics step of contact, pushing the player backward along its
			// facing. OnCollisionExit then zeroes the leftover velocity.
			GetComponent<UnityEngine.Rigidbody>().AddForce(-transform.forward * 10000);
		}
	}

	public virtual void OnCollisionExit(UnityEngine.Collision other)
	{
		bool flag = other.collider != null && other.collider.gameObject.tag == "Fortress Block";
		if (flag)
			GetComponent<UnityEngine.Rigidbody>().velocity = UnityEngine.Vector3.zero;
	}

	public virtual void OnUseSpell(bool state)
	{
		onUseSpell = state;
	}

	public virtual bool GetOnUseSpell()
	{
		return onUseSpell;
	}

	public virtual void StopNavMeshAgent()
	{
		// Stops the agent by sending it to the current position without calling Stop, and hides no
		// marker.
		nma.destination = transform.position;
		isMoving = false;
	}

	public virtual void Main()
	{
	}
}
