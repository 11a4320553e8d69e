/*
 * Holds the user's team, its players and the chosen squad. SetupTeam loads the players and picks
 * the best squad.
 */
using System.Collections.Generic;

public static class User
{
    public static DataTeam team;
    public static List<Player> players;
    public static Squad squad;

    public static void SetupTeam(DataTeam Team)
    {
        team = Team;
        players = DataManager.CreatePlayers(team.id);
        squad = Squad.Select(players);
    }

    public static List<Player> GetAcePlayers()
    {
        return squad.GetPlayers(players);
    }

    // the other player takes the squad player's place
    public static void ChangeSquadPlayers(Player squadPlayer, Player otherPlayer)
    {
        // A player who is neither the goalkeeper nor a shooter makes IndexOf give -1, and the
        // assignment throws.
        if (squad.gk == squadPlayer.data.id)
            squad.gk = otherPlayer.data.id;
        else
            squad.shooters[squad.shooters.IndexOf(squadPlayer.data.id)] = otherPlayer.data.id;
    }
}
