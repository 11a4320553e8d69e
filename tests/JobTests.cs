using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;

// The game's jobs played as a user plays them: start and sound, settings, a new career, a league season with its
// standings, fixture, squad, save and load, a tournament, a quick match, free kicks, pause and exit, the match end
// and free-kick practice. They go through the host's Driver (example/Host), clicking controls by name and reading
// what the screen shows; the game's statics only where the screen does not show the result.
public class JobTests : IDisposable
{
    /// <summary>
    /// A folder per test instance, deleted in Dispose.
    /// </summary>
    readonly string dir = Path.Combine(Path.GetTempPath(), "jobs_" + Guid.NewGuid().ToString("N"));

    public JobTests() { Directory.CreateDirectory(dir); }

    public void Dispose()
    {
        // Settings and the pause flag are statics and outlive this instance. A failed delete is
        // ignored so it cannot fail a passing test.
        Settings.current = new Settings();
        Game.isPause = false;
        try { Directory.Delete(dir, true); } catch (IOException) { }
    }

    // ---- the user's hands and eyes

    // a new start of the program, with the statics a new process has
    void Start(bool practice = false, bool phone = false, string data = null)
    {
        Game.gameCount = 0;
        Game.isPause = false;
        Game.matchMode = MatchMode.none;
        Menu.sound = true;
        Settings.current = new Settings();
        Driver.Start(practice, phone, data ?? dir);
    }

    /// <summary>
    /// A non-null return from Driver.Click is the reason the click failed, and it fails the test.
    /// </summary>
    static void Click(string path) { Assert.Null(Driver.Click(path)); }
    static void Wait(float s) { Driver.Run(s); }
    static BitControl F(string path) { BitControl c = Driver.Find(path); Assert.True(c != null, "no control " + path); return c; }
    static string Text(string path) { return F(path).Text; }
    /// <summary>
    /// Unlike F, a missing control does not fail here. It counts as not shown.
    /// </summary>
    static bool Shown(string path) { BitControl c = Driver.Find(path); return c != null && c.IsShown; }
    static GridController Grid(string path) { return F(path).GetComponent<GridController>(); }
    static List<string> Cells(string grid, string cell) { return Grid(grid).rows.Select(r => r[cell].Text).ToList(); }
    static string Image(string path) { return F(path).Image == null ? null : F(path).Image.name; }
    static IEnumerable<string> Nums(int from, int count) { return Enumerable.Range(from, count).Select(n => n.ToString()); }
    /// <summary>
    /// The user's team is marked by a trailing " *" on either side of a match row.
    /// </summary>
    static bool Marked(GridRow r) { return r["ad1"].Text.EndsWith(" *") || r["ad2"].Text.EndsWith(" *"); }

    static bool Until(Func<bool> done, float seconds)
    {
        // The condition is checked before each step and once more at the end, so one that is
        // already true costs no time.
        for (float t = 0; t < seconds && !done(); t += Driver.step) Driver.Run(Driver.step);
        return done();
    }

    /// <summary>
    /// On failure the message carries the Driver.Print() dump of the screen.
    /// </summary>
    static void See(string path, float seconds = 5) { Assert.True(Until(() => Shown(path), seconds), path + " not shown\n" + Driver.Print()); }

    static string Title { get { return Text("lbl_title"); } }
    static string NavTitle { get { return Text("title_text"); } }
    static bool MusicPlays { get { AudioSource a = Menu.current.GetComponent<AudioSource>(); return a.isPlaying && a.clip != null; } }

    // ---- in the stadium

    static GameController Gc { get { return GameController.current; } }
    /// <summary>
    /// A human turn also needs the game unpaused and the shot timer visible. A computer turn needs
    /// the glove button visible.
    /// </summary>
    static bool HumanTurn() { return Gc.state == ShotState.none && Gc.shooter == Shooter.human && !Game.isPause && Shown("pnl_timer"); }
    static bool PcTurn() { return Gc.state == ShotState.none && Gc.shooter == Shooter.pc && Shown("btn_jumpLeft"); }
    static Vector3 OnScreen(Vector3 w) { return Gc.cam.GetComponent<Camera>().WorldToScreenPoint(w); }

    // a swipe from the ball to a point of the goal's mouth: across (0 the middle, the posts at +-3.75 m), up (m)
    static void Swipe(float across, float up)
    {
        // The goal mouth runs along world z: goalCenter.y maps to z and "across" offsets it, while
        // "up" is the height.
        Vector3 b = OnScreen(Gc.ball.position), g = OnScreen(new Vector3(Points.goalCenter.x, up, Points.goalCenter.y + across));
        Driver.Swipe(b.x, b.y, g.x, g.y, 0.3f);
    }

    // ---- the jobs

    [Fact]
    public void Job1_StartShowsTheMainMenuWithMusicThatTheSoundButtonTurnsOffAndOn()
    {
        Menu.sound = true;
        Game.matchMode = MatchMode.league;   // left over from a match: Init's set-up starts afresh
        // Driver.Start is called directly, so the statics set above are not reset the way Start()
        // resets them.
        Driver.Start(dataPath: dir);

        See("Menu_Ana");
        // A hidden button yields null, so it fails the comparison rather than the lookup.
        Assert.Equal(new[] { "NEW", "LOAD", "QUICK MATCH", "SETTINGS" },
                     new[] { "btn_yeni", "btn_yukle", "btn_hizliMac", "btn_ayarlar" }.Select(b => Shown(b) ? Text(b + "/text") : null));
        Assert.Equal("menu_music", Menu.current.GetComponent<AudioSource>().clip.name);
        Assert.True(MusicPlays);
        Click("btn_sound");
        Assert.False(MusicPlays);
        Click("btn_sound");
        Assert.True(MusicPlays);
    }

    [Fact]
    public void Job2_SettingsAreSavedOnNextAndInForceAtTheNextStart_AFailingSaveIsShown()
    {
        Start();
        Click("btn_ayarlar");
        See("Menu_Ayarlar");
        Assert.Equal("level_easy", Image("set1_value"));
        Assert.Equal("HIGH", Text("set2_value"));
        Click("btn_n1");
        Click("btn_n2");
        Assert.Equal("level_hard", Image("set1_value"));
        Assert.Equal("LOW", Text("set2_value"));
        Click("btn_next");
        See("Menu_Ana");
        Assert.False(Shown("pnl_msg"));

        Start();
        Assert.Equal(GameLevel.hard, Settings.current.gameLevel);
        // LOW quality must be in force after a restart as a texture limit of 1.
        Assert.Equal(1, QualitySettings.masterTextureLimit);
        Click("btn_ayarlar");
        See("Menu_Ayarlar");
        Assert.Equal("level_hard", Image("set1_value"));
        Assert.Equal("LOW", Text("set2_value"));

        // the data folder is a file: the save fails and the dialog tells why
        string file = Path.Combine(dir, "not a folder");
        // A file where the data folder should be makes the settings save fail.
        File.WriteAllText(file, "");
        Start(data: file);
        Click("btn_ayarlar");
        See("Menu_Ayarlar");
        Click("btn_n1");
        Click("btn_next");
        See("pnl_msg");
        Assert.StartsWith("Save Settings Error", Text("msg"));
        Click("btn_close");
        Assert.False(Shown("pnl_msg"));
    }

    [Fact]
    public void Job3_NewCareerShowsTheOrganisationsByTab()
    {
        Start();
        Click("btn_yeni");
        See("Menu_YeniOrg");
        Assert.Equal("NEW CAREER", Title);
        Assert.Equal(new[] { "CLUBS", "NATIONAL TEAMS" }, new[] { "btn0", "btn1" }.Select(b => Text(b + "/text")));
        string[] clubs = { "SL", "CL" }, nations = { "RU18", "EU16", "CA16" };
        Assert.All(clubs, o => Assert.True(Shown(o), o));
        Assert.All(nations, o => Assert.False(Shown(o), o));

        Click("btn1");
        // The tab switch is given a second before visibility is checked.
        Wait(1);
        Assert.All(clubs, o => Assert.False(Shown(o), o));
        Assert.All(nations, o => Assert.True(Shown(o), o));

        // each is its organisation: EU16's 24 teams in its pots
        Click("EU16");
        See("Menu_TurnuvaBaslat");
        Assert.Equal(24, Enumerable.Range(1, 4).Sum(i => Grid("pot " + i).rows.Count));
    }

    // New, the league, a club (none chosen: the title asks), start: the league screen
    string NewLeague(int row)
    {
        Start();
        Click("btn_yeni");
        See("SL");
        Click("SL");
        See("Menu_LigBaslat");
        Click("btn_next");
        // Next with no club chosen stays on the screen and only the title changes.
        Assert.Equal("Select Your Club", NavTitle);
        Assert.True(Shown("Menu_LigBaslat"));
        Click("grid1/row " + row);
        string club = Text("grid1/row " + row + "/ad");
        Click("btn_next");
        See("Menu_PuanDurumu", 8);
        return club;
    }

    [Fact]
    public void Job4_5_8_LeagueStartedAndSaved_StandingsFixtureSquadChange_LoadedBack()
    {
        string club = NewLeague(2);

        // the league: its fixture is made and saved
        Assert.Equal("LEAGUE", Title);
        Assert.Equal(club, User.team.ad);
        // The save file is game_<org id>.json and exists as soon as the league starts.
        Assert.True(File.Exists(Path.Combine(dir, "game_" + League.org.id + ".json")));

        // standings: the top ten and the bottom three, then the top three and the rest; the user's club marked
        Assert.Equal(Nums(1, 10), Cells("grid_standing1", "num"));
        Assert.Equal(Nums(16, 3), Cells("grid_standing2", "num"));
        // The club, upper-cased and marked, appears exactly once across both grids.
        Assert.Single(Cells("grid_standing1", "ad").Concat(Cells("grid_standing2", "ad")), a => a == club.ToUpper() + " *");
        Click("btn_down");
        Assert.Equal(Nums(1, 3), Cells("grid_standing1", "num"));
        Assert.Equal(Nums(11, 8), Cells("grid_standing2", "num"));

        // the fixture by week, and the club's own
        Click("btn back");
        Assert.Equal("WEEK 1", Grid("grid_allFixture").columnText);
        Assert.Equal(9, Grid("grid_allFixture").rows.Count);
        Assert.All(Cells("grid_allFixture", "skor"), s => Assert.Equal("-", s));
        Assert.Single(Grid("grid_allFixture").rows, Marked);
        Click("btn_teamFixture");
        Assert.Equal(club.ToUpper(), Grid("grid_teamFixture").columnText);
        // The team fixture label has two spaces after WEEK, and the first 10 weeks are listed.
        Assert.Equal(Nums(1, 10).Select(w => "WEEK  " + w), Cells("grid_teamFixture", "hafta"));
        Assert.All(Grid("grid_teamFixture").rows, r => Assert.True(Marked(r)));

        // the squad: drag a reserve onto the third squad player
        Click("btn1");
        See("Menu_Oyuncular");
        Assert.Equal(11, Grid("grid1").rows.Count);
        Assert.Equal(6, Grid("gridPlayers").rows.Count);
        List<string> squad = Cells("gridPlayers", "ad");
        // The first non-goalkeeper in the player list who is not already in the six-player squad.
        int reserve = Enumerable.Range(0, 11).First(i => !squad.Contains(Text("grid1/row " + i + "/ad")) && Text("grid1/row " + i + "/poz") != "GK");
        string name = Text("grid1/row " + reserve + "/ad"), outName = squad[2];
        Assert.Null(Driver.Drag("grid1/row " + reserve + "/select", "gridPlayers/row 2/select"));
        Assert.Equal(name, Text("gridPlayers/row 2/ad"));
        Assert.DoesNotContain(outName, Cells("gridPlayers", "ad"));
        // The replaced player's id is taken now, before the restart clears the screen state.
        int outId = User.players.Find(p => p.data.ad == outName).data.id;

        // Load after a new start: the saved career with its state; chosen, it comes back with the squad change
        Start();
        Click("btn_yukle");
        See("Menu_YukleOrg");
        Assert.Single(Grid("grid").rows);
        // The load row shows three spaces after "Week" and the week out of 17.
        Assert.Equal(new[] { "Super League", club.ToUpper(), "Week   1 / 17" }, new[] { "o_ad", "t_ad", "durum" }.Select(c => Text("grid/row 0/" + c)));
        Click("btn1");
        // The second tab (national teams) has no saved career.
        Assert.Empty(Grid("grid").rows);
        Click("btn0");
        Click("grid/row 0");
        See("Menu_PuanDurumu");
        Assert.Equal(club, User.team.ad);
        Click("btn1");
        See("Menu_Oyuncular");
        Assert.Equal(name, Text("gridPlayers/row 2/ad"));
        // After loading, the replaced player is no longer among the squad's shooters.
        Assert.DoesNotContain(outId, User.squad.shooters);
    }

    // the computer shoots and the user keeps goal by a key or a glove button: the keeper commits to a side
    static void KeepGoal(Action dive, string glove)
    {
        // Waits up to 30 s for the computer's turn. Once the dive is chosen the glove button
        // hides, and 0.4 s into the shot the keeper must have moved over 0.3.
        Assert.True(Until(PcTurn, 30), "the glove buttons when the computer shoots");
        Vector2 start = GkController.current.position2d;
        dive();
        Assert.False(Shown(glove));
        Assert.True(Until(() => Gc.state == ShotState.shooting, 5));
        Wait(0.4f);
        Assert.True(Vector2.Distance(start, GkController.current.position2d) > 0.3f, "the keeper moves");
    }

    [Fact]
    public void Job6_10_11_12_14_15_LeagueWeekMatchToResults_SeasonEndsWithTheChampion()
    {
        NewLeague(5);
        Click("btn_next");
        See("Menu_HaftaMaclar");
        Assert.Equal("WEEK 1 MATCHES", Title);
        Assert.Equal(9, Grid("grid").rows.Count);
        Assert.All(Cells("grid", "skor"), x => Assert.Equal("vs", x));
        Assert.Single(Grid("grid").rows, Marked);

        Click("btn_next");
        Assert.True(Until(() => Gc is GameController1, 5), "the stadium");
        See("btn_1", 10);
        Assert.Equal("Week 1", Text("pnl_match/title"));
        Click("btn_1");
        Assert.Equal(GameMode.penalty, Game.mode);

        // before the first shot the hint shows and holds the game; its OK lets the shot go
        See("Menu_Tutorial", 30);
        Assert.True(Game.isPause);
        // A swipe while the hint pauses the game must not start a shot.
        Swipe(2.5f, 1);
        Assert.Equal(ShotState.none, Gc.state);
        Click("btn next");
        Assert.False(Shown("Menu_Tutorial"));

        // a swipe at the goal's middle, under the bar, scores (the keeper may save one: a few tries)
        int goals = 0;
        for (int i = 0; i < 3 && goals == 0; i++)
        {
            Assert.True(Until(HumanTurn, 30));
            Wait(1);   // the camera turns round to the goal
            Swipe(0, 2.1f);
            Assert.NotEqual(ShotState.none, Gc.state);
            // States after shooting are outcomes, so only a settled shot is judged a goal or not.
            if (Until(() => Gc.state > ShotState.shooting, 4) && Gc.state == ShotState.goal) goals++;
        }
        // The loop stops at the first goal, so a goal must come within three tries and exactly one
        // is counted.
        Assert.Equal(1, goals);
        Assert.True(Until(() => Text("pnl_scoreBoard/score") == Game.homeTeam.score + " - " + Game.awayTeam.score, 3));

        KeepGoal(() => Driver.Key("LeftArrow"), "btn_jumpLeft");

        // pause holds the shot clock; continue goes on
        Assert.True(Until(HumanTurn, 30));
        Click("btn_pause");
        See("Menu_Duraklat");
        Assert.True(Game.isPause);
        string clock = Text("pnl_timer/value");
        Wait(2);
        // The shot clock must not move for 2 s while paused, and must move within 1.5 s after
        // continuing.
        Assert.Equal(clock, Text("pnl_timer/value"));
        Click("btn_continue");
        Assert.True(Shown("btn_pause") && !Game.isPause);
        Wait(1.5f);
        Assert.NotEqual(clock, Text("pnl_timer/value"));

        KeepGoal(() => Driver.Enter("btn_jumpRight"), "btn_jumpRight");

        // the rest of the turns: shots run out on the 8-second clock
        See("Menu_MacSonu", 120);
        string score = Game.homeTeam.score + " - " + Game.awayTeam.score;
        Assert.Equal(score, Text("pnl_score/score"));
        Assert.Equal(new[] { Game.match.team1.ad, Game.match.team2.ad }, new[] { Text("pnl_score/ad1"), Text("pnl_score/ad2") });
        foreach (string g in new[] { "grid1", "grid2" })
        {
            Assert.Equal(new[] { "GK", "1", "2", "3", "4", "5" }, Cells(g, "num"));
            // Rows are the keeper then five shooters, and each keeper row ends with " / 5".
            Assert.EndsWith(" / 5", Text(g + "/row 0/kurtaris"));
        }
        string mine = Game.myTeam == Game.homeTeam ? "grid1" : "grid2";
        // One of the user's shooter rows (row 0, the keeper, skipped) shows its goal cell in pure
        // green.
        Assert.Contains(Grid(mine).rows.Skip(1), r => r["gol"].Color.g == 1 && r["gol"].Color.r == 0);

        // Next (no ad is shown at the match end) saves the result: the week's results with the other matches played, the players' stats
        Wait(1.1f);
        Click("btn_next");
        See("Menu_HaftaSonuc");
        Assert.Equal("WEEK 1 RESULTS", Title);
        Assert.Equal(9, Grid("grid").rows.Count);
        Assert.All(Cells("grid", "skor"), x => Assert.Matches(@"^\d+ - \d+$", x));
        Assert.Contains(score, Cells("grid", "skor"));
        GameData saved = DataFile.LoadClass<GameData>("game_" + League.org.id);
        // The save holds week 1 and one game played. Every ace player has one match, and the
        // single goal scored above is counted both in memory and in the save.
        Assert.Equal(1, saved.week);
        Assert.Equal(1, saved.gameCount);
        Assert.All(User.GetAcePlayers(), p => Assert.Equal(1, p.stats.mac));
        Assert.Equal(1, User.players.Sum(p => p.stats.gol));
        Assert.Equal(1, saved.stats.Sum(x => x.gol));

        // the weeks up to the last through the career classes; the last one played
        for (int w = 2; w <= 16; w++)
        {
            DataMatch m = League.group.GetMatch(w, User.team.id);
            // The user wins each of weeks 2-16 by 3-0, home or away: skor2 = 3 - skor1.
            m.skor1 = m.t1_id == User.team.id ? 3 : 0;
            m.skor2 = 3 - m.skor1;
            m.durum = 1;
            League.PlayGroupsWeekMatches(Phase.none, w, false, true);
            League.IncGroupsWeek(Phase.none);
        }
        // These weeks bypass the match screen, so the game count is set by hand to 16 played.
        Game.gameCount = 16;
        Click("btn_next");
        See("Menu_PuanDurumu");
        Click("btn_next");
        See("Menu_HaftaMaclar");
        Assert.Equal("WEEK 17 MATCHES", Title);
        Click("btn_next");
        See("btn_1", 10);
        Click("btn_1");
        Assert.True(Until(() => HumanTurn() || Shown("Menu_Tutorial"), 40));
        Assert.False(Shown("Menu_Tutorial"));   // no hint once a match has been played
        Driver.Key("X");                        // GameController1's key that ends the match
        See("Menu_MacSonu");
        Wait(1.1f);
        Click("btn_next");
        See("Menu_HaftaSonuc");
        Assert.Equal("WEEK 17 RESULTS", Title);
        Click("btn_next");
        See("Menu_SezonSonu");
        Assert.True(League.group.isComplated);
        Assert.Equal("Super League Champion", Text("org_ad"));
        // The champion shown is the top of the final standings.
        Assert.Equal(League.group.stats[0].team.ad.ToUpper(), Text("takim_ad"));
    }

    // the user's matches of a phase end as given, the others are played by the career classes
    static void PlayPhase(Phase phase, int userGoals, int rivalGoals)
    {
        GroupManager gm = League.GetGroup(phase, User.team);
        // Starts at nextWeek so weeks already played are not overwritten.
        for (int w = gm.nextWeek; w <= gm.weekCount; w++)
        {
            DataMatch m = gm.GetMatch(w, User.team.id);
            bool home = m.t1_id == User.team.id;
            m.skor1 = home ? userGoals : rivalGoals;
            m.skor2 = home ? rivalGoals : userGoals;
            m.durum = 1;
            // Only the groups phase passes true as the last argument.
            League.PlayGroupsWeekMatches(phase, w, false, phase == Phase.groups);
            League.IncGroupsWeek(phase);
        }
    }

    // ... then Load brings the career back
    string PlayPhaseAndLoad(Phase phase, int userGoals, int rivalGoals)
    {
        PlayPhase(phase, userGoals, rivalGoals);
        GameData.Save();
        Start();
        Click("btn_yukle");
        See("Menu_YukleOrg");
        Click("btn1");
        // The state text is read before the row is opened.
        string state = Text("grid/row 0/durum");
        Click("grid/row 0");
        See("Menu_Turnuva", 3);
        Wait(1.5f);
        return state;
    }

    [Fact]
    public void Job7_TournamentTeamFromThePots_Draw_Groups_QuarterFinals_Elimination()
    {
        Start();
        Click("btn_yeni");
        See("Menu_YeniOrg");
        Click("btn1");
        See("CA16");
        Click("CA16");
        See("Menu_TurnuvaBaslat");
        Assert.All(Enumerable.Range(1, 4), i => Assert.Equal(4, Grid("pot " + i).rows.Count));
        Click("btn_next");
        Assert.Equal("Select Your Team", NavTitle);
        string team = Text("pot 1/row 2/ad");
        Click("pot 1/row 2");
        // All teams get one country, so the draw must still end. Task.Run bounds it to 30 s in
        // case it never does.
        Menu_YeniOrg.current.mTeams.ForEach(t => t.ulke = "br");
        Click("btn_next");

        // the draw, even with all teams of one country: four groups of four, one team from each pot, the user's team marked
        Assert.True(System.Threading.Tasks.Task.Run(() => See("pnlGroups", 8)).Wait(30000), "the draw does not end");
        Wait(1);
        var drawn = Enumerable.Range(1, 4).SelectMany(i => Cells("draw " + i, "ad")).ToList();
        Assert.Equal(16, drawn.Distinct().Count());
        Assert.Single(drawn, a => a == team + " *");
        // Each group has one team from each pot, in pot order 1 to 4.
        Assert.All(Enumerable.Range(1, 4), i => Assert.Equal(new[] { 1, 2, 3, 4 },
            Grid("draw " + i).rows.Select(r => ((DataTeam)r.items["team"]).torba)));
        Click("btn_next");
        See("Menu_Gruplar", 8);

        // the groups screen: the own group with its weeks, all groups, all matches by week
        Assert.Equal("TOURNAMENT", Title);
        Assert.Contains(team + " *", Cells("grid_standing", "ad"));
        // A group of four plays 3 weeks of 2 matches.
        Assert.All(Enumerable.Range(1, 3), w => Assert.Equal(2, Grid("week " + w).rows.Count));
        Assert.True(File.Exists(Path.Combine(dir, "game_" + League.org.id + ".json")));
        Click("btn all groups");
        Assert.All(Enumerable.Range(1, 4), i => Assert.True(Shown("group " + i) && Grid("group " + i).rows.Count == 4));
        Click("group 3");
        Click("btn next group");
        // Group 3 followed by next group shows Group D, so groups 1-4 read A-D.
        Assert.Equal("Group D", Grid("grid_standing").columnText);
        Click("btn all matches");
        Click("btn next week");
        Assert.Equal("Week 1", Text("title week/text"));
        Assert.All(Enumerable.Range(1, 4), i => Assert.Equal(2, Grid("matches " + i).rows.Count));
        Assert.Equal("NEXT MATCH", Text("btn_next/text"));

        // the groups complete with the user's team winning: CA16 goes on to the quarter-finals
        Assert.Equal("Groups", PlayPhaseAndLoad(Phase.groups, 3, 0));
        Assert.Equal(Phase.quarterFinals, League.phase);
        Assert.Equal(Phase.quarterFinals, DataFile.LoadClass<GameData>("game_" + League.org.id).phase);
        Click("btn_next");
        See("Menu_Raundlar");
        // CA16 goes from the groups straight to the quarter-finals: no round-of-16 button. Four
        // matches give 8 names.
        Assert.False(Shown("btn round16"));
        Assert.False(Shown("eleminated"));
        List<string> pairs = Cells("matches1", "ad1").Concat(Cells("matches1", "ad2")).ToList();
        Assert.Equal(8, pairs.Count);
        Assert.Contains(team + " *", pairs);

        // the quarter-final lost: its score on the rounds tab shown again, then eliminated
        PlayPhase(Phase.quarterFinals, 0, 2);
        Click("btn0");
        Click("btn1");
        GridRow own = Grid("matches1").rows.Single(Marked);
        // The score reads from the home side, so a 0-2 loss shows "0 - 2" only when the user's
        // team is listed first.
        Assert.Equal(own["ad1"].Text.EndsWith(" *") ? "0 - 2" : "2 - 0", own["skor"].Text);
        Assert.Equal("Quarter Finals", PlayPhaseAndLoad(Phase.quarterFinals, 0, 2));
        Assert.True(League.eliminated);
        See("Menu_Raundlar");
        Assert.True(Shown("eleminated"));
        Assert.Equal("NEXT", Text("btn_next/text"));
        Click("btn_next");
        See("Menu_TurnuvaBaslat");
    }

    [Fact]
    public void Job7_EU16TakesTheThirdPlacedTeamsOfGroupsAToD()
    {
        Start();
        Click("btn_yeni");
        See("Menu_YeniOrg");
        Click("btn1");
        See("EU16");
        Click("EU16");
        See("Menu_TurnuvaBaslat");
        Click("pot 1/row 0");
        Click("btn_next");
        See("pnlGroups", 8);
        Wait(1);
        Click("btn_next");
        See("Menu_Gruplar", 8);

        // the user's team third in its group: beaten by the two above it, beating the last
        GroupManager gm = League.GetGroup(Phase.groups, User.team);
        // The order is rival, rival, user, last. Each team beats every team after it 2-0, so the
        // user's team ends third, beating only the last.
        int[] order = { gm.teams.Find(t => t.id != User.team.id).id, 0, User.team.id, 0 };
        order[1] = gm.teams.Find(t => t.id != order[0] && t.id != order[2]).id;
        order[3] = gm.teams.Find(t => Array.IndexOf(order, t.id) < 0).id;
        foreach (DataMatch m in gm.matches)
        {
            bool first = Array.IndexOf(order, m.t1_id) < Array.IndexOf(order, m.t2_id);
            m.skor1 = first ? 2 : 0;
            m.skor2 = first ? 0 : 2;
            m.durum = 1;
        }
        for (int w = 1; w <= gm.weekCount; w++)
        {
            League.PlayGroupsWeekMatches(Phase.groups, w, false, true);
            League.IncGroupsWeek(Phase.groups);
        }
        Assert.Equal("Groups", PlayPhaseAndLoad(Phase.groups, 0, 0));
        gm = League.GetGroup(Phase.groups, User.team);
        Assert.Equal(3, gm.GetTeamStats(User.team.id).num);
        // Only groups with id 0-3 (A-D) send their third-placed team on, giving 8 round-of-16
        // ties. Otherwise the team is out and the phase stays at groups.
        Assert.Equal(gm.id >= 4, League.eliminated);
        Assert.Equal(gm.id < 4 ? Phase.roundOf16 : Phase.groups, League.phase);
        Assert.Equal(gm.id < 4 ? 8 : 0, League.GetGroups(Phase.roundOf16).Count);
    }

    [Fact]
    public void Job9_10_11_QuickMatchOnAPhone_StartScreen_FreeKicks_PauseExit_BackToTheQuickMatchScreen()
    {
        Start(phone: true);
        Click("btn_hizliMac");
        See("Menu_HizliMac");
        // Ten teams per page. btn_n1 turns the page, and btn1 switches to national teams, none of
        // which has the first club's name.
        Assert.Equal(10, Grid("grid1").rows.Count);
        string first = Text("grid1/row 0/ad");
        Click("btn_n1");
        Assert.NotEqual(first, Text("grid1/row 0/ad"));
        Click("btn1");
        Assert.DoesNotContain(first, Cells("grid1", "ad").Concat(Cells("grid2", "ad")));
        Click("btn_n1");
        // Page 2 of the national tab starts at the 11th name in alphabetical order.
        Assert.Equal(DataManager.CreateTeams(TeamType.national).Select(t => t.ad).OrderBy(a => a).ElementAt(10), Text("grid1/row 0/ad"));
        Click("btn0");
        Assert.Equal(first, Text("grid1/row 0/ad"));

        // one team missing: the title blinks and the match does not start
        Click("grid1/row 4");
        // The title is fully opaque before Next, so a blink shows as alpha below 0.5.
        Assert.True(Until(() => F("title_text").Color.a == 1, 3));
        Click("btn_next");
        Assert.True(F("title_text").Color.a < 0.5f, "the title blinks");
        Assert.False(Shown("Menu_MacBaslat"));

        // The first match is left by pause and exit, and the second is played out on the clock.
        for (int match = 0; match < 2; match++)
        {
            string[] teams = { Text("grid1/row 4/ad"), Text("grid2/row 7/ad") };
            Click("grid2/row 7");
            Click("btn_next");

            // the match start screen: both teams, their stars, a player model of each, then the stadium
            See("Menu_MacBaslat");
            Assert.Equal(teams, new[] { Text("match/ad1"), Text("match/ad2") });
            Assert.Equal("stars_r_" + Stars(Game.match.team1.guc), Image("guc1"));
            Assert.Equal("stars_l_" + Stars(Game.match.team2.guc), Image("guc2"));
            Assert.Contains(((BitModelViewer)F("model1")).target.GetComponent<BasePlayerController>().player, User.GetAcePlayers());
            Assert.Contains(((BitModelViewer)F("model2")).target.GetComponent<BasePlayerController>().player, Rival.GetAcePlayers());
            Assert.True(Until(() => Gc is GameController1, 5), "the stadium");
            See("btn_2", 10);
            Assert.Equal("Friendly Match", Text("pnl_match/title"));
            Click("btn_2");
            Assert.Equal(GameMode.freeKick, Game.mode);

            Assert.True(Until(() => Shown("Menu_Tutorial"), 30), "the hint before the first shot");
            Click("btn next");
            if (match == 0)
            {
                // a swipe by touch shoots; pause, exit: back to the quick-match screen
                Wait(1);
                Swipe(2.5f, 1.5f);
                Assert.NotEqual(ShotState.none, Gc.state);
                Assert.True(Until(() => Game.myTeam.shotCount == 1, 5), "the shot is counted");
                Click("btn_pause");
                See("Menu_Duraklat");
                Click("btn_exit");
                See("Menu_HizliMac");
                // The first team is chosen again before the second match.
                Click("grid1/row 4");
            }
        }

        // the second match runs out on the clock: the match end, then back to the quick-match screen
        See("Menu_MacSonu", 200);
        // A free-kick match ends after 5 shots by the user's team.
        Assert.Equal(5, Game.myTeam.shotCount);
        Wait(1.1f);
        Click("btn_next");
        See("Menu_HizliMac");
    }

    /// <summary>
    /// 50 or less gives 0 and over 90 gives 5. Otherwise (guc-41)/10: 51 to 60 give 1, 61 gives 2,
    /// 90 gives 4.
    /// </summary>
    static int Stars(int guc) { return guc <= 50 ? 0 : guc > 90 ? 5 : (guc - 41) / 10; }

    [Fact]
    public void Job13_FreeKickPracticeShootsOnASwipeAndResetsAfterTheShot()
    {
        Start(practice: true);
        Assert.IsType<GameController2>(Gc);
        Assert.True(Until(() => Gc.state == ShotState.none && Gc.ballPointer.enabled, 5));
        Vector3 spot = Gc.ball.position;
        Transform points = ((GameController2)Gc).shotPoints;

        for (int shot = 0; shot < 2; shot++)
        {
            Swipe(2.5f, 1.5f);
            Assert.Equal(ShotState.shooting, Gc.state);
            Wait(0.5f);
            // The ball's x grows toward the goal, by more than 3 m within 0.5 s.
            Assert.True(Gc.ball.position.x > spot.x + 3, "the ball flies to the goal");

            Assert.True(Until(() => Gc.state == ShotState.none, 4), "the scene resets after the shot");
            Assert.True(Gc.ballPointer.enabled);
            // After a reset the ball sits on a new shot point, 0.01 m tolerance, and there is
            // exactly one barrage in the scene.
            Assert.NotEqual(Geom.V2(spot), Gc.ball.position2d);
            Assert.Contains(points.Cast<Transform>(), p => Vector2.Distance(Geom.V2(p.position), Gc.ball.position2d) < 0.01f);
            Assert.Single(Engine.roots, g => g.name.StartsWith("barrage"));
            spot = Gc.ball.position;
        }
    }
}
