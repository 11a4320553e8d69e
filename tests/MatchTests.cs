using System;
using UnityEngine;

// A match (stadium + game1, as the host's scene builder makes them) on the stand-ins, driven frame by frame.
public class MatchTests : IDisposable
{
    const float Dt = 0.02f;

    GameController1 gc { get { return (GameController1)GameController.current; } }

    // a match of the first two teams, the user's team at home; played in penalty mode from its first shot
    public MatchTests()
    {
        // Static state is reset here and in Dispose so no test sees another's match.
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
        Scenes.Register();
    }

    public void Dispose() { Engine.Reset(); }

    // the intro, then penalties chosen: the first shooter stands at the ball
    void Start(MatchMode mode = MatchMode.quick)
    {
        Game.matchMode = mode;
        League.org = DataManager.CreateOrg(4);
        Engine.LoadScene("stadium");
        Assert.True(RunUntil(() => Menu_OyunModu.current != null && Menu_OyunModu.current.control.Visible, 8));
        // the computer's keeper dives at random; here his dives keep him on the spot, so a shot's outcome is the ball's own
        Menu_Oyun.current.gkAC.rootMotionRight.Clear();
        Assert.True(Menu_OyunModu.current.btn_1.Click());
        Assert.True(RunUntil(() => PlayerController.current != null, 3));
        Run(0.5f);
    }

    static void Run(float seconds) { for (float t = 0; t < seconds; t += Dt) Engine.Step(Dt); }

    static bool RunUntil(Func<bool> done, float seconds = 15)
    {
        // The condition is checked before every step and once more after the last, so a condition
        // met on the final step still counts.
        for (float t = 0; t < seconds; t += Dt) { if (done()) return true; Engine.Step(Dt); }
        return done();
    }

    // the human shooter aims at a world point: the swipe's points, as the swipe gives them, end there
    void Shoot(Vector3 target)
    {
        gc.touchPoints.Clear();
        // Five points at fractions 0, 0.25, 0.5, 0.75 and 1, so the first is the ball and the last
        // is exactly the target.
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
        // Stopping the ball and placing it on the hand makes contact certain, whatever the shot's
        // path would have been.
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
        // At seven seconds the expired turn is not counted yet; it must be within the next two.
        Run(7);
        Assert.Equal(0, Game.homeTeam.shotCount);
        Assert.True(RunUntil(() => Game.homeTeam.shotCount == 1, 2));
        Assert.Equal(0, first.goal);
        Assert.True(RunUntil(() => gc.shooter == Shooter.pc, 3));
    }

    // every human turn runs out of time, the computer shoots; then the last turn's outcome is in
    static void PlayTurns(int turns)
    {
        // Each turn gets up to 14 seconds, so a run out of time plus the computer's shot fits in
        // it.
        Assert.True(RunUntil(() => Game.homeTeam.shotCount + Game.awayTeam.shotCount == turns, turns * 14));
        Run(2.5f);
    }

    [Fact]
    public void LevelKnockoutMatchGoesOnToExtraShotsUntilATurnLeavesItUnequal()
    {
        Start(MatchMode.tournament);
        PlayTurns(10);
        // After ten turns, five each, the score is forced level so the match must go on.
        Game.homeTeam.score = Game.awayTeam.score = 2;
        Run(2);
        Assert.True(gc.extraShots);
        PlayTurns(12);
        Assert.False(Menu_MacSonu.current.control.Visible);
        Game.awayTeam.score = 3;
        Assert.True(RunUntil(() => Menu_MacSonu.current.control.Visible, 3));
        // Twelve turns, split evenly, give the home team six shots.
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
            // The button is held on the first ten points and released on the eleventh, which ends
            // the swipe.
            Input.SetMouse(Vector3.Lerp(from, to, i / 10f), i < 10);
            Engine.Step(Dt);
        }
        Assert.Equal(ShotState.begin, gc.state);
        Vector3 last = gc.ball.position;
        Assert.True(RunUntil(() => { if (gc.ball.position.x < 55) last = gc.ball.position; return gc.ball.position.x >= 55; }));
        // Linear interpolation to where the path crosses x = 55: with last.x = 54.6 and now.x =
        // 55.4 the fraction is 0.4 / 0.8 = 0.5, halfway between the two frames.
        Vector3 now = gc.ball.position, cross = last + (now - last) * ((55 - last.x) / (now.x - last.x));
        Assert.True(Vector3.Distance(cross, aim) < 0.25f);
        Assert.True(RunUntil(() => gc.state == ShotState.goal, 2));
    }
}
