/*
 * Drives one footballer's animation and behaviour for set pieces, where a single static current
 * player is the shooter and wall players react around it. ResetState places the player and picks
 * an idle animation. Run starts the run-up, and ShotLoop hands the ball to ball.Shot and
 * GameController once a foot reaches the ball. Wall players watch for ball contact in
 * CollisionLoop and deflect it in OnTouchBall. LateUpdate runs these loops only for the current
 * player and for wall players.
 */
using UnityEngine;
using System.Collections.Generic;

public class PlayerController : BasePlayerController
{
    public static PlayerController current;

    public bool isWallPlayer;

    [HideInInspector]
    public Vector2 playerLPoint;

    [HideInInspector]
    public Vector2 playerRPoint;

    /// <summary>
    /// Stops the previous shooter, disables its animator and moves it to the origin before the new
    /// player's animator is enabled.
    /// </summary>
    public static void SetCurrent(PlayerController controller)
    {
        if (current != null)
        {
            current.Stop();
            current.mAnimator.enabled = false;
            current.position = Vector3.zero;
        }
        current = controller; 
        current.mAnimator.enabled = true;
    }

    float _animDuration;

    bool _isReady = false;

    void Awake()
    {
        Initialize();
    }

    void Start()
    {
        SetupMotor(6f, 10f, 12f);
        forward = Vector2.right;
        back = Vector2.left;
        left = Vector2.up;
        right = Vector2.down;
    }

    /// <summary>
    /// Clears every emotion and wall animator flag, so the states from the last shot do not carry
    /// over. The idle range is wider in penalty mode.
    /// </summary>
    public void ResetState(Vector2 startPosition)
    {
        _isReady = false;
        Stop();

        mAnimator.enabled = true; //animler kesilirse enable=false olabiliyor
        mAnimator.SetBool("sevinme", false);
        mAnimator.SetBool("uzuntu 1", false);
        mAnimator.SetBool("uzuntu 2", false);
        mAnimator.SetBool("baraj 1", false);
        mAnimator.SetBool("baraj 2", false);
        PlayAnim("idle_" + Geom.Randomize(1, Game.mode == GameMode.penalty ? 5 : 3));

        // Only the shooter uses side spots. A point is shifted with Geom.MovePoint by -2 relative
        // to goalCenter, then rotated -45 and 45 degrees about startPosition to give the left and
        // right spots, and one of the two is picked at random.
        if (current == this)
        {
            Vector2 startPos = Geom.MovePoint(startPosition, Points.goalCenter, -2f);
            playerLPoint = Geom.RotatePoint(startPos, startPosition, -45);
            playerRPoint = Geom.RotatePoint(startPos, startPosition, 45);
            position2d = Geom.Randomize(0, 2) == 0 ? playerLPoint : playerRPoint;
        }
        else
        {
            position2d = startPosition;
        }
        LookAt(ball.position2d);
    }

    public void SadnessAnim()
    {
        UpdateAnimDuration();
        mAnimator.SetBool("uzuntu " + Geom.Randomize(1, 3), true);
    }

    public void EnjoyAnim()
    {
        UpdateAnimDuration();
        mAnimator.SetBool("sevinme", true);
    }

    public void WallAnim()
    {
        UpdateAnimDuration();
        mAnimator.SetBool("baraj " + Geom.Randomize(1, 3), true);
        PlayAnim("wall_start");
    }

    public void JumpAnim()
    {
        UpdateAnimDuration();
        PlayAnim("jump_" + Geom.Randomize(1, 3));
    }

    /// <summary>
    /// Gives each reaction a random extra delay, a multiple of 0.15, which AnimLoop adds to its
    /// timing checks.
    /// </summary>
    void UpdateAnimDuration()
    {
        _animDuration = Geom.Randomize(1, 5) * 0.15f;
    }

    void LateUpdate()
    {
        if (!isWallPlayer && current != this)
            return;

        if (isWallPlayer)
        {
            CollisionLoop();
        }
        if (_isReady)
        {
            ShotLoop();
        }
        AnimLoop();
        HeadLookLoop();
    }

    /// <summary>
    /// Wall players look at the ball until shotTime + _animDuration + 2.5 has passed, then at the
    /// shooter. Their wall flags are cleared 1 second after the shot plus the same delay.
    /// </summary>
    void AnimLoop()
    {
        if (isWallPlayer)
        {
            if (IsCurrentAnim("idle_1","wall_start","wall_2","jump_1","jump_2"))
            {
                if (GameController.current.shotTime + _animDuration + 2.5f < Time.time)
                {
                    _lookTarget = current.position;
                }
                else
                {
                    _lookTarget = ball.position;
                }
            }
            else if (IsCurrentAnim("uzuntu_1","uzuntu_2"))
            {
                _lookTarget = Vector3.zero;
            }
            else
            {
                _lookTarget = current.position;
            }
            if (GameController.current.state >= ShotState.shooting && GameController.current.shotTime + _animDuration + 1f < Time.time && IsCurrentAnim("wall_1", "wall_2", "jump_1", "jump_2"))
            {
                mAnimator.SetBool("baraj 1", false);
                mAnimator.SetBool("baraj 2", false);
            }
        }
        else
        {
            if (IsCurrentAnim("run_shot_1_L","run_shot_2_L","run_shot_1_R","run_shot_2_R","uzuntu_1","uzuntu_2","sevinme"))
            {
                _lookTarget = Vector3.zero;
            }
            else if (IsCurrentAnim("idle_1", "idle_2", "idle_3", "idle_4"))
            {
                _lookTarget = Geom.V3(Points.goalCenter);
            }
            else
            {
                _lookTarget = ball.position;
            }
        }
    }

    Vector3 _shotTarget;
    float _shotSpeed;
    List<Vector3> _shotPoints;
    /// <summary>
    /// The last shot point is the target. The L clips are used when the player is farther from
    /// playerLPoint than from playerRPoint. A target height of 1.25 or more selects the second clip
    /// and offsets the look target by 0.6 to the side.
    /// </summary>
    public void Run(List<Vector3> shotPoints, float shotSpeed)
    {
        _isReady = true;
        _shotSpeed = shotSpeed;
        _shotPoints = shotPoints;
        _shotTarget = shotPoints[shotPoints.Count - 1];

        string animName = string.Empty;
        Vector2 lookTarget = ball.position2d;
        if (Distance(playerLPoint) > Distance(playerRPoint))
        {
            if (_shotTarget.y < 1.25f)
            {
                animName = "run_shot_1_L";
            }
            else
            {
                animName = "run_shot_2_L";
                lookTarget += right * 0.6f;
            }
        }
        else
        {            
            if (_shotTarget.y < 1.25f)
            {
                animName = "run_shot_1_R";
            }
            else
            {
                animName = "run_shot_2_R";
                lookTarget += left * 0.6f;
            }
        }
        PlayAnim(animName);
        LookAt(lookTarget);
    }

    /// <summary>
    /// Fires when the matching foot comes within 0.75 of the ball. Clearing _isReady first ensures
    /// the shot is sent only once per Run.
    /// </summary>
    void ShotLoop()
    {
        if ((IsCurrentAnim("run_shot_1_L", "run_shot_2_L") && ball.Distance(Geom.V2(lfoot.position)) < 0.75f) ||
            IsCurrentAnim("run_shot_1_R", "run_shot_2_R") && ball.Distance(Geom.V2(rfoot.position)) < 0.75f)
        {
            _isReady = false;
            LookAt(Geom.V2(_shotTarget));
            ball.Shot(_shotPoints, _shotSpeed);
            GameController.current.StartShooting();
        }
    }

    float _collisionTime;
    /// <summary>
    /// Checks run only while shooting, at most every 0.2 seconds, and are skipped once
    /// ball.playerCollision is set, which OnTouchBall does.
    /// </summary>
    void CollisionLoop()
    {
        if (GameController.current.state == ShotState.shooting && Time.time > _collisionTime + 0.2f && !ball.playerCollision)
        {
            Transform touched = GetTouchedBone(ball.transform);
            if (touched != null)
            {
                _collisionTime = Time.time;
                OnTouchBall(touched);
                Debug.Log("Ball touch > " + touched.name);
            }
        }
    }

    void OnTouchBall(Transform obj)
    {
        // Arm and hand bones are ignored, so only other body parts deflect the ball.
        if (obj.name.IndexOf("UpperArm") > -1 || obj.name.IndexOf("Forearm") > -1 || obj.name.IndexOf("Hand") > -1) return;
        if (GameController.current is GameController1)
        {
            if (GameController.current.state == ShotState.shooting)
            {
                current.SadnessAnim();
            }
            if (GameController.current.state == ShotState.shooting && GameController.current.lastClip != (GameController.current as GameController1).clipEffectiveShot)
                GameController.current.PlaySound((GameController.current as GameController1).clipEffectiveShot);
        }
        if (ball.speed > 10)
            ball.PlaySound(ball.clipShot);

        // The rebound reverses the ball direction, adds a randomly rotated copy of the look
        // direction, and lifts it by 1.5 for the head or 0.5 otherwise. The power is a quarter of
        // the ball speed with a floor of 5. For example, speed 30 gives 7.5, while speed 12 gives
        // 3, which is raised to 5.
        Vector2 extra = Geom.RotateDirection(lookDirection2d, Geom.RandomDirection() * 70);
        if (obj == head)
        {
            extra += Vector2.up * 1.5f;
        }
        else
        {
            extra += Vector2.up * 0.5f;
        }
        Vector3 force = (-ball.direction + Geom.V3(extra)).normalized;
        float power = ball.speed * 0.25f;
        if (power < 5f)
            power = 5;
        ball.playerCollision = true;
        ball.mRigidbody.velocity = force * power;
        ball.UpdateSkinDirection();
    }
}
