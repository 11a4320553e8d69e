using System;
using UnityEngine;
using UnityEngine.UI;

// A match (stadium + game1) on the stand-ins, driven frame by frame.
public class MatchTests : IDisposable
{
    const float Dt = 0.02f;

    static GameObject Go(string name, Component parent = null, float x = 0, float y = 0, float z = 0)
    {
        GameObject g = new GameObject(name);
        if (parent != null) g.transform.SetParent(parent.transform, false);
        g.transform.localPosition = new Vector3(x, y, z);
        return g;
    }

    static Renderer R(Component p, string name, float x = 0, float y = 0, float z = 0) { return Go(name, p, x, y, z).AddComponent<Renderer>(); }
    static T C<T>(Component p, string name) where T : BitControl { return Go(name, p).AddComponent<T>(); }
    static BitGroup B(Component p, string names) { BitGroup b = null; foreach (string n in names.Split(',')) b = C<BitGroup>(p, n); return b; }
    static T W<T>() where T : BaseGUIMenu { return C<BitWindow>(null, typeof(T).Name).gameObject.AddComponent<T>(); }

    static void Zone(Component area, string name, float x1, float z1, float x2, float z2)
    {
        Component z = Go(name, area).AddComponent<RealTimeZone>();
        foreach (var (x, y) in new[] { (x1, z1), (x2, z1), (x2, z2), (x1, z2) }) R(z, "point", x, 0, y);
    }

    static void Stadium()
    {
        StadiumController st = Go("stadium").AddComponent<StadiumController>();
        st.gameObject.AddComponent<Points>();
        st.terrain = Go("terrain").AddComponent<Terrain>();
        st.terrain.terrainData.splatPrototypes = new[] { new SplatPrototype(), new SplatPrototype() };
        st.goalNets = new[] { R(null, "net"), R(null, "net"), R(null, "net") };
        R(st, "panel04");
        Component area = Go("area").AddComponent<Area>();
        Zone(area, "goal", 55, -3.75f, 57.5f, 3.75f);
        Zone(area, "game", 0, -36, 55, 36);
        Zone(area, "cam", 20, -30, 57.5f, 30);
        Zone(area, "goalLeft", 52, -6, 57, -0.9f);
        Zone(area, "goalMiddle", 52, -0.9f, 57, 0.9f);
        Zone(area, "goalRight", 52, 0.9f, 57, 6);
        RobotCam rc = Go("robotcam", null, 58, 0, -8).AddComponent<RobotCam>();
        rc.gameObject.AddComponent<Animation>();
        rc.eye = Go("eye", rc, 0, 2.5f).transform;
    }

    static GameObject Prefab(GameObject g) { Engine.MakePrefab(g); return g; }

    static GameObject PlayerModel()
    {
        GameObject g = Go("player");
        g.AddComponent<Animator>();
        R(g.transform, "body").sharedMaterials = new[] { new Material { name = "uniform" }, new Material { name = "skin" } };
        foreach (var (b, x, y) in new[] { ("Head", 0, 1.7f), ("L Hand", -0.45f, 1), ("R Hand", 0.45f, 1), ("L Foot", -0.12f, 0.08f), ("R Foot", 0.12f, 0.08f) })
            Go("Bip01 " + b, g.transform, x, y);
        return Prefab(g);
    }

    static void Game1()
    {
        Go("jq").AddComponent<JQ>();
        GameController1 gc = Go("gc").AddComponent<GameController1>();
        gc.cam = Go("cam", null, 40, 2).AddComponent<CameraController>();
        gc.cam.gameObject.AddComponent<Camera>();
        gc.cam.points = Go("campoints").transform;
        float[] xs = { 37, 39, 41, 62, 60, 59 };
        for (int i = 0; i < 6; i++) Go("point (" + (i + 1) + ")", gc.cam.points, xs[i], 2);
        gc.ballPointer = R(null, "pointer");
        gc.fpsText = Go("fps").AddComponent<Text>();
        gc.fpsText.enabled = false;
        GameObject ball = Go("ball");
        ball.AddComponent<Rigidbody>();
        R(ball.transform, "skin");
        ball.AddComponent<BallController>();
        gc.ballObj = Prefab(ball);
        gc.shotPoints = Go("shotpoints").transform;
        for (int i = 1; i <= 16; i++) R(gc.shotPoints, "point (" + i + ")", 30, 0, i - 8);
        W<ScenePass>();

        Menu_Oyun oy = W<Menu_Oyun>();
        oy.playerObj = PlayerModel();
        oy.gkAC = new RuntimeAnimatorController();
        oy.pAC = new RuntimeAnimatorController();
        foreach (string s in new[] { "run_shot_1_L", "run_shot_2_L", "run_shot_1_R", "run_shot_2_R" }) oy.pAC.rootMotion[s] = 4;
        B(oy.pnl_match = B(oy, "pnl_match"), "title,logo1,ad1,logo2,ad2");
        B(oy.pnl_scoreBoard = B(oy, "scoreboard"), "team1,team2,score");
        B(B(oy.pnl_scoreBoard, "goals 1"), "g0,g1,g2,g3,g4");
        B(B(oy.pnl_scoreBoard, "goals 2"), "g0,g1,g2,g3,g4");
        B(oy.pnl_player1 = B(oy, "p1"), "logo,name,bar");
        B(oy.pnl_player2 = B(oy, "p2"), "logo,name,bar");
        B(oy.pnl_timer = B(oy, "timer"), "value");
        oy.btn_pause = B(oy, "pause");
        oy.btn_jumpLeft = B(oy, "left");
        oy.btn_jumpRight = B(oy, "right");

        Menu_OyunModu om = W<Menu_OyunModu>();
        B(om, "buttons");
        om.btn_1 = B(om, "b1");
        om.btn_2 = B(om, "b2");
        Menu_Duraklat du = W<Menu_Duraklat>();
        B(du, "buttons");
        du.btn_exit = du.btn_continue = B(du, "b");
        Menu_Tutorial tu = W<Menu_Tutorial>();
        C<BitSprite>(tu, "hand");
        B(tu, "btn next");
        Menu_MacSonu ms = W<Menu_MacSonu>();
        B(ms.pnl_score = B(ms, "score"), "logo1,ad1,score,ad2,logo2");
        ms.btn_next = B(ms, "next");
        foreach (int n in new[] { 1, 2 })
        {
            BitGroup g = B(ms, "grid" + n);
            B(B(g, "_headerControl"), "_columnText");
            C<BitSprite>(g, "_loadingAnim");
            B(C<BitScrollView>(g, "_scrollControl"), "_rowsGroup");
            B(B(g, "_rowTemplate"), "num,block,poz,foto,ad,guc,gol,kurtaris");
            GridController grid = g.gameObject.AddComponent<GridController>();
            if (n == 1) ms.grid1 = grid; else ms.grid2 = grid;
        }
    }

    GameController1 gc { get { return (GameController1)GameController.current; } }

    // a match of the first two teams, the user's team at home; played in penalty mode from its first shot
    public MatchTests()
    {
        Engine.Reset();
        PlayerController.current = null;
        GkController.current = null;
        Game.gameCount = 1;
        Game.isPause = false;
        Game.isMobile = false;
        Game.scene = "game1";
        Game.matchMode = MatchMode.quick;
        Game.match = new DataMatch { team1 = DataManager.CreateTeam(1), team2 = DataManager.CreateTeam(2), t1_id = 1, t2_id = 2, phase = Phase.final };
        User.SetupTeam(Game.match.team1);
        Rival.SetupTeam(Game.match.team2);
        Engine.sceneBuilder = s => { if (s == "stadium") Stadium(); else Game1(); };
    }

    public void Dispose() { Engine.Reset(); }

    // the intro, then penalties chosen: the first shooter stands at the ball
    void Start(MatchMode mode = MatchMode.quick)
    {
        Game.matchMode = mode;
        League.org = DataManager.CreateOrg(4);
        Engine.LoadScene("stadium");
        Assert.True(RunUntil(() => Menu_OyunModu.current != null && Menu_OyunModu.current.control.Visible, 8));
        Assert.True(Menu_OyunModu.current.btn_1.Click());
        Assert.True(RunUntil(() => PlayerController.current != null, 3));
        Run(0.5f);
    }

    static void Run(float seconds) { for (float t = 0; t < seconds; t += Dt) Engine.Step(Dt); }

    static bool RunUntil(Func<bool> done, float seconds = 15)
    {
        for (float t = 0; t < seconds; t += Dt) { if (done()) return true; Engine.Step(Dt); }
        return done();
    }

    // the human shooter aims at a world point: the swipe's points, as the swipe gives them, end there
    void Shoot(Vector3 target)
    {
        gc.touchPoints.Clear();
        for (int i = 0; i <= 4; i++) gc.touchPoints.Add(Vector3.Lerp(gc.ball.position, target, i / 4f));
        gc.EndTouch(0.2f);
    }

    [Fact]
    public void ShotIntoTheGoalCountsAGoalAndTheNextShooterComes()
    {
        Start();
        PlayerController first = PlayerController.current;
        Assert.Equal(Shooter.human, gc.shooter);
        Shoot(new Vector3(55, 2, -3.2f));
        Assert.True(RunUntil(() => gc.state == ShotState.goal));
        Assert.Equal(1, Game.homeTeam.score);
        Assert.Equal(1, first.goal);
        Assert.True(RunUntil(() => PlayerController.current != first));
        Assert.Equal(Game.awayTeam, PlayerController.current.team);
        Assert.Equal(Shooter.pc, gc.shooter);
        Assert.Equal(1, Game.homeTeam.shotCount);
    }

    [Fact]
    public void ShotWideOfThePostsGoesOut()
    {
        Start();
        Shoot(new Vector3(55, 1, 6));
        Assert.True(RunUntil(() => gc.state == ShotState.Out));
        Assert.Equal(0, Game.homeTeam.score);
        Assert.Equal(1, Game.homeTeam.shotCount);
    }

    [Fact]
    public void BallOnAKeepersBoneIsASave()
    {
        Start();
        Shoot(new Vector3(55, 1, 0));
        Assert.True(RunUntil(() => gc.state == ShotState.shooting));
        GkController gk = GkController.current;
        gc.ball.mRigidbody.velocity = Vector3.zero;
        gc.ball.position = gk.rhand.position;
        Run(0.1f);
        Assert.Equal(1, gk.saved);
        Run(2);
        Assert.NotEqual(ShotState.goal, gc.state);
        Assert.Equal(0, Game.homeTeam.score);
    }

    [Fact]
    public void ShotClockRunsOutAndTheTurnPasses()
    {
        Start();
        PlayerController first = PlayerController.current;
        Run(7);
        Assert.Equal(0, Game.homeTeam.shotCount);
        Assert.True(RunUntil(() => Game.homeTeam.shotCount == 1, 2));
        Assert.Equal(0, first.goal);
        Assert.True(RunUntil(() => gc.shooter == Shooter.pc, 3));
    }

    // every human turn runs out of time, the computer shoots; then the last turn's outcome is in
    static void PlayTurns(int turns)
    {
        Assert.True(RunUntil(() => Game.homeTeam.shotCount + Game.awayTeam.shotCount == turns, turns * 14));
        Run(2.5f);
    }

    [Fact]
    public void FiveShotsEachEndTheMatch()
    {
        Start();
        PlayTurns(10);
        Assert.True(RunUntil(() => Menu_MacSonu.current.control.Visible, 3));
        Assert.Equal(5, Game.homeTeam.shotCount);
        Assert.Equal(5, Game.awayTeam.shotCount);
        Assert.True(Game.isPause);
    }

    [Fact]
    public void LevelKnockoutMatchGoesOnToExtraShotsUntilATurnLeavesItUnequal()
    {
        Start(MatchMode.tournament);
        PlayTurns(10);
        Game.homeTeam.score = Game.awayTeam.score = 2;
        Run(2);
        Assert.True(gc.extraShots);
        PlayTurns(12);
        Assert.False(Menu_MacSonu.current.control.Visible);
        Game.awayTeam.score = 3;
        Assert.True(RunUntil(() => Menu_MacSonu.current.control.Visible, 3));
        Assert.Equal(6, Game.homeTeam.shotCount);
    }

    [Fact]
    public void SwipeBecomesShotPointsThatEndWhereItAimed()
    {
        Start();
        Run(2);
        Camera cam = gc.cam.mCamera;
        Vector3 aim = new Vector3(55, 1.8f, 2.8f);
        Vector3 from = cam.WorldToScreenPoint(gc.ball.position), to = cam.WorldToScreenPoint(aim);
        for (int i = 0; i <= 10; i++)
        {
            Input.SetMouse(Vector3.Lerp(from, to, i / 10f), i < 10);
            Engine.Step(Dt);
        }
        Assert.Equal(ShotState.begin, gc.state);
        Vector3 last = gc.ball.position;
        Assert.True(RunUntil(() => { if (gc.ball.position.x < 55) last = gc.ball.position; return gc.ball.position.x >= 55; }));
        Vector3 now = gc.ball.position, cross = last + (now - last) * ((55 - last.x) / (now.x - last.x));
        Assert.True(Vector3.Distance(cross, aim) < 0.25f, "crossed at " + cross);
        Assert.True(RunUntil(() => gc.state == ShotState.goal, 2));
    }

    [Fact]
    public void TutorialComesBeforeTheFirstShotOfAFirstMatch()
    {
        Game.gameCount = 0;
        Start();
        Assert.True(Menu_Tutorial.current.control.Visible);
        Assert.True(Game.isPause);
        Run(9);
        Assert.Equal(0, Game.homeTeam.shotCount);
        Assert.True(Menu_Tutorial.current.GetControl("btn next").Click());
        Assert.False(Game.isPause);
        Shoot(new Vector3(55, 1, 6));
        Assert.True(RunUntil(() => gc.state == ShotState.Out));
        Assert.False(Menu_Tutorial.current.control.Visible);
    }
}
