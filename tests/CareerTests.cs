/*
 * Checks the career classes directly, without screens: round-robin fixtures, the order of group
 * standings, knockout results that are never level, and a save and load round trip through
 * GameData. The constructor points Application.persistentDataPath at a new temporary folder for
 * each test, so saves stay apart. OrgTeams finds an organisation by its short name, builds its
 * teams, ties each team to the organisation's number and calls League.Init, and every test does
 * this before it creates groups.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;

public class CareerTests
{
    public CareerTests()
    {
        Application.persistentDataPath = Path.Combine(Path.GetTempPath(), "career_" + Guid.NewGuid().ToString("N"));
    }

    static List<DataTeam> OrgTeams(string kisa_ad)
    {
        DataOrg org = DataManager.CreateOrgs(TeamType.all).Find(x => x.kisa_ad == kisa_ad);
        List<DataTeam> teams = DataManager.CreateTeams(org.id);
        teams.ForEach(t => t.DefineOrg(org.num));
        League.Init(org);
        return teams;
    }

    [Theory]
    [InlineData(1, 17)]
    [InlineData(2, 34)]
    public void RoundRobinHasEveryPairOnceALeg(int mode, int weeks)
    {
        List<DataTeam> teams = OrgTeams("SL");
        GroupManager gm = League.CreateGroup(Phase.none, teams, mode);

        Assert.Equal(18, gm.teamCount);
        Assert.Equal(weeks, gm.weekCount);
        for (int w = 1; w <= weeks; w++)
        {
            List<DataMatch> ms = gm.GetWeekMatches(w);
            Assert.Equal(9, ms.Count);
            Assert.Equal(18, new HashSet<int>(ms.ConvertAll(m => m.t1_id).Concat(ms.ConvertAll(m => m.t2_id))).Count);
        }
        foreach (DataTeam a in teams)
            foreach (DataTeam b in teams)
                if (a.id < b.id)
                {
                    int ab = gm.matches.FindAll(m => m.t1_id == a.id && m.t2_id == b.id).Count;
                    int ba = gm.matches.FindAll(m => m.t1_id == b.id && m.t2_id == a.id).Count;
                    // Every pair meets once per leg, and with two legs the home side swaps, so
                    // each direction appears exactly once.
                    Assert.Equal(mode, ab + ba);
                    if (mode == 2) Assert.Equal(1, ab);
                }
    }

    [Fact]
    public void StandingsOrderByPointsThenGoalDifferenceThenGoalsFor()
    {
        List<DataTeam> teams = OrgTeams("CA16").GetRange(0, 4);
        GroupManager gm = League.CreateGroup(Phase.groups, teams, 1);
        // There are six results, one for each match of the four-team single-leg group, in the
        // order the matches list holds them; durum 1 marks a match as played.
        int[][] scores = { new[] { 3, 1 }, new[] { 2, 2 }, new[] { 1, 0 }, new[] { 4, 5 }, new[] { 0, 0 }, new[] { 2, 3 } };
        for (int i = 0; i < 6; i++)
        {
            gm.matches[i].skor1 = scores[i][0];
            gm.matches[i].skor2 = scores[i][1];
            gm.matches[i].durum = 1;
        }
        gm.UpdateStats();

        Assert.True(gm.isComplated);
        for (int i = 0; i < 4; i++)
        {
            DataMatchStats s = gm.stats[i];
            Assert.Equal(i + 1, s.num);
            Assert.Equal(3, s.o);
            Assert.Equal(s.a - s.y, s.av);
            // A win is worth three points and a draw one, so p is g times 3 plus b.
            Assert.Equal(s.g * 3 + s.b, s.p);
            if (i > 0)
            {
                DataMatchStats u = gm.stats[i - 1];
                Assert.True(u.p > s.p || (u.p == s.p && (u.av > s.av || (u.av == s.av && u.a >= s.a))));
            }
        }
    }

    [Fact]
    public void SimulatedKnockoutsAreNeverLevel()
    {
        List<DataTeam> teams = OrgTeams("CL");
        User.SetupTeam(teams[0]);
        // The pairs from index 2 to 31 make 15 two-team groups in each phase, which keeps the
        // user's team, at index 0, out of all of them.
        for (int i = 2; i < 32; i += 2)
        {
            League.CreateGroup(Phase.quarterFinals, teams.GetRange(i, 2), 1);
            League.CreateGroup(Phase.roundOf16, teams.GetRange(i, 2), 2);
        }
        // a single leg (the other cups' knockouts)
        League.PlayGroupsWeekMatches(Phase.quarterFinals, 1, false, false);
        Assert.All(League.GetGroupMatches(Phase.quarterFinals), m => Assert.NotEqual(m.skor1, m.skor2));

        // two legs (CL): level on aggregate is settled after the second leg
        League.PlayGroupsWeekMatches(Phase.roundOf16, 1, true, true);
        League.PlayGroupsWeekMatches(Phase.roundOf16, 2, true, true);
        League.UpdateAllGroupsStats();
        foreach (GroupManager gm in League.GetGroups(Phase.roundOf16))
        {
            Assert.True(gm.isComplated);
            Assert.NotEqual(0, gm.stats[0].av);
        }
    }

    [Fact]
    public void SaveThenLoadGivesBackTheCareer()
    {
        List<DataTeam> teams = OrgTeams("SL");
        User.SetupTeam(teams[3]);
        League.phase = Phase.none;
        League.eliminated = false;
        League.CreateGroup(Phase.none, teams, 1);
        League.PlayGroupsWeekMatches(Phase.none, 1, false, true);
        League.IncGroupsWeek(Phase.none);
        DataMatch mine = League.group.GetMatch(1, User.team.id);
        mine.skor1 = 4;
        mine.durum = 1;
        User.players[2].stats.gol = 3;
        User.ChangeSquadPlayers(User.GetAcePlayers()[1], User.players[6]);
        Game.gameCount = 1;
        GameData.Save();
        // The state that Save wrote is captured as a string before anything else changes it.
        string before = Describe();

        // League.Init(null), a different user team and gameCount 0 all change what Describe reads,
        // so equal strings after Load can only come from the file.
        League.Init(null);
        User.SetupTeam(teams[0]);
        Game.gameCount = 0;
        GameData.Load(DataFile.LoadClass<GameData>("game_1"));

        Assert.Equal(before, Describe());
        DataMatch m = League.group.GetMatch(1, User.team.id);
        // The loaded week-1 match holds the user's team as team1 or team2.
        Assert.Contains(User.team, new[] { m.team1, m.team2 });
    }

    /// <summary>
    /// Builds one string from the org, phase, elimination flag, game count, user team and current
    /// week, then each match's week, team names and score, the ace players' ids and every player's
    /// goals.
    /// </summary>
    static string Describe()
    {
        string s = League.org.kisa_ad + League.phase + League.eliminated + Game.gameCount + User.team.id + League.group.week;
        foreach (DataMatch m in League.group.matches)
            s += "|" + m.hafta + m.team1.ad + m.team2.ad + m.Score("-");
        foreach (Player p in User.GetAcePlayers())
            s += "|" + p.data.id;
        foreach (Player p in User.players)
            s += "|" + p.stats.gol;
        return s;
    }
}
