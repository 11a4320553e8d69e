/*
 * Moves this object toward a target point, speeding up while the target is farther than the slow
 * distance and slowing down once it is within it, with the speed clamped between fractions of a
 * full velocity. SetupMotor sets the full velocity and the rates, and Go sets the target and the
 * speed limits. MotionLoop then advances one step each time it is called, scaling by
 * Time.deltaTime. When pivotObj is set, arrival is measured from the pivot, and the object is
 * placed so that it keeps its offset from the pivot point as that point moves toward the target.
 */
using UnityEngine;

public class MotionController : BaseObject
{
	[HideInInspector]public Transform pivotObj;

	float _fullVel,
		  _acceleration,
		  _deceleration,
		  _mbDistance;
	
	Vector2 _mbPosition, 
			_mbLastDirection;
	
	bool _isMoving;
	
	Vector2 _goTarget, 
			_goDirection;
	
	float _deltaVel,
		  _maxVelLimit,
		  _minVelLimit,
		  _slowDistance;

	public bool isMoving {
		get {
			return _isMoving;
		}
	}

	public Vector2 goPoint {
		get {
			return _goTarget;
		}
	}
	
	public Vector2 goDirection {
		get {
			return _goDirection;
		}
	}

	public float speed {
		get {
			return _deltaVel;
		}
		set {
			_deltaVel = value;
		}
	}

	public Vector2 pivotPosition2d {
		get {
			return Geom.V2(pivotObj.position);
		}
	}

	/// <summary>
	/// Call this before Go, because Go computes its speed limits from _fullVel.
	/// </summary>
	public void SetupMotor(float fullVel, float acceleration, float deceleration)
	{
		_fullVel = fullVel;
		_acceleration = acceleration;
		_deceleration = deceleration;
	}
	
	/// <summary>
	/// Example: fullVel 10, minVelRatio 0.2 and maxVelRatio 1 give limits of 2 and 10. Leaving
	/// firstVelRatio at -1 keeps the current speed instead of resetting it.
	/// </summary>
	public void Go(Vector2 target, float slowDistance, float minVelRatio, float maxVelRatio, float firstVelRatio = -1)
	{
		_isMoving = true;
		_goTarget = target;
		_slowDistance = slowDistance;
		_minVelLimit = _fullVel * minVelRatio;
		_maxVelLimit = _fullVel * maxVelRatio;
		_goDirection = (target - this.position2d).normalized;

		if(firstVelRatio != -1)
			_deltaVel = _fullVel * firstVelRatio;
	}
	
	public void MotionLoop()
	{
		if(_isMoving)
		{
			float dist;

			if(pivotObj != null)
				dist = Vector2.Distance(_goTarget, pivotPosition2d);
			else
				dist = Vector2.Distance(_goTarget, position2d);

			// Motion ends within 0.2 units of the target, and the speed is then reset to zero.
			_isMoving = dist > 0.2f;
		
			if(_isMoving == false)
			{
				_deltaVel = 0;
				return;
			}

			// The direction is recomputed every step from the object's own position, even when
			// distance is measured from the pivot.
			_goDirection = (_goTarget - this.position2d).normalized;
			
			if(dist > _slowDistance)
				this.move_acc();
			else 
				this.move_dec();
		}
	}
	
	/// <summary>
	/// Moves the pivot point moveDistance toward _goTarget and subtracts the old pivot-minus-object
	/// offset, so the object keeps the same offset from the moved point.
	/// </summary>
	public void SetPositionAsPivot(float moveDistance)
	{		
		Vector2 pivotPosition = this.pivotPosition2d, 
				objPosition = this.position2d;
		
		this._mbPosition = Geom.MovePoint(pivotPosition, _goTarget, moveDistance);
		this._mbLastDirection = (pivotPosition - objPosition).normalized;
		this._mbDistance = Vector2.Distance(pivotPosition, objPosition);
		this.position2d = _mbPosition - _mbLastDirection * _mbDistance;
	}
	
	public void Stop() 
	{
		_deltaVel = 0;
		_isMoving = false;
	}

	void move_acc()
	{
		_deltaVel += _acceleration * Time.deltaTime;
		
		if(_deltaVel > _maxVelLimit)
			_deltaVel = _maxVelLimit;
		
		if(pivotObj == null)
			this.position2d += _goDirection * _deltaVel * Time.deltaTime;
		else
			this.SetPositionAsPivot(_deltaVel * Time.deltaTime);
	}

	void move_dec()
	{
		// The speed is floored at _minVelLimit, so inside the slow distance it never drops below
		// the minimum.
		_deltaVel -= _deceleration * Time.deltaTime;
		
		if(_deltaVel < _minVelLimit) 
			_deltaVel = _minVelLimit;

		if(pivotObj == null)
			this.position2d += _goDirection * _deltaVel * Time.deltaTime;
		else
			this.SetPositionAsPivot(_deltaVel * Time.deltaTime);
	}
}
