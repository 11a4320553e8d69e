/*
 * Keeps the rival team's players and the squad picked from them. SetupTeam must run before
 * GetAcePlayers, which gives the goalkeeper and then the shooters.
 */
using System.Collections.Generic;

public static class Rival
{
    static List<Player> _players;
    static Squad _squad;

    public static void SetupTeam(DataTeam team)
    {
        _players = DataManager.CreatePlayers(team.id);
        _squad = Squad.Select(_players);
    }

    public static List<Player> GetAcePlayers()
    {
        return _squad.GetPlayers(_players);
    }
}
