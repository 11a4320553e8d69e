/*
 * A team's row in a group table, filled by GroupManager.UpdateStats; only the id is saved and the
 * team is linked on load.
 */
using System.Text.Json.Serialization;

public class DataMatchStats
{
    public int takim_id;
    [JsonIgnore]
    public DataTeam team;
    public int num;
    public int o;
    public int g;
    public int b;
    public int m;
    public int a;
    public int y;
    public int av;
    public int p;
    public PtsUp up;
}
