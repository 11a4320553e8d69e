/// <summary>
/// One row of the players table, filled by DataManager.CreatePlayers; saved careers don't store it.
/// </summary>
public class DataPlayer
{
    public int id;
    public int num;
    public string ad;
    public string ulke;
    public MainPos mevki;
    public TacticPos pozisyon;
    public int kalite;
    public SkinColor ten;
    public HairColor sac;
}
