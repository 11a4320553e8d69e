/*
 * Holds one group of a phase: its fixtures, which the constructor makes as a round robin, and its
 * table. Other code scores a match by setting its scores and setting durum to 1; UpdateStats then
 * rebuilds the table from the played matches. Only ids are serialized. The parameterless
 * constructor serves JSON loading, after which GameData.Load fills in teams and the team links.
 */
using System.Collections.Generic;
using System.Linq;
using System.Text.Json.Serialization;

public class GroupManager
{
    public int id;
    public Group name;
    public Phase phase;
    public int week;
    public int weekCount;
    [JsonIgnore]
    public List<DataTeam> teams;
    public List<DataMatch> matches;
    public List<DataMatchStats> stats;

    public GroupManager()
    {
    }

    // a round robin by the circle method: one leg with mode 1, home and away with mode 2
    public GroupManager(int Id, Phase Phase, List<DataTeam> Teams, int mode)
    {
        id = Id;
        // The group name is the Group member one above the id; for example, id 0 gives (Group)1.
        name = (Group)(id + 1);
        phase = Phase;
        // Copies the list, so later changes to the caller's list don't reach the group.
        teams = new List<DataTeam>(Teams);
        matches = new List<DataMatch>();
        stats = new List<DataMatchStats>();

        List<DataTeam> list = new List<DataTeam>(teams);
        // With an odd count, null is a bye. Its pairings are skipped, so one team rests each
        // round.
        if (list.Count % 2 == 1)
            list.Add(null);

        // For example, 4 teams give n = 4, 3 rounds and 2 matches a round; 5 teams give n = 6 and
        // 5 rounds.
        int n = list.Count;
        int rounds = n - 1;
        for (int r = 0; r < rounds; r++)
        {
            for (int i = 0; i < n / 2; i++)
            {
                DataTeam t1 = list[i];
                DataTeam t2 = list[n - 1 - i];
                if (t1 == null || t2 == null)
                    continue;
                // list[0] never moves. On odd rounds its pairing swaps home and away, so that team
                // alternates between home and away.
                if (i == 0 && r % 2 == 1)
                {
                    t1 = t2;
                    t2 = list[0];
                }
                AddMatch(r + 1, t1, t2);
                // The return leg comes one full cycle later; for example, with 4 teams the round 1
                // match is replayed in week 4.
                if (mode == 2)
                    AddMatch(r + 1 + rounds, t2, t1);
            }
            // Rotates every team except the first by one place: [A,B,C,D] becomes [A,D,B,C].
            DataTeam last = list[n - 1];
            list.RemoveAt(n - 1);
            list.Insert(1, last);
        }
        // With mode 2 the weeks are added out of order. OrderBy is stable, so matches within a
        // week keep the order they were added in.
        matches = matches.OrderBy(x => x.hafta).ToList();
        // For example, 4 teams in mode 2 give 3 × 2 = 6 weeks.
        weekCount = rounds * mode;

        foreach (DataTeam team in teams)
        {
            DataMatchStats s = new DataMatchStats();
            s.takim_id = team.id;
            s.team = team;
            // num starts as the position in the input order; UpdateStats compares against it to
            // show movement.
            s.num = stats.Count + 1;
            stats.Add(s);
        }
    }

    void AddMatch(int hafta, DataTeam t1, DataTeam t2)
    {
        DataMatch m = new DataMatch();
        m.t1_id = t1.id;
        m.t2_id = t2.id;
        m.team1 = t1;
        m.team2 = t2;
        m.hafta = hafta;
        m.phase = phase;
        matches.Add(m);
    }

    public int nextWeek
    {
        // League.IncGroupsWeek advances week; nextWeek is the one after it.
        get { return week + 1; }
    }

    public int teamCount
    {
        get { return teams.Count; }
    }

    public bool isComplated
    {
        // Also true when the group has no matches.
        get { return matches.TrueForAll(x => x.durum == 1); }
    }

    // the table from the played matches, ordered by points, goal difference, goals for (ties keep their last order)
    public void UpdateStats()
    {
        foreach (DataMatchStats s in stats)
        {
            // The table is reset first, so repeated calls don't count results twice.
            s.o = s.g = s.b = s.m = s.a = s.y = s.av = s.p = 0;
        }
        foreach (DataMatch match in matches)
        {
            if (match.durum == 1)
            {
                // A team id with no stats row gives null, and AddResult then throws.
                AddResult(GetTeamStats(match.t1_id), match.skor1, match.skor2);
                AddResult(GetTeamStats(match.t2_id), match.skor2, match.skor1);
            }
        }
        // For example, 7 points rank above 6. At equal points, goal difference decides, then goals
        // scored.
        stats = stats.OrderByDescending(x => x.p).ThenByDescending(x => x.av).ThenByDescending(x => x.a).ToList();
        for (int i = 0; i < stats.Count; i++)
        {
            DataMatchStats s = stats[i];
            // Compares the new position with the previous one: moving from 3rd to 1st is up, from
            // 1st to 3rd is down.
            s.up = (i + 1 == s.num) ? PtsUp.fix : (i + 1 < s.num ? PtsUp.up : PtsUp.down);
            s.num = i + 1;
        }
    }

    static void AddResult(DataMatchStats s, int goals, int against)
    {
        s.o++;
        s.a += goals;
        s.y += against;
        s.av = s.a - s.y;
        // A win gives 3 points, a draw 1 and a loss 0.
        if (goals > against)
        {
            s.g++;
            s.p += 3;
        }
        else if (goals == against)
        {
            s.b++;
            s.p++;
        }
        else
            s.m++;
    }

    public DataMatch GetMatch(int week, int teamId)
    {
        // Gives the first matching fixture, or null when the team has none that week, as in a bye.
        return matches.Find(x => x.hafta == week && (x.t1_id == teamId || x.t2_id == teamId));
    }

    public List<DataMatch> GetWeekMatches(int week)
    {
        return matches.FindAll(x => x.hafta == week);
    }

    public List<DataMatch> GetTeamMatches(MatchFindType type, int teamId)
    {
        // all gives every match of the team; played gives those with durum 1; any other type gives
        // those with any other durum.
        return matches.FindAll(x => (x.t1_id == teamId || x.t2_id == teamId) &&
            (type == MatchFindType.all || (type == MatchFindType.played) == (x.durum == 1)));
    }

    public DataMatchStats GetTeamStats(int teamId)
    {
        return stats.Find(x => x.takim_id == teamId);
    }
}
