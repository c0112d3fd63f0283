/*
 * Base enemy behaviour built on Unit. Awake caches the objects tagged Player and MainCamera. Each
 * frame, DecisionAction runs only while decision is Action, and it is forced to None once death is
 * set. Subclasses override AutoDecision to choose a move and DecisionAction to carry it out frame
 * by frame, using the shared distance, facing, movement and attack-timer helpers. Facing lives in
 * isFacingRight and is applied as a 180 degree Y rotation, so every change to the flag must be
 * followed by ResetDirection.
 */
using UnityEngine;

public class AI : Unit
{
	[Header("Attack")]
	public float[] attackSpeed;

	public float[] attackTimer;
	
	[Header("Enemy")]
	public GameObject[] itemArray;

	protected Vector2 initPosition;
	protected GameObject AlertTarget;
	protected GameObject MainCamera;

	private readonly float startingRange = 25f;

	[Header("Boss")]
	protected int currentState;

	protected int state1Step;
	protected int state2Step;
	protected int state3Step;

	public override void Awake()
	{
		base.Awake();

		AlertTarget = GameObject.FindGameObjectWithTag("Player");
		MainCamera = GameObject.FindGameObjectWithTag("MainCamera");
	}

	public override void Start()
	{
		base.Start();

		ResetDirection();
	}

	public virtual void Update()
	{
		// Clearing the decision first keeps a dead unit from running DecisionAction in this frame.
		if (death)
		{
			decision = Decision.None;
		}

		if (decision == Decision.Action)
		{
			DecisionAction();
		}
	}

	public virtual void AutoDecision()
	{
		
	}

	public virtual void DecisionAction()
	{

	}

	protected void GetInitPosition()
	{
		initPosition = new Vector2(transform.position.x, transform.position.y);
	}

	protected void GetShootComponent()
	{
		shoot = GetComponent<Shoot>();
	}

	/// <summary>
	/// Counts attackTimer[0] down by frame time and clamps it to exactly 0, so callers can test
	/// readiness with == 0; AttackTimer2 does the same for slots 0 and 1.
	/// </summary>
	protected void AttackTimer1()
	{
		if (attackTimer[0] > 0)
		{
			attackTimer[0] -= Time.deltaTime;
		}
		else
		{
			attackTimer[0] = 0;
		}
	}

	protected void AttackTimer2()
	{
		if (attackTimer[0] > 0)
		{
			attackTimer[0] -= Time.deltaTime;
		}
		else
		{
			attackTimer[0] = 0;
		}

		if (attackTimer[1] > 0)
		{
			attackTimer[1] -= Time.deltaTime;
		}
		else
		{
			attackTimer[1] = 0;
		}
	}


//Range
	protected float DistanceXY(Vector2 vector2)
	{
		return Vector2.Distance(vector2, transform.position);
	}

	protected float DistanceX(Vector2 vector2)
	{
		return Mathf.Abs(vector2.x - transform.position.x);
	}

	protected float DistanceY(Vector2 vector2)
	{
		return Mathf.Abs(vector2.y - transform.position.y);
	}

	/// <summary>
	/// True only when the unit is under 14 units horizontally and 9 vertically from the camera, and
	/// under startingRange (25) from the player; the non-short-circuit &amp; evaluates every
	/// distance.
	/// </summary>
	protected bool StartingCondition()
	{
		bool nearCameraX = DistanceX(MainCamera.transform.position) < 14;
		bool nearCameraY = DistanceY(MainCamera.transform.position) < 9;

		bool nearPlayer = DistanceXY(AlertTarget.transform.position) < startingRange;

		return nearCameraX & nearCameraY & nearPlayer;
	}


//about
	public override void Death()
	{
		base.Death();

		GetComponent<BoxCollider2D>().enabled = false;
		GetComponent<Damager>().able = false;

		// Integer Random.Range excludes the upper bound, so every slot can be picked, and a null
		// slot means nothing drops.
		GameObject droppedItem = itemArray[Random.Range(0, itemArray.Length)];

		if (droppedItem != null)
		{
			Instantiate(droppedItem, gameObject.transform.position, Quaternion.identity);
		}
	}

	protected void MoveTowardsVector2(Vector2 vector2, float mult)
	{
		transform.position = Vector2.MoveTowards(transform.position, vector2, Time.deltaTime * moveSpeed * mult);
	}

	protected void LookAtVector2(Vector2 vector2)
	{
		// At equal x the first branch wins, so the unit faces right.
		if (vector2.x >= transform.position.x)
		{
			isFacingRight = true;
		}
		else if (vector2.x <= transform.position.x)
		{
			isFacingRight = false;
		}

		ResetDirection();
	}

	protected void LookAtTarget(GameObject target)
	{
		if (target.transform.position.x >= transform.position.x)
		{
			isFacingRight = true;
		}
		else if (target.transform.position.x <= transform.position.x)
		{
			isFacingRight = false;
		}

		ResetDirection();
	}

	protected void ResetDirection()
	{
		if (isFacingRight)
		{
			transform.rotation = Quaternion.Euler(new Vector3(0f, 0f, 0f));
		}
		else
		{
			transform.rotation = Quaternion.Euler(new Vector3(0f, 180f, 0f));
		}
	}

	protected void Turnaround()
	{
		isFacingRight = !isFacingRight;
		ResetDirection();
	}

	protected void Shoot(int gun, GameObject Target)
	{
		shoot.StartShoot(gun, isFacingRight, Target);
	}
}
