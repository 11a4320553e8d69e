/*
 * Saves a career as JSON under game_<org id> and restores it. Save reads the state of League, User
 * and Game. Load builds the organisation and its teams again from the tables, links the saved
 * groups' team ids to those objects, and restores the user's team, squad and player stats.
 */
using System.Collections.Generic;

// a saved career
public class GameData
{
    public int org_id;
    public int team_id;
    public int week;
    public Phase phase;
    public bool eliminated;
    public int gameCount;
    public Squad squad;
    public List<DataPlayerStats> stats;
    public List<GroupManager> groups;

    public static void Save()
    {
        GameData data = new GameData();
        data.org_id = League.org.id;
        data.team_id = User.team.id;
        // If the user's team is in no group of the current phase, GetGroup gives null and this
        // line throws.
        data.week = League.GetGroup(League.phase, User.team).week;
        data.phase = League.phase;
        data.eliminated = League.eliminated;
        data.gameCount = Game.gameCount;
        data.squad = User.squad;
        // Stats are stored by list position, so Load relies on CreatePlayers giving the players in
        // the same order.
        data.stats = User.players.ConvertAll(x => x.stats);
        data.groups = League.groups;
        DataFile.SaveClass("game_" + data.org_id, data);
    }

    public static void Load(GameData data)
    {
        // Init empties League.groups before the saved groups are added back.
        League.Init(DataManager.CreateOrg(data.org_id));
        League.phase = data.phase;
        League.eliminated = data.eliminated;

        Dictionary<int, DataTeam> teams = new Dictionary<int, DataTeam>();
        foreach (DataTeam team in DataManager.CreateTeams(data.org_id))
        {
            // Sets each team's pot for this organisation's number.
            team.DefineOrg(League.org.num);
            teams[team.id] = team;
        }

        foreach (GroupManager gm in data.groups)
        {
            gm.teams = new List<DataTeam>();
            foreach (DataMatchStats s in gm.stats)
            {
                // A saved id that is not among the organisation's teams throws
                // KeyNotFoundException.
                s.team = teams[s.takim_id];
                gm.teams.Add(s.team);
            }
            foreach (DataMatch m in gm.matches)
            {
                m.team1 = teams[m.t1_id];
                m.team2 = teams[m.t2_id];
            }
            League.groups.Add(gm);
        }

        // SetupTeam picks a fresh squad, which the next line replaces with the saved one.
        User.SetupTeam(teams[data.team_id]);
        User.squad = data.squad;
        for (int i = 0; i < data.stats.Count; i++)
            User.players[i].stats = data.stats[i];

        Game.gameCount = data.gameCount;
    }
}
