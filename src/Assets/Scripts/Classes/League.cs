using System.Collections.Generic;

public static class League
{
    public static DataOrg org;
    public static Phase phase;
    public static bool eliminated;
    public static List<GroupManager> groups = new List<GroupManager>();

    // the league's one group
    public static GroupManager group
    {
        get { return groups[0]; }
    }

    public static void Init(DataOrg Org)
    {
        org = Org;
        groups = new List<GroupManager>();
    }

    public static GroupManager CreateGroup(Phase phase, List<DataTeam> teams, int mode)
    {
        GroupManager gm = new GroupManager(GetGroups(phase).Count, phase, teams, mode);
        groups.Add(gm);
        return gm;
    }

    public static List<GroupManager> GetGroups(Phase phase)
    {
        return groups.FindAll(x => x.phase == phase);
    }

    public static GroupManager GetGroup(Phase phase, DataTeam team)
    {
        return GetGroup(phase, team.id);
    }

    public static GroupManager GetGroup(Phase phase, int teamId)
    {
        return groups.Find(x => x.phase == phase && x.teams.Exists(t => t.id == teamId));
    }

    public static List<DataMatch> GetGroupMatches(Phase phase)
    {
        List<DataMatch> list = new List<DataMatch>();
        foreach (GroupManager gm in GetGroups(phase))
            list.AddRange(gm.matches);
        return list;
    }

    public static int GetNextWeek(Phase phase)
    {
        return GetGroups(phase)[0].nextWeek;
    }

    public static void UpdateAllGroupsStats()
    {
        foreach (GroupManager gm in groups)
            gm.UpdateStats();
    }

    public static void IncGroupsWeek(Phase phase)
    {
        foreach (GroupManager gm in GetGroups(phase))
            gm.week++;
    }

    // Plays every match of that week in that phase but the user's, from the teams' strength (Menu_MacSonu.SaveGame).
    // playEkMaclar (the league, the group phases, CL): a match may end level; false (the other cups' knockout
    // rounds, all single-leg) settles each match by extra shots. playEkLig (CL, whose ties up to the semi-finals
    // have two legs): a knockout tie level on aggregate after its last leg is settled by extra shots in that leg.
    public static void PlayGroupsWeekMatches(Phase phase, int week, bool playEkLig, bool playEkMaclar)
    {
        foreach (GroupManager gm in GetGroups(phase))
        {
            bool settle = !playEkMaclar || (playEkLig && phase > Phase.groups && week == gm.weekCount);
            foreach (DataMatch m in gm.GetWeekMatches(week))
            {
                if (m.durum == 1 || m.t1_id == User.team.id || m.t2_id == User.team.id)
                    continue;

                m.skor1 = Shots(m.team1, m.team2, 5);
                m.skor2 = Shots(m.team2, m.team1, 5);
                m.durum = 1;
                while (settle && Aggregate(gm, m) == 0)
                {
                    m.skor1 += Shots(m.team1, m.team2, 1);
                    m.skor2 += Shots(m.team2, m.team1, 1);
                }
            }
        }
    }

    // goals from penalty shots: the stronger the shooter's team against the keeper's, the likelier
    static int Shots(DataTeam shooter, DataTeam keeper, int count)
    {
        int goals = 0;
        for (int i = 0; i < count; i++)
        {
            if (Geom.Randomize(0, 100) < 65 + (shooter.guc - keeper.guc) / 2)
                goals++;
        }
        return goals;
    }

    // the goal difference of m.team1 over the played matches of a knockout pair
    static int Aggregate(GroupManager gm, DataMatch m)
    {
        int diff = 0;
        foreach (DataMatch x in gm.matches)
        {
            if (x.durum == 1)
                diff += (x.t1_id == m.t1_id) ? x.skor1 - x.skor2 : x.skor2 - x.skor1;
        }
        return diff;
    }
}
