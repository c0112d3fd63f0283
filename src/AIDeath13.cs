/*
 * Runs a three-phase boss chosen by health. Above 64 it loops four waypoints; from 33 to 64 it
 * walks and teleports around state-2 points 1 to 6 while launching path-following bullets; at 32
 * or below it circles the state-3 points, firing side gunners and dropping clouds. AutoDecision
 * makes each phase change once, guarded by currentState, and picks the starting waypoint.
 * DecisionAction moves along that phase's route, and Update fires the steady shot and the clouds.
 * flyingBullet0 links the phases, because entering phase 3 destroys the last phase-2 bullet.
 */
using UnityEngine;

public class AIDeath13 : AI
{
	[Header("Death13")]
	public Animator[] parts;
	/// <summary>
	/// Indexed by state1Step, which cycles 0, 1, 2, 3 and then wraps, so these four slots make up
	/// the phase-1 loop.
	/// </summary>
	public Transform[] state1Points = new Transform[4];
	public GameObject bullet0;
	/// <summary>
	/// Holds only the most recent phase-2 bullet; each new shot overwrites the reference, so phase
	/// 3 can destroy just that one.
	/// </summary>
	private GameObject flyingBullet0;
	/// <summary>
	/// Index 0 is the point the boss faces on each arrival, and indices 1 to 6 form the phase-2
	/// route, so at least seven entries are required.
	/// </summary>
	public Transform[] state2Points;
	public Animator cloudBoss;
	public GameObject sickle;
	/// <summary>
	/// Same layout as state2Points: 0 is the facing point and 1 to 6 the loop, walked at speed 1.5.
	/// </summary>
	public Transform[] state3Points;

	#region Gunner
	/// <summary>
	/// Flipped before each gunner volley, so the first volley, starting from true, uses the
	/// right-hand gunners 2 or 3.
	/// </summary>
	private bool bullet0ShootPointLeft = true;
	public Shoot[] death13Gunner = new Shoot [4];
	#endregion

	#region Cloud
	public GameObject death13Cloud;
	/// <summary>
	/// Alternates the cloud spawn between cloudShootPoint[0] and [1] on each phase-3 cloud.
	/// </summary>
	private bool death13CloudPointLeft = true;
	public Transform[] cloudShootPoint;
	#endregion

	public override void Awake()
	{
		base.Awake();
		GetShootComponent();
	}
	public override void Update()
	{
		base.Update();
		// A dead boss neither shoots nor spawns clouds.
		if (death) return;
		AttackTimer2();
		// The primary shot runs in every phase; clouds are added only in phase 3, on their own
		// timer.
		if (attackTimer[0] == 0) { attackTimer[0] = attackSpeed[0]; Shoot(0, AlertTarget); }
		if (currentState == 3 && attackTimer[1] == 0)
		{
			attackTimer[1] = attackSpeed[1];
			if (death13CloudPointLeft) Instantiate(death13Cloud, cloudShootPoint[0].position, Quaternion.identity);
			else Instantiate(death13Cloud, cloudShootPoint[1].position, Quaternion.identity);
			death13CloudPointLeft = !death13CloudPointLeft;
		}
	}
	public override void AutoDecision()
	{
		base.AutoDecision();
		decision = Decision.Action;
		// Phase bands: above 64 is phase 1, 33 to 64 is phase 2, and 32 or below is phase 3.
		if (CurrentHealth > 64)
		{
			if (currentState != 1) currentState = 1;
			LookAtTarget(AlertTarget);
		}
		else if (CurrentHealth > 32 && CurrentHealth <= 64)
		{
			// Runs once on entering phase 2. It plays the first part's death, hides the sickle and
			// starts the route at whichever of points 1 and 4 is nearer on x. Example: boss x 0,
			// point 1 x -3 and point 4 x 5 give 3 < 5, so state2Step is 1; equal distances pick 4.
			if (currentState != 2)
			{
				parts[0].SetTrigger("Death");
				sickle.SetActive(false);
				float toPoint1 = Mathf.Abs(transform.position.x - state2Points[1].transform.position.x);
				float toPoint4 = Mathf.Abs(transform.position.x - state2Points[4].transform.position.x);
				if (toPoint1 < toPoint4) state2Step = 1;
				else state2Step = 4;
				currentState = 2;
			}
		}
		else
		{
			// Runs once on entering phase 3. It retires the second part, starts the cloud boss and
			// removes the last phase-2 bullet, then picks the nearer of points 1 and 4 as in phase
			// 2.
			if (currentState != 3)
			{
				parts[1].SetTrigger("Death");
				cloudBoss.SetTrigger("Action");
				Destroy(flyingBullet0);
				float toPoint1 = Mathf.Abs(transform.position.x - state3Points[1].transform.position.x);
				float toPoint4 = Mathf.Abs(transform.position.x - state3Points[4].transform.position.x);
				if (toPoint1 < toPoint4) state3Step = 1;
				else state3Step = 4;
				currentState = 3;
			}
		}
	}
	public override void DecisionAction()
	{
		if (currentState == 1)
		{
			MoveTowardsVector2(state1Points[state1Step].transform.position, 1f);
			// Only exact arrival (distance 0) advances the step, and step 3 wraps to 0.
			if (DistanceXY(state1Points[state1Step].transform.position) == 0)
			{
				if (state1Step == 3) state1Step = 0;
				else state1Step++;
			}
		}
		else if (currentState == 2)
		{
			MoveTowardsVector2(state2Points[state2Step].position, 1f);
			if (DistanceXY(state2Points[state2Step].position) == 0)
			{
				LookAtVector2(state2Points[0].position);
				// Arriving at 1 fires a bullet through the target's position to (point 4 x, point
				// 1 y). Arriving at 2 teleports to 3, which counts as reached on the next call and
				// advances to 4. Arriving at 4 fires through the target to point 1. Arriving at 5
				// teleports to 6, which then resets to 1.
				switch (state2Step)
				{
					case 1:
						state2Step++;
						flyingBullet0 = Instantiate(bullet0, transform.position, Quaternion.identity);
						flyingBullet0.GetComponent<BulletStep>().vector2s[0] = new Vector2(AlertTarget.transform.position.x, AlertTarget.transform.position.y);
						flyingBullet0.GetComponent<BulletStep>().vector2s[1] = new Vector2(state2Points[4].transform.position.x, state2Points[1].transform.position.y);
						// Both waypoints are filled before Action is set, so the bullet starts
						// with its full path.
						flyingBullet0.GetComponent<BulletStep>().Action = true;
						break;
					case 2:
						state2Step++;
						transform.position = state2Points[state2Step].position;
						break;
					case 3:
						state2Step++;
						break;
					case 4:
						state2Step++;
						flyingBullet0 = Instantiate(bullet0, transform.position, Quaternion.identity);
						flyingBullet0.GetComponent<BulletStep>().vector2s[0] = new Vector2(AlertTarget.transform.position.x, AlertTarget.transform.position.y);
						flyingBullet0.GetComponent<BulletStep>().vector2s[1] = new Vector2(state2Points[1].transform.position.x, state2Points[1].transform.position.y);
						flyingBullet0.GetComponent<BulletStep>().Action = true;
						break;
					case 5:
						state2Step++;
						transform.position = state2Points[state2Step].position;
						break;
					case 6:
						state2Step = 1;
						break;
				}
			}
		}
		else if (currentState == 3)
		{
			MoveTowardsVector2(state3Points[state3Step].position, 1.5f);
			if (DistanceXY(state3Points[state3Step].position) == 0)
			{
				LookAtVector2(state3Points[0].position);
				// Steps run 1 to 6 and wrap. A volley fires after reaching point 3 or point 6,
				// when the new step is 4 or 1.
				if (state3Step == 6) state3Step = 1;
				else state3Step++;
				if (state3Step == 1 || state3Step == 4) Death13GunnerStartShoot();
			}
		}
	}
	private void Death13GunnerStartShoot()
	{
		bullet0ShootPointLeft = !bullet0ShootPointLeft;
		// A target above state1Points[0] gets gunner 0 or 2, otherwise gunner 1 or 3, and the side
		// alternates per volley. The left gunners pass true to both StartShoot calls; the right
		// ones pass false for index 0.
		if (AlertTarget.transform.position.y > state1Points[0].transform.position.y)
		{
			if (bullet0ShootPointLeft)
			{
				death13Gunner[0].StartShoot(0, true);
				death13Gunner[0].StartShoot(1, true);
			}
			else
			{
				death13Gunner[2].StartShoot(0, false);
				death13Gunner[2].StartShoot(1, true);
			}
		}
		else
		{
			if (bullet0ShootPointLeft)
			{
				death13Gunner[1].StartShoot(0, true);
				death13Gunner[1].StartShoot(1, true);
			}
			else
			{
				death13Gunner[3].StartShoot(0, false);
				death13Gunner[3].StartShoot(1, true);
			}
		}
	}
}
