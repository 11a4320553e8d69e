/// <summary>
/// A player's running counts, saved in GameData in the order of User.players.
/// </summary>
public class DataPlayerStats
{
    public int mac;
    public int kurtaris;
    public int sut;
    public int gol;
}
