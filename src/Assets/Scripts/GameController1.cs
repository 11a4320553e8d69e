/*
 * Runs a penalty or free-kick shootout one round at a time. Start dresses the pitch and creates
 * the ball. ResetStates then sets up each round: it swaps the shooter between home and away,
 * places the ball, shooter, keeper, camera and, for free kicks, a three-player wall, and starts an
 * eight-second timer. A human shot comes in through EndTouch and a pc shot through StartRivalShot;
 * both go through DoShooting. When StartShooting is called, it counts the shot, and AreaLoop
 * watches the ball each frame until it scores or leaves the pitch. The next ResetStates comes
 * three seconds later, until the shot counts and scores end the match.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Bitverse.Unity.Gui;
using UnityEngine.UI;
using UnityEngine.Advertisements;

public class GameController1 : GameController
{
    public GameObject ballObj;
    /// <summary>
    /// Parent of the free-kick spots, looked up by child name "point (n)"; their renderers are
    /// hidden in Start.
    /// </summary>
    public Transform shotPoints;
    public AudioClip clipWhistle;
    public AudioClip clipEffectiveShot;
    public AudioClip clipGoal;
    /// <summary>
    /// Set by CheckAndStartExtraShots once both teams have taken five shots; while true, the match
    /// ends as soon as shot counts are equal and scores differ.
    /// </summary>
    private bool _extraShots;
    /// <summary>
    /// Spot index of the previous free kick, kept so PrepareShotPosition never picks the same spot
    /// twice in a row.
    /// </summary>
    private int _lastShotPoint;
    /// <summary>
    /// Keeper-side players standing in the current free-kick wall; null before the first free kick,
    /// and released at the start of each ResetStates.
    /// </summary>
    private List<PlayerController> _wallPlayers;	
	
    public bool extraShots
    {
        get { return _extraShots; }
    }

    void Awake()
    {
        // Registered in Awake so the static current is set before any Start runs.
        GameController.current = this;
    }

    void Start()
    {        
        Initialize();
        PlaySound(clipMain, true);

        foreach (var re in shotPoints.GetComponentsInChildren<Renderer>())
            re.enabled = false;

        cam.Initialize();
        BallController.Create(ballObj, Geom.Randomize(1, 5));
        StadiumController.current.SetGrassTexture(Geom.Randomize(1, 4), Geom.Randomize(1, 4));
        StadiumController.current.SetGoalNetTexture(Geom.Randomize(1, 4));

        if (Game.matchMode == MatchMode.tournament)
            StadiumController.current.SetAdvPanelTexture(4, "adv_" + League.org.kisa_ad.ToLower());
    }

    void Update()
    {
        if (fpsText.enabled)
            ShowFps();

        // Goal and out checks run even while paused or while input is blocked, so a ball already
        // in flight is still resolved.
        if (state == ShotState.shooting && !ball.mRigidbody.isKinematic)
            AreaLoop();

        // Spins the pointer at 200 degrees per second.
        if (ballPointer.enabled)
            Trans.yaw(ballPointer.transform, Time.deltaTime * 200, true);

        if (Game.isPause)
            return;
        // Input is polled only between rounds; DoShooting and StartShooting move state away from
        // none, so no second shot can start.
        if (state != ShotState.none)
            return;

        if (Game.isMobile)
        {
            if (shooter == Shooter.human)
                LoopMobileShot();
        }
        else
        {
            if (shooter == Shooter.human)
                LoopPcShot();
            else
                LoopPcKeeper();

            // Desktop-only keys that force a reset, a rival shot or the match end.
            if (Input.GetKeyUp(KeyCode.R))
                ResetStates();
            else if (Input.GetKeyUp(KeyCode.S))
                StartRivalShot();
            else if (Input.GetKeyUp(KeyCode.X))
                DoGameEnd();
        }
    }

    private void DoResetStates()
    {
        // Called by name through Invoke from StartShooting, and from CancelShooting; ResetStates
        // is passed to ScenePass.Show as a callback instead of being run directly.
        ScenePass.Show(ResetStates);
    }

    public override void ResetStates()
    {
        // This cap clamps human shots in EndTouch and bounds the random pc shot speed in
        // StartRivalShot.
        if (Game.mode == GameMode.freeKick)
            maxShotSpeed = 30;
        else
            maxShotSpeed = 25;

        // Frees last round's wall players by stopping them, dropping the wall flag and animator,
        // and parking them at the origin.
        if (_wallPlayers != null)
            foreach (PlayerController wp in _wallPlayers)
            {
                wp.Stop();
                wp.isWallPlayer = false;                
                wp.mAnimator.enabled = false;
                wp.position = Vector3.zero;
            }

        // First time both sides reach five shots: a knockout tie may start extra shots, otherwise
        // the match ends. For example, a 3-3 draw in a tournament final continues.
        if (!extraShots && Game.homeTeam.shotCount == 5 && Game.awayTeam.shotCount == 5)
        {
            CheckAndStartExtraShots();

            if (!_extraShots)
            {
                DoGameEnd();
                return;
            }
        }
        else if (extraShots && Game.homeTeam.shotCount == Game.awayTeam.shotCount && Game.homeTeam.score != Game.awayTeam.score)
        {
            DoGameEnd();
            return;
        }

        // ChangeShooter must run first, because the ball, keeper, wall and camera positions all
        // read PlayerController.current, GkController.current or shooter.
        state = ShotState.none;
        ChangeShooter();
        PrepareShotPosition();
        PrepareCameraPosition();        
        PrepareGkPosition();
        if (Game.mode == GameMode.freeKick)
            PrepareWallPosition();

        ShowPointer(true);
        ball.PlaySound(clipWhistle);

        RobotCam.current.ResetState();
        Menu_Oyun.current.ShowGlove(false);
        Menu_Oyun.current.UpdateScoreBoard();
        // When the timer runs out, CancelShooting counts the attempt as a shot taken with no goal.
        Menu_Oyun.current.StartTimer(8, CancelShooting);
        
        if (shooter == Shooter.pc)
        {
            // The pc shooter shows the glove after one second and shoots after three, giving the
            // human keeper time to react.
            Invoke("ShowGlove", 1);
            Invoke("StartRivalShot", 3);
        }
    }

    public void ChangeShooter()
    {
        // Alternates sides. With no current shooter, or an away shooter, home shoots against the
        // away keeper; otherwise away shoots against the home keeper.
        if (PlayerController.current == null || PlayerController.current.team == Game.awayTeam)
        {
            GkController.SetCurrent(Game.awayTeam.gkPlayer);
            PlayerController.SetCurrent(Game.homeTeam.GetNextShooter());
        }
        else if (PlayerController.current.team == Game.homeTeam)
        {
            GkController.SetCurrent(Game.homeTeam.gkPlayer);
            PlayerController.SetCurrent(Game.awayTeam.GetNextShooter());
        }

        // The human shoots when the shooter belongs to myTeam and keeps goal otherwise.
        if (PlayerController.current.team == Game.myTeam)
            shooter = Shooter.human;
        else
            shooter = Shooter.pc;

        Menu_Oyun.current.UpdatePlayerPanels();
    }

    private void PrepareShotPosition()
    {        
        // Penalties always use the penalty spot; free kicks draw random spot numbers until one
        // differs from the last.
        Vector2 pos = Points.penaltyPoint;

        if (Game.mode == GameMode.freeKick)
        {
            while (true)
            {
                int val = Geom.Randomize(1, 17);
                if (_lastShotPoint != val)
                {
                    _lastShotPoint = val;
                    break;
                }
            }

            pos = Geom.V2(shotPoints.FindChild("point (" + _lastShotPoint + ")").position);
        }
              
        ball.ResetState(pos);
        PlayerController.current.ResetState(pos);
    }

    private void PrepareGkPosition()
    {        
        // The penalty keeper stands 0.3 units from the goal center along goalDirection.
        Vector2 pos = Points.goalCenter + Points.goalDirection * 0.3f;

        if (Game.mode == GameMode.freeKick)
        {
            // For free kicks the keeper covers the half of the goal away from the nearer post, the
            // side the wall does not cover, then steps 1 unit toward the ball.
            if (ball.Distance(Points.goalLeft) < ball.Distance(Points.goalRight))
                pos = (Points.goalCenter + Points.goalRight) / 2;
            else
                pos = (Points.goalCenter + Points.goalLeft) / 2;

            pos = Geom.MovePoint(pos, ball.position2d, 1);
        }

        GkController.current.ResetState(pos);
    }

    private void PrepareWallPosition()
    {
        Vector2 center = Vector2.zero;
        Vector2 dir = Vector2.zero;

        // The wall center is 9.25 units from the ball toward the middle of the near half of the
        // goal, and dir is the shooter's side that pushes the players toward that post.
        if (ball.Distance(Points.goalLeft) < ball.Distance(Points.goalRight))
        {
            dir = PlayerController.current.right;
            center = Geom.MovePoint(ball.position2d, (Points.goalCenter + Points.goalLeft) / 2, 9.25f);
        }
        else
        {
            dir = PlayerController.current.left;
            center = Geom.MovePoint(ball.position2d, (Points.goalCenter + Points.goalRight) / 2, 9.25f);
        }        

        List<Vector2> points = new List<Vector2>();
        // The three slots are the center and 0.5 units either side, along the line at right angles
        // to the ball-to-wall direction.
        Vector2 v = Geom.RotateDirection((ball.position2d - center).normalized, 90);
        points.Add(center);
        points.Add(center + v * 0.5f);
        points.Add(center - v * 0.5f);

        // The players come from the keeper's team, and points has three slots, so the loop relies
        // on three players being returned.
        _wallPlayers = GkController.current.team.SelectRandomPlayers(3);
        for (int i = 0; i < _wallPlayers.Count; i++)
        {
            PlayerController p = _wallPlayers[i];
            p.isWallPlayer = true;
            p.ResetState(points[i] + dir * 0.5f);

            // Each player starts the wall animation after a random multiple of 0.25 seconds, so
            // the wall does not move in step; p is declared inside the loop, so each closure keeps
            // its own player.
            JQ.Trigger(Geom.Randomize(1, 6) * 0.25f, (BitControl fbc) =>
            {
                p.WallAnim();
            });
        }
    }

    private void PrepareCameraPosition()
    {
        if (Game.mode == GameMode.freeKick)
        {            
            // The free-kick camera glides from 10 units behind the ball, on the side away from
            // goal, to 7 units behind it at height 2, looking at the point halfway to the goal.
            Vector2 center = (ball.position2d + Points.goalCenter) / 2;
            Vector2 pos = Geom.MovePoint(ball.position2d, Points.goalCenter, -10);
            Vector2 look = Geom.MovePoint(ball.position2d, Points.goalCenter, -7);            
            cam.SetFOV(28);            
            cam.SetLookTarget(Geom.V3(center, 0.25f));
            cam.StartMoving(Geom.V3(pos, 2), Geom.V3(look, 2), 6);
        }
        else
            if (shooter == Shooter.human)
            {
                // In penalties, a human shooter gets camera point 1 with a narrow view of the
                // goal. A pc shooter gets point 4, wider and aimed between the spot and the goal,
                // for keeping.
                cam.SetFOV(22);
                cam.SetPoint(1);
                cam.MoveNextPoint();
                cam.SetLookTarget(Points.goalCenter);
            }
            else if (shooter == Shooter.pc)
            {
                cam.SetFOV(28);
                cam.SetPoint(4);
                cam.MoveNextPoint();
                cam.SetLookTarget((Points.goalCenter + Points.penaltyPoint) / 2);
            }
    }

    private void ShowGlove()
    {
        Menu_Oyun.current.ShowGlove(true);
    }

    private void CheckAndStartExtraShots()
    {
        // Extra shots need a tied tournament match past the group phase, and either the final or
        // an org whose kisa_ad is not "CL".
        _extraShots = (Game.matchMode == MatchMode.tournament) && (Game.match.phase > Phase.groups) && Game.homeTeam.score == Game.awayTeam.score && (Game.match.phase == Phase.final || League.org.kisa_ad != "CL");
    }

    private void DoGameEnd()
    {
        Debug.Log("Mac Sonu");
        PlaySound(clipEnd);

        // The pause stops Update from polling input. The ball, keeper and shooter are parked at
        // the origin while the end menu is shown.
        Game.isPause = true;

        Menu_Oyun.current.Close();
        Menu_Duraklat.current.Close();
        Menu_MacSonu.current.Show();        
        cam.StartMoving(4, 5, 1);
        cam.SetLookTarget(Points.goalCenter);

        ball.position = Vector3.zero;
        GkController.current.position = Vector3.zero;
        PlayerController.current.position = Vector3.zero;
        
        Crowd.DestroyObjects();
    }

    private void StartRivalShot()
    {
        Vector3 objective = Vector3.zero;
        
        // The penalty target has a random height and a random sideways distance from the goal
        // center. val of 0 becomes -1, so the target can fall on either side of the center. For
        // example, draws of 25 and 18 give a distance of 2.5 and a height of 1.8. The easy level
        // raises both upper bounds.
        if (Game.mode == GameMode.penalty)
        {
            int maxX = 41;
            int maxY = 27;

            if (Settings.current.gameLevel == GameLevel.easy)
            {
                maxX = 48;
                maxY = 35;
            }

            int val = Geom.Randomize(0, 2);
            float distWidth = Geom.Randomize(1, maxX) / 10.0f;
            float height = Geom.Randomize(1, maxY) / 10.0f;

            if (val == 0)
                val = -1;
            
            objective = Geom.MovePoint(Geom.V3(Points.goalCenter, height), Geom.V3(Points.goalLeft, height), distWidth * val);
        }
        else if (Game.mode == GameMode.freeKick)
        {
            // Free-kick aim points sit 3 units above each post, offset 0.25 sideways; the easy
            // level lifts them to 3.5 and widens the random shift and drop.
            Vector3 p1 = Geom.V3(Points.goalRight) + Vector3.up * 3 + Geom.V3(PlayerController.current.left) * 0.25f;
            Vector3 p2 = Geom.V3(Points.goalLeft) + Vector3.up * 3 + Geom.V3(PlayerController.current.right) * 0.25f;
            
            float wp = Geom.Randomize(1, 16) / 10.0f;
            float hp = Geom.Randomize(1, 8) / 10.0f;

            if (Settings.current.gameLevel == GameLevel.easy)
            {
                p1 = Geom.V3(Points.goalRight) + Vector3.up * 3.5f + Geom.V3(PlayerController.current.left) * 0.5f;
                p2 = Geom.V3(Points.goalLeft) + Vector3.up * 3.5f + Geom.V3(PlayerController.current.right) * 0.5f;
                wp = Geom.Randomize(1, 21) / 10.0f;
                hp = Geom.Randomize(1, 16) / 10.0f;
            }

            // The pc aims at the corner farther from the keeper, shifts it sideways by wp, then
            // lowers it by hp.
            if (GkController.current.Distance(p1) > GkController.current.Distance(p2))
                objective = p1 + Geom.V3(PlayerController.current.right) * wp;
            else
                objective = p2 + Geom.V3(PlayerController.current.left) * wp;

            objective += Vector3.down * hp;
        }        

        // The straight line to the target is sampled at 0, 1/4, 1/2, 3/4 and 1, filling
        // touchPoints as a human swipe would, so both kinds of shot share DoShooting.
        Vector3 p3 = (ball.position + objective) / 2;
        Vector3 p4 = (ball.position + p3) / 2;
        Vector3 p5 = (p3 + objective) / 2;

        touchPoints.Clear();
        touchPoints.Add(ball.position);
        touchPoints.Add(p4);
        touchPoints.Add(p3);
        touchPoints.Add(p5);
        touchPoints.Add(objective);

        // Speed is a random whole number from 20 upward, bounded by maxShotSpeed.
        DoShooting(touchPoints, Geom.Randomize(20, (int)maxShotSpeed + 1));
    }

    private void AreaLoop()
    {
        Vector3 pos = ball.position;

        // A goal needs the ball below 2.35 units and inside Area.goal. Setting state to goal or
        // Out stops Update from calling this again, so each shot scores at most once.
        if (pos.y < 2.35f && Area.goal.In(pos))
        {
            state = ShotState.goal;
            PlaySound(clipGoal);
            PlayerController.current.goal++;
            PlayerController.current.team.score++;
            PlayerController.current.EnjoyAnim();
            GkController.current.SadnessAnim();
            Menu_Oyun.current.ShowGlove(false);

            // A free-kick goal makes one random player of the three-man wall look sad.
            if (Game.mode == GameMode.freeKick)
                _wallPlayers[Geom.Randomize(0, 3)].SadnessAnim();
            
            Debug.Log("Goal");
        }
        else if (!Area.game.In(pos))
        {
            state = ShotState.Out;
            PlayerController.current.SadnessAnim();
            Menu_Oyun.current.ShowGlove(false);

            // The effective-shot sound plays only for balls faster than 10, and not when it was
            // the last clip played.
            if (ball.speed > 10 && lastClip != clipEffectiveShot)
                PlaySound(clipEffectiveShot);
             
            Debug.Log("Out");
        }        
    }

    public void ShowPointer(bool show)
    {
        Vector2 pos = Vector2.zero;

        // A human keeper gets the pointer on the first wall player in free kicks, or on the keeper
        // in penalties; a human shooter gets it on the ball.
        if (GkController.current.team == Game.myTeam)
        {
            if (Game.mode == GameMode.freeKick)
                pos = _wallPlayers[0].position2d;
            else
                pos = GkController.current.position2d;
        }
        else if (PlayerController.current.team == Game.myTeam)
        {
            pos = ball.position2d;
        }

        ShowBallPointer(show, pos);        
    }

    public override void EndTouch(float time)
    {
        // Speed is the distance from the ball to the swipe's end divided by its duration, clamped
        // to 15..maxShotSpeed. For example, 6 units in 0.2 seconds gives 30, which becomes 25 in
        // penalties.
        Vector3 p = touchPoints[touchPoints.Count - 1];
        float dist = Vector3.Distance(ball.position, p);
        float shotSpeed = Geom.ApplyLimit(dist / time, 15, maxShotSpeed);
        
        // Swipes ending within 1 unit of the ball do not shoot, but base.EndTouch still runs.
        if (dist > 1)
            DoShooting(touchPoints, shotSpeed);

        base.EndTouch(time);
    }

    private void DoShooting(List<Vector3> screenPoints, float shotSpeed)
    {
        Vector3 v = screenPoints[screenPoints.Count - 1];        
        List<Vector3> points = CreateShotPoints(screenPoints, shotSpeed);                  
                                
        // A target above height 1 plays the "down1" robot-camera clip; lower targets play "down2".
        if (v.y > 1)
            RobotCam.current.Play("down1", 1.5f);
        else
            RobotCam.current.Play("down2", 1.6f);

        state = ShotState.begin;
        ShowPointer(false);
        // Stopping the timer keeps CancelShooting from firing after a shot has begun.
        Menu_Oyun.current.StopTimer();
        // The keeper and the shooter both receive the same path and speed.
        GkController.current.Run(points, shotSpeed);
        PlayerController.current.Run(points, shotSpeed);

        if (Game.mode == GameMode.penalty && shooter == Shooter.human)
            cam.MoveNextPoint();
    }

    public override void StartShooting()
    {
        // Schedules the scoreboard refresh at two seconds and the next round at three. state
        // becomes shooting, which turns on AreaLoop in Update.
        Invoke("DoUpdateScoreBoard", 2);
        Invoke("DoResetStates", 3);
        shotTime = Time.time;
        state = ShotState.shooting;        
        PlayerController.current.shot++;
        PlayerController.current.team.shotCount++;

        if (Game.mode == GameMode.freeKick)
        {
            // In free kicks the camera moves 3 units toward the ball and up to height 3.5.
            Vector2 pos = Geom.MovePoint(cam.position2d, ball.position2d, 3);
            cam.StartMoving(Geom.V3(pos, 3.5f), 6);
        }
        else if (shooter == Shooter.pc)
            cam.MoveNextPoint();
        
        // The wall jumps only against a human shooter.
        if (Game.mode == GameMode.freeKick && shooter == Shooter.human)
            JumpWallPlayers();
    }

    public void CancelShooting()
    {
        state = ShotState.none;
        PlayerController.current.shot++;
        PlayerController.current.team.shotCount++;
        DoResetStates();        
    } 
      
    public void JumpWallPlayers()
    {
        foreach (PlayerController p in _wallPlayers)
            if (!p.IsCurrentAnim("jump_1", "jump_2"))
                JQ.Trigger(Geom.Randomize(1, 4) * 0.1f, (BitControl fbc) =>
                {
                    p.JumpAnim();
                });
    }

    private void DoUpdateScoreBoard()
    {
        Menu_Oyun.current.UpdateScoreBoard();
    }
}
