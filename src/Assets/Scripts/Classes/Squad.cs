using System.Collections.Generic;

// the five shooters and the goalkeeper of a team, by player id
public class Squad
{
    public int gk;
    public List<int> shooters = new List<int>();

    // the best goalkeeper and the five best others
    public static Squad Select(List<Player> players)
    {
        List<Player> list = new List<Player>(players);
        list.Sort((x, y) => y.data.kalite.CompareTo(x.data.kalite));

        Squad squad = new Squad();
        squad.gk = list.Find(x => x.data.mevki == MainPos.G).data.id;
        foreach (Player p in list)
        {
            if (p.data.mevki != MainPos.G && squad.shooters.Count < 5)
                squad.shooters.Add(p.data.id);
        }
        return squad;
    }

    // the goalkeeper first, then the five shooters
    public List<Player> GetPlayers(List<Player> players)
    {
        List<Player> ret = new List<Player>();
        ret.Add(players.Find(x => x.data.id == gk));
        foreach (int id in shooters)
            ret.Add(players.Find(x => x.data.id == id));
        return ret;
    }
}
