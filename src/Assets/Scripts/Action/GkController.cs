/*
 * Drives a goalkeeper that reacts to a shot. Run takes the shot's path points, finds where the
 * last segment crosses the keeper's plane, and arms _isReady. Each LateUpdate, only on the
 * instance held in current, the keeper checks for ball contact, picks SaveLoop or ReverseJumpLoop,
 * steps motion and animation, pins a caught ball to a hand and updates the head look target.
 * _action moves from none to stepping to attack, and once it is attack no further save decisions
 * run. ResetState clears this per-shot state and SetCurrent switches which instance is active.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class GkController : BasePlayerController
{
	/// <summary>
	/// The single active keeper; LateUpdate returns at once on any other instance.
	/// </summary>
	public static GkController current;
	
	Area2D _selArea;
	
	/// <summary>
	/// Set once after a roll or dive animation ends with the keeper stopped, so that the follow-up
	/// Go step runs only once until ResetState.
	/// </summary>
	bool _turn;
	/// <summary>
	/// True once a catching animation touched the ball; from then the ball is kinematic, is pinned
	/// to _controlObj every frame, and CollisionLoop stops testing.
	/// </summary>
	bool _ballControlOk;
	
	Transform _controlObj;
	
	/// <summary>
	/// Time of the last registered touch; CollisionLoop ignores contacts for 0.2 s after it.
	/// </summary>
	float _collisionTime;
	bool _isReady;
	bool _reverseJump;

	float _shotSpeed;
	/// <summary>
	/// Point where the shot ray meets the keeper's plane, lowered by the ball radius, or
	/// Vector3.zero when the ray misses.
	/// </summary>
	Vector3 _shotTarget;
	Vector2 _shotTarget2d;

	GkAction _action;
	//---------------------------------------------------------------------

	public static void SetCurrent(GkController controller)
	{
		// The previous keeper is stopped, its animator is disabled and it is moved to the origin,
		// so only the new keeper animates.
		if(current != null)
		{
			current.Stop();
			current.mAnimator.enabled = false;
			current.position = Vector3.zero;
		}

		current = controller;
		current.mAnimator.enabled = true;
	}

	void Awake()
	{
		this.Initialize();
	}

	void Start() 
	{
		// The first SetupMotor argument is 7 when player.data.mevki is MainPos.G and 5.5
		// otherwise; the other two are the same.
		if(player.data.mevki == MainPos.G)
			SetupMotor(7f, 15f, 10f);
		else
			SetupMotor(5.5f, 15f, 10f);

		// In the 2D plane, forward is -x and left is -y; GetClosestPointOnGoal uses forward as its
		// plane normal.
		forward = Vector2.left;
		back = Vector2.right;
		left = Vector2.down;
		right = Vector2.up;
	}

	/// <summary>
	/// Call before each shot: clears the decision flags and the selected area, stops motion,
	/// restarts the "start" animation and faces the ball.
	/// </summary>
	public void ResetState(Vector2 startPosition)
	{
		_turn = false;
		_isReady = false;
		_ballControlOk = false;
		_selArea = null;
		_action = GkAction.none;

		Stop();
		this.mAnimator.enabled = true;
		this.mAnimator.SetBool("hazir", false);
		this.mAnimator.SetBool("uzuntu 1", false);
		this.mAnimator.SetBool("uzuntu 2", false);
		this.PlayAnim("start", 0);
		this.position2d = startPosition;
		this.LookAt(ball.position2d);
	}

	public void SadnessAnim()
	{
		mAnimator.SetBool("uzuntu "+Geom.Randomize(1, 3), true);
	}

	public void ReadyAnim()
	{
		this.mAnimator.SetBool("hazir", true);
	}

	public void SelectArea(Area2D area)
	{
		_selArea = area;
	}
	
	void LateUpdate()
	{
		// Only the current keeper updates.
		if(current != this) return;

		CollisionLoop();

		if(_isReady && _action != GkAction.attack)
		{
			// On a penalty shot by the pc side: with no area selected, the keeper saves only when
			// the target lies in Area.goalMiddle; with an area selected, it saves inside the area
			// and reverse-jumps outside it. With no area and a target outside goalMiddle, neither
			// loop runs.
			if(Game.mode == GameMode.penalty
				&& GameController.current.shooter == Shooter.pc)
			{
				if(_selArea == null && Area.goalMiddle.In(_shotTarget)
					|| _selArea != null && _selArea.In(_shotTarget))
				{
					SaveLoop();
				}
				else if(_selArea != null && !_selArea.In(_shotTarget))
				{
					ReverseJumpLoop();
				}
			}
			else if(!_reverseJump)
			{
				SaveLoop();
			}
			else
			{
				ReverseJumpLoop();
			}
		}

		MotionLoop();
		AnimLoop();

		// After a roll or dive, once the keeper stops, one further Go along goDirection runs.
		if(!_turn && !isMoving)
		{
			if(IsCurrentAnim("k_sol_yuvarlanma", "k_sag_yuvarlanma", "k_plonjon_sol", "k_plonjon_sag"))
			{
				_turn = true;
				Go(position2d + goDirection, 0f, 1f, 1f, -1f);
			}
		}

		if(_ballControlOk)
		{
			// The hold point is taken in the hand's local space; y is clamped so the ball's centre
			// never drops below one radius.
			Vector3 target = _controlObj.TransformPoint(_handHoldPoint);

			if(target.y < ball.radius)
				target.y = ball.radius;

			ball.position = target;
			ball.skin.position = target;
		}

		HeadLookLoop();
	}

	void CollisionLoop()
	{	
		// Tests only while shooting, while no ball is held, and more than 0.2 s after the last
		// touch.
		if(!_ballControlOk && GameController.current.state == ShotState.shooting 
			&& Time.time > _collisionTime + 0.2f)
		{
			Transform touchedObj = GetTouchedBone(ball.transform);
			
			if(touchedObj != null) 
			{
				_collisionTime = Time.time;
				OnTouchBall(touchedObj);
				Debug.Log("Ball touch > "+touchedObj.name);
			}
		}
	}

	/// <summary>
	/// Each touch counts in saved, deflections included. A touch during a catching animation holds
	/// the ball; any other touch deflects it.
	/// </summary>
	void OnTouchBall(Transform obj)
	{
		this.saved++;

		if(GameController.current is GameController1)
		{
			if(GameController.current.state == ShotState.shooting)
				PlayerController.current.SadnessAnim();

			if(GameController.current.state == ShotState.shooting 
				&& GameController.current.lastClip != (GameController.current as GameController1).clipEffectiveShot)
			{
				GameController.current.PlaySound((GameController.current as GameController1).clipEffectiveShot, false);
			}
		}
		
		if(IsCurrentAnim("k_top_al_2", "k_top_al_3", "k_top_al_4", 
		                 "k_top_al_sol_yer", "k_top_al_sag_yer", 
		                 "k_plonjon_sol", "k_plonjon_sag"))
		{
			_ballControlOk = true;
				
			// The hand nearer the ball holds it.
			if(ball.Distance(lhand.position) > ball.Distance(rhand.position))
				_controlObj = rhand;
			else
				_controlObj = lhand;

			ball.mRigidbody.isKinematic = true;
		}
		else
		{
			if(ball.speed > 10)
				ball.PlaySound(ball.clipShot, false);

			// Deflection: the reversed ball direction plus the keeper's move direction (look
			// direction when standing), normalized. Example: ball direction (-1,0,0), move
			// (0,1,0), giving (0.707,0.707,0); speed 20 leaves at 6, and speed 10 would give 3,
			// which is raised to 5.
			Vector3 direction = Geom.V3(goDirection, 0f);
			
			if(direction == Vector3.zero)
				direction = lookDirection;
			
			Vector3 newDirection = (-ball.direction + direction).normalized;
			float newSpeed = ball.speed * 0.3f;

			if(newSpeed < 5) newSpeed = 5;

			ball.mRigidbody.velocity = newDirection * newSpeed;
			ball.UpdateSkinDirection();
		}
	}
	
	void AnimLoop()
	{
		// Uses the ShotState order: any state from Out onward counts.
		if(GameController.current.state >= ShotState.Out 
		   && IsCurrentAnim("start", "ready"))
		{
			PlayAnim("idle", 0);
		}
		else if(this._action != GkAction.attack && !isMoving
		&& IsCurrentAnim("yurume_sol_yan_eyik", "yurume_sag_yan_eyik"))
		{
			PlayAnim("idle", 0);
		}
		
		// _lookTarget is set to Vector3.zero in these cases; it is the camera when holding the
		// ball in idle, and the ball otherwise.
		if(_action == GkAction.attack && !IsCurrentAnim("start", "ready", "idle"))
		{
			_lookTarget = Vector3.zero;
		}
		else if(IsCurrentAnim("uzuntu_1", "uzuntu_2", "k_sol_yuvarlanma", "k_sag_yuvarlanma"))
		{
			_lookTarget = Vector3.zero;
		}
		else if(lfoot.position.y > 0.25f && rfoot.position.y > 0.25f)
		{
			_lookTarget = Vector3.zero;
		}
		else if(_ballControlOk && IsCurrentAnim("idle"))
		{
			_lookTarget = cam.position;
		}
		else if(_ballControlOk)
		{
			_lookTarget = Vector3.zero;
		}
		else
		{
			_lookTarget = ball.position;
		}
	}

	/// <summary>
	/// shotPoints needs at least two entries; only the last segment sets the shot direction. In
	/// penalty mode ReadyAnim fires after 0.6 s.
	/// </summary>
	public void Run(List<Vector3> shotPoints, float shotSpeed)
	{
		_isReady = true;
		_shotSpeed = shotSpeed;
		_shotTarget = GetClosestPointOnGoal(shotPoints[shotPoints.Count - 2], (shotPoints[shotPoints.Count - 1] - shotPoints[shotPoints.Count - 2]).normalized);
		_shotTarget2d = Geom.V2(_shotTarget);
		_reverseJump = false;

		// A reverse jump is chosen only on a human penalty: when Geom.Randomize(0, 100) is below
		// 40 on easy or below 30 on hard, and never on other levels.
		if(Game.mode == GameMode.penalty && GameController.current.shooter == Shooter.human)
		{
			if(Settings.current.gameLevel == GameLevel.easy)
			{
				_reverseJump = Geom.Randomize(0, 100) < 40;
			}
			else if(Settings.current.gameLevel == GameLevel.hard)
			{
				_reverseJump = Geom.Randomize(0, 100) < 30;
			}
		}

		if(Game.mode == GameMode.penalty)
			Invoke("ReadyAnim", 0.6f);
	}

	/// <summary>
	/// Chooses an animation by distance and target height, then replaces '@' by the turn side. A
	/// close target (under 0.5) allows a 0.5 move; a far one allows 2.5, or 1.5 for a keeper that
	/// is not MainPos.G. Example: a G keeper 2 from a target at height 1.2 gets "k_ziplama_@_3_2"
	/// and, since 2 &lt; 2.5, goes to the full target.
	/// </summary>
	void StartJumpAction(Vector3 target)
	{
		string anim = string.Empty;
		float moved = 0, 
		pad = 0;

		Vector2 lookDir = forward;
		float height = target.y;
		Vector2 target2d = Geom.V2(target);
		float dist = Distance(target2d);
		int turnDirection = Geom.GetTurnDirection(lookDirection2d, (target2d - position2d).normalized);

		if(dist < 0.5f)
		{
			moved = 0.5f;
			lookDir = (ball.position2d - position2d).normalized;

			if(height < 0.7f)
			{
				anim = "k_top_al_@_yer";
			} 
			else if(height < 1.5f)
			{
				anim = "k_top_al_2";
			} 
			else if(height < 2f)
			{
				pad = 0.5f;
				anim = "k_plonjon_@";
			} 
			else if(height < 2.3f && dist < 0.3f)
			{
				pad = 0.5f;
				anim = "k_top_al_4";
			} 
			else
			{
				pad = 0.5f;
				anim = "k_top_cel_@_hav_2";
			}
		}
		else
		{
			moved = 2.5f;

			if(player.data.mevki != MainPos.G)
				moved = 1.5f;

			if(height < 0.7f && dist < 1.5f)
			{
				anim = "k_top_al_@_yer";
			}
			else if(height < 1.4f && dist < 1.5f)
			{
				anim = "k_top_cel_@_hav";
			}
			else if(height > 1.8f && height < 3f && dist < 1.5f)
			{
				anim = "k_top_cel_@_hav_2";
			}
			else if (height < 1f)
			{
				anim = "k_ziplama_@_3_1";
			} 
			else if(height < 1.5f)
			{
				anim = "k_ziplama_@_3_2";
			}
			else
			{
				anim = "k_ziplama_@_3_3";
			}
		}

		if(turnDirection == Geom.left)
			anim = anim.Replace("@", "sol");
		else
			anim = anim.Replace("@", "sag");

		// The move is cut to the allowed length.
		if(dist > moved)
			target2d = Geom.MovePoint(position2d, target2d, moved);

		// High catches are pushed by pad along forward, toward -x.
		if(pad > 0)
			target2d += forward * pad;
		
		this.PlayAnim(anim);
		this.lookDirection2d = lookDir;
		this.Go(target2d, 0f, 1f, 1f);

		Debug.Log("kaleci hedef H : "+height);
	}

	void StartReverseJumpAction(Vector3 target)
	{
		string anim = string.Empty;
		float height = target.y;
		float pad = 0;
		Vector2 target2d = Geom.V2(target);
		// The turn side is flipped, so the dive goes to the other side from the shot.
		int turnDirection = Geom.GetTurnDirection(lookDirection2d, (target2d - position2d).normalized) * -1;

		// When Geom.Randomize(0, 10) is below 4, the lower animations are used with a pad of 0.75;
		// otherwise the jump animations are used with a pad of 1.5. MovePoint is given the negated
		// pad.
		if(Geom.Randomize(0, 10) < 4)
		{
			pad = 0.75f;

			if(height < 1.2f)
				anim = "k_top_al_@_yer";
			else
				anim = "k_top_cel_@_hav";
		}
		else
		{
			pad = 1.5f;

			if(height < 1.2f)
				anim = "k_ziplama_@_3_1";
			else
				anim = "k_ziplama_@_3_2";
		}

		if(turnDirection == Geom.left)
			anim = anim.Replace("@", "sol");
		else
			anim = anim.Replace("@", "sag");
	
		target2d = Geom.MovePoint(position2d, target2d, -pad);

		this.PlayAnim(anim);
		this.Go(target2d, 0f, 1f, 1f);
	}

	Vector3 GetClosestPointOnGoal(Vector3 shotPoint, Vector3 shotDirection)
	{
		float distance = 0f;
		Ray ray = new Ray(shotPoint, shotDirection);
		
		// The plane passes through the keeper with the forward normal. Plane.Raycast fails when
		// the ray runs parallel to the plane or points away from it.
		if(new Plane(Geom.V3(forward, 0f), Geom.V3(position2d, 0f)).Raycast(ray, out distance))
		{
			Vector3 point = ray.GetPoint(distance);
			point.y -= ball.radius;
			return point;
		}
		
		return Vector3.zero;
	}

	void SaveLoop()
	{
		if(GameController.current.state != ShotState.shooting)
			return;

		// A jump is started only for targets below 4 high and within 4.25 of goalCenter. It fires
		// when the keeper is within 0.5 and the ball is within 0.2 s, or when the keeper is within
		// 3.2 but farther than 8 units times the ball's arrival time. Example: ball 5 away at
		// speed 20 gives 0.25 s and 2 units, so a keeper 2.5 away jumps.
		if(_shotTarget.y < 4f && Vector2.Distance(Points.goalCenter, _shotTarget2d) < 4.25f)
		{
			float distGkToTarget = Distance(_shotTarget2d);
			float distBallToTarget = ball.Distance(_shotTarget2d);
			float timeBallArrive = distBallToTarget / ball.speed;

			if((distGkToTarget < 0.5f && distBallToTarget < ball.speed * 2/10) 
			   || (distGkToTarget < 3.2f && distGkToTarget > 8f * timeBallArrive))
			{		
				_action = GkAction.attack;
				this.StartJumpAction(_shotTarget);

				if(GameController.current is GameController1)
				{
					Menu_Oyun.current.ShowGlove(false);
				}
			}
		}

		// Stepping happens once per shot. A target over 4 from centre gets a 1.5 step toward it;
		// one between 3 and 4 is pulled to 3 from centre while x is kept. The keeper walks only if
		// more than 0.25 away.
		if(_action == GkAction.none)
		{
			_action = GkAction.stepping;

			Vector2 target2d = _shotTarget2d;

			if(Vector2.Distance(Points.goalCenter, _shotTarget2d) > 4f)
				target2d = Geom.MovePoint(position2d, _shotTarget2d, 1.5f);
			else if(Vector2.Distance(Points.goalCenter, _shotTarget2d) > 3f)
			{
				target2d = Geom.MovePoint(Points.goalCenter, _shotTarget2d, 3f);
				target2d.x = position2d.x;
			}

			if(Distance(target2d) > 0.25f)
			{
				LookAt(ball.position2d);
				Go(target2d, 0f, 0.8f, 0.8f, 0f);

				int dir = Geom.GetTurnDirection(lookDirection2d, goDirection);

				if(dir == Geom.left)
					PlayAnim("yurume_sol_yan_eyik");
				else
					PlayAnim("yurume_sag_yan_eyik");
			}
		}
	}

	void ReverseJumpLoop()
	{
		if(GameController.current.state != ShotState.shooting)
			return;

		// Commits at once; setting attack stops further loop calls in LateUpdate.
		_action = GkAction.attack;
		StartReverseJumpAction(_shotTarget);

		if(GameController.current is GameController1)
		{
			Menu_Oyun.current.ShowGlove(false);
		}
	}
}
