/*
 * A fixture between two teams in a week (hafta). Only the team ids are saved; GameData.Load links
 * the team objects again after loading.
 */
using System.ComponentModel;
using System.Reflection;
using System.Text.Json.Serialization;

public class DataMatch
{
    public int t1_id;
    public int t2_id;
    [JsonIgnore]
    public DataTeam team1;
    [JsonIgnore]
    public DataTeam team2;
    public int hafta;
    public int durum;
    public int skor1;
    public int skor2;
    public Phase phase;

    public string Score(string text)
    {
        // A durum of 0 shows the given placeholder; any other value shows the score, for example
        // "2 - 1".
        return durum == 0 ? text : skor1 + " - " + skor2;
    }

    public string PhaseName()
    {
        // A Phase member with no Description attribute makes this throw NullReferenceException.
        return typeof(Phase).GetField(phase.ToString()).GetCustomAttribute<DescriptionAttribute>().Description;
    }
}
