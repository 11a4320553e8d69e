/*
 * Free-kick practice against a dummy keeper, with the human always shooting. Start builds a
 * one-keeper dummy team and fixes the camera. ResetStates then sets up each attempt: a random wall
 * prefab, a ball spot that differs from the last, the keeper on the far half of the goal and the
 * wall toward the near half, and the camera swinging behind the ball. EndTouch turns a swipe into
 * a shot, and DoShooting launches the ball and keeper along one path and starts the next attempt
 * after three seconds.
 */
using System.Collections.Generic;
using UnityEngine;

public class GameController2 : GameController
{
    public RuntimeAnimatorController gkAC;
    public RuntimeAnimatorController pAC;
    public GameObject ballObj;
    public GameObject playerObj;
    public Transform shotPoints;
    public GameObject[] barrageObjs;
    private GameObject _barrageObj;    
    private int _lastShotPoint;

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

        cam.height = 2;
        cam.position2d = Points.penaltyPoint;
        cam.SetLookTarget(Points.goalCenter);
        cam.SetFOV(28);

        //Dummy Gk
        Team team = new Team(DataManager.CreateTeam(1));
        // The keeper is the first generated player whose mevki is G, built with the keeper
        // animator controller.
        Player player = DataManager.CreatePlayers(1).Find(x => x.data.mevki == MainPos.G);
        team.gkPlayer = Instantiate(playerObj).AddComponent<GkController>();
        team.gkPlayer.Setup(team, player, gkAC);
        GkController.SetCurrent(team.gkPlayer);

        // The first attempt is set up right away rather than waiting for a timer.
        ResetStates();
    }

    void Update()
    {
        if (fpsText.enabled)
            ShowFps();

        if (state == ShotState.shooting && !ball.mRigidbody.isKinematic)
            AreaLoop();

        if (ballPointer.enabled)
            Trans.yaw(ballPointer.transform, Time.deltaTime * 200, true);

        if (Game.isPause)
            return;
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
        }
    }

    private void AreaLoop()
    {
    }

    public override void ResetStates()
    {
        state = ShotState.none;
        // shooter is forced to human each attempt, so Update polls only shooting input.
        shooter = Shooter.human;

        // The keeper is reset at the origin and placed properly later by PrepareGkAndWallPosition,
        // once the ball spot is known.
        GkController.current.ResetState(Vector2.zero);
        ball.SetSkinTexture(Geom.Randomize(1, 5));

        CreateWall();
        PrepareBallPosition();        
        PrepareGkAndWallPosition();

        ShowBallPointer(true, ball.position2d);

        Vector2 center = (ball.position2d + Points.goalCenter) / 2;
        Vector2 pos = Geom.MovePoint(ball.position2d, Points.goalCenter, -10);
        Vector2 look = Geom.MovePoint(ball.position2d, Points.goalCenter, -6.5f);        
        cam.SetLookTarget(Geom.V3(center, 0.25f));
        cam.StartMoving(Geom.V3(pos, 2), Geom.V3(look, 2), 6);
    }

    private void CreateWall()
    {
        // The previous wall prefab is destroyed first, so only one exists at a time.
        if (_barrageObj != null)
            Destroy(_barrageObj);

        int val = Geom.Randomize(0, barrageObjs.Length);
        _barrageObj = Instantiate(barrageObjs[val]);        
    }

    private void PrepareBallPosition()
    {
        int val = Geom.Randomize(1, 17);

        // Recursion redraws the spot until it differs from the previous attempt's.
        if (_lastShotPoint == val)
        {
            PrepareBallPosition();
            return;
        }

        Transform t = shotPoints.FindChild("point (" + val + ")");
        _lastShotPoint = val;
        ball.ResetState(Geom.V2(t.position));        
    }

    private void PrepareGkAndWallPosition()
    {        
        Vector2 pos1 = Vector2.zero;
        Vector2 pos2 = Vector2.zero;

        // The keeper covers the half of the goal away from the post nearer the ball. The wall goes
        // 9.5 units from the ball toward the middle of the near half.
        if (ball.Distance(Points.goalLeft) < ball.Distance(Points.goalRight))
        {            
            pos1 = (Points.goalCenter + Points.goalRight) / 2;
            pos2 = Geom.MovePoint(ball.position2d, (Points.goalCenter + Points.goalLeft) / 2, 9.5f);
        }
        else
        {
            pos1 = (Points.goalCenter + Points.goalLeft) / 2;
            pos2 = Geom.MovePoint(ball.position2d, (Points.goalCenter + Points.goalRight) / 2, 9.5f);
        }

        // The keeper steps 1 unit toward the ball and faces it; the wall is placed at ground level
        // and turned toward the ball.
        pos1 = Geom.MovePoint(pos1, ball.position2d, 1);        
        GkController.current.position2d = pos1;
        GkController.current.LookAt(ball.position2d);

        _barrageObj.transform.position = Geom.V3(pos2, 0);
        _barrageObj.transform.LookAt(Geom.V3(ball.position2d, 0));
    }

    public override void EndTouch(float time)
    {
        Vector3 p = touchPoints[touchPoints.Count - 1];
        float dist = Vector3.Distance(ball.position, p);
        // Speed is swipe distance divided by duration, clamped to the fixed range 15..26.
        float shotSpeed = Geom.ApplyLimit(dist / time, 15, 26);
        
        if (dist > 1)
            DoShooting(touchPoints, shotSpeed);

        base.EndTouch(time);
    }

    private void DoShooting(List<Vector3> points, float shotSpeed)
    {
        Vector3 v = points[points.Count - 1];        
        List<Vector3> shot = CreateShotPoints(points, shotSpeed);

        if (v.y > 1)
            RobotCam.current.Play("down1", 1.5f);
        else
            RobotCam.current.Play("down2", 1.6f);

        ShowBallPointer(false);
        state = ShotState.shooting;
        ball.Shot(shot, shotSpeed);
        GkController.current.Run(shot, shotSpeed);
        // The next attempt starts three seconds after the kick whatever the ball does, while the
        // camera moves 3 units toward the ball at height 3.5.
        Invoke("ResetStates", 3);

        Vector2 pos = Geom.MovePoint(cam.position2d, ball.position2d, 3);
        cam.StartMoving(Geom.V3(pos, 3.5f), 6);
    }
}
