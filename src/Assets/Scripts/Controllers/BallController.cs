using UnityEngine;
using System.Collections.Generic;

public class BallController : BaseObject
{
    public AudioClip clipShot;
    public float radius = 0.11f;

    [HideInInspector]
    public Rigidbody mRigidbody;
    [HideInInspector]
    public Transform skin;

    // a wall player has touched the ball in this shot
    [HideInInspector]
    public bool playerCollision;

    AudioSource _audio;
    List<Vector3> _shotPoints;
    float _shotSpeed, _shotTime, _travel;
    Vector3 _velocity;

    // the match ball: a copy of the prefab (a Rigidbody, an AudioSource, the "skin" child with its Renderer)
    public static BallController Create(GameObject obj, int skinId)
    {
        BallController ball = Instantiate(obj).GetComponent<BallController>();
        ball.SetSkinTexture(skinId);
        // players and the controller reach the ball through GameController.current.ball
        GameController.current.ball = ball;
        return ball;
    }

    void Awake()
    {
        Initialize();
    }

    public override void Initialize()
    {
        base.Initialize();
        mRigidbody = GetComponent<Rigidbody>();
        skin = transform.Find("skin");
        _audio = GetComponent<AudioSource>();

        // added when the prefab lacks one, so PlaySound always has a source
        if (_audio == null)
            _audio = gameObject.AddComponent<AudioSource>();
    }

    public float speed
    {
        // a kinematic ball counts as still, whatever its stored velocity
        get { return mRigidbody.isKinematic ? 0 : mRigidbody.velocity.magnitude; }
    }

    public Vector3 direction
    {
        get { return mRigidbody.velocity.normalized; }
    }

    // at rest on the ground
    public void ResetState(Vector2 pos)
    {
        _shotPoints = null;
        playerCollision = false;
        // kinematic: physics leaves the ball alone until the next Shot
        mRigidbody.isKinematic = true;
        mRigidbody.velocity = Vector3.zero;
        // the radius as height puts the ball's bottom on the ground
        position = Geom.V3(pos, radius);
    }

    // the ball flies along the points at the speed, then goes on under physics
    public void Shot(List<Vector3> points, float speed)
    {
        _shotPoints = points;
        _shotSpeed = speed;
        // Update skips the frame of the shot, which FlightLoop below has already stepped
        _shotTime = Time.time;
        _travel = 0;
        mRigidbody.isKinematic = false;
        // gravity stays off while the path is followed; FlightLoop turns it on when the path ends
        mRigidbody.useGravity = false;
        // _velocity mirrors the set velocity, so FlightLoop can tell when a collision changed it
        mRigidbody.velocity = _velocity = Vector3.zero;
        PlaySound(clipShot);
        FlightLoop();
        UpdateSkinDirection();
    }

    void Update()
    {
        if (_shotPoints != null && Time.time > _shotTime)
            FlightLoop();
    }

    // each frame the velocity that brings the ball to its next place on the path; a touch (a caught ball or a changed velocity) ends the path
    void FlightLoop()
    {
        if (!mRigidbody.isKinematic && mRigidbody.velocity == _velocity)
        {
            _travel += _shotSpeed * Time.deltaTime;
            float dist = _travel;

            // walks the segments, taking each one's length off the travelled distance until it
            // falls inside one
            for (int i = 1; i < _shotPoints.Count; i++)
            {
                float length = Vector3.Distance(_shotPoints[i - 1], _shotPoints[i]);

                if (dist <= length)
                {
                    // the velocity that lands the ball on the path point in one frame: 0.5 m ahead
                    // at 0.02 s per frame gives 25 m/s
                    mRigidbody.velocity = _velocity = (Vector3.Lerp(_shotPoints[i - 1], _shotPoints[i], dist / length) - position) / Time.deltaTime;
                    return;
                }

                dist -= length;
            }

            // past the last point the ball keeps the last segment's way at the shot speed; the
            // path needs at least two points
            mRigidbody.velocity = (_shotPoints[_shotPoints.Count - 1] - _shotPoints[_shotPoints.Count - 2]).normalized * _shotSpeed;
        }

        _shotPoints = null;
        mRigidbody.useGravity = true;
    }

    public void SetSkinTexture(int id)
    {
        skin.GetComponent<Renderer>().material.mainTexture = DataFile.LoadResTexture("textures/ball_" + id);
    }

    // the skin turns to the way the ball goes
    public void UpdateSkinDirection()
    {
        // a still ball has no direction to face
        if (direction != Vector3.zero)
            skin.rotation = Quaternion.LookRotation(direction);
    }

    public void PlaySound(AudioClip clip, bool loop = false)
    {
        // one source per ball: a new clip cuts off the one playing
        _audio.clip = clip;
        _audio.loop = loop;
        _audio.Play();
    }
}
