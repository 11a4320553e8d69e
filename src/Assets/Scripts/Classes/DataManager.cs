/*
 * Builds organisations, teams and players from comma-separated text tables in Resources through
 * LoadTable. Each call reads and parses its whole table again, so CreateOrg and CreateTeam scan
 * every row and return fresh objects each time. Enum columns are parsed by member name; an unknown
 * name or a non-numeric number throws.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public static class DataManager
{
    public static List<DataOrg> CreateOrgs(TeamType type)
    {
        List<DataOrg> list = new List<DataOrg>();
        foreach (Dictionary<string, string> r in LoadTable("data/orgs"))
        {
            DataOrg org = new DataOrg();
            org.id = int.Parse(r["id"]);
            org.ad = r["ad"];
            org.kisa_ad = r["kisa_ad"];
            org.num = int.Parse(r["num"]);
            org.takim_tur = Parse<TeamType>(r["takim_tur"]);
            // The filter runs after parsing, so a malformed row throws even when its type would be
            // skipped.
            if (type == TeamType.all || type == org.takim_tur)
                list.Add(org);
        }
        return list;
    }

    public static DataOrg CreateOrg(int id)
    {
        // Find gives null when no row has that id.
        return CreateOrgs(TeamType.all).Find(x => x.id == id);
    }

    public static List<DataTeam> CreateTeams(TeamType type)
    {
        List<DataTeam> list = new List<DataTeam>();
        foreach (Dictionary<string, string> r in LoadTable("data/teams"))
        {
            DataTeam team = new DataTeam();
            team.id = int.Parse(r["id"]);
            team.ad = r["ad"];
            team.kisa_ad = r["kisa_ad"];
            team.tur = Parse<TeamType>(r["tur"]);
            team.ulke = r["ulke"];
            team.guc = int.Parse(r["guc"]);
            team.forma1_renk = Parse<UniformColor>(r["forma1_renk"]);
            // Index 0 stays 0, so the number Organisation.squad (0) puts the team in no
            // organisation. torba1 to torba3 give the pots for organisation numbers 1 to 3; for
            // example, torba2 = 4 puts the team in pot 4 of number 2.
            team.torbalar = new int[] { 0, int.Parse(r["torba1"]), int.Parse(r["torba2"]), int.Parse(r["torba3"]) };
            if (type == TeamType.all || type == team.tur)
                list.Add(team);
        }
        return list;
    }

    public static List<DataTeam> CreateTeams(int orgId)
    {
        DataOrg org = CreateOrg(orgId);
        // Keeps the teams of the organisation's type that have a nonzero pot at its number. An
        // unknown orgId gives a null org and throws here, and a num above 3 is out of range.
        return CreateTeams(org.takim_tur).FindAll(x => x.torbalar[org.num] > 0);
    }

    public static DataTeam CreateTeam(int id)
    {
        return CreateTeams(TeamType.all).Find(x => x.id == id);
    }

    public static int GetTeamCount(int orgId)
    {
        return CreateTeams(orgId).Count;
    }

    public static List<Player> CreatePlayers(int teamId)
    {
        List<Player> list = new List<Player>();
        foreach (Dictionary<string, string> r in LoadTable("data/players"))
        {
            // takim_id is parsed on every row, so one bad value throws even for other teams.
            if (int.Parse(r["takim_id"]) != teamId)
                continue;

            Player p = new Player();
            p.data = new DataPlayer();
            p.data.id = int.Parse(r["id"]);
            p.data.num = int.Parse(r["num"]);
            p.data.ad = r["ad"];
            p.data.ulke = r["ulke"];
            p.data.mevki = Parse<MainPos>(r["mevki"]);
            p.data.pozisyon = Parse<TacticPos>(r["pozisyon"]);
            p.data.kalite = int.Parse(r["kalite"]);
            p.data.ten = Parse<SkinColor>(r["ten"]);
            p.data.sac = Parse<HairColor>(r["sac"]);
            // The stats start at zero; GameData.Load replaces them with saved ones.
            p.stats = new DataPlayerStats();
            list.Add(p);
        }
        return list;
    }

    static T Parse<T>(string value) where T : struct
    {
        return (T)Enum.Parse(typeof(T), value);
    }

    // a text table: a header line, then one row a line, fields separated by commas
    static List<Dictionary<string, string>> LoadTable(string path)
    {
        // Removing carriage returns keeps a stray \r out of the last field when the file has
        // Windows line endings.
        string[] lines = Resources.Load<TextAsset>(path).text.Replace("\r", "").Split('\n');
        string[] header = lines[0].Split(',');
        List<Dictionary<string, string>> rows = new List<Dictionary<string, string>>();
        for (int i = 1; i < lines.Length; i++)
        {
            // Blank lines, such as the empty element after a trailing newline, are skipped.
            if (lines[i].Length == 0)
                continue;
            string[] fields = lines[i].Split(',');
            Dictionary<string, string> row = new Dictionary<string, string>();
            // Fields are matched to the header by position. A row with fewer fields throws, extra
            // fields are dropped, and with no quoting a value that contains a comma splits.
            for (int f = 0; f < header.Length; f++)
                row[header[f]] = fields[f];
            rows.Add(row);
        }
        return rows;
    }
}
