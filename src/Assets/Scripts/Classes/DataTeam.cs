using UnityEngine;

public class DataTeam
{
    public int id;
    public string ad;
    public string kisa_ad;
    public TeamType tur;
    public string ulke;
    public int guc;
    public int torba;
    public UniformColor forma1_renk;
    public int activeUniform = 1;

    // the team's pot in the organisation of each number of its type (index: DataOrg.num), 0: not in it
    public int[] torbalar;

    public Texture logo
    {
        get { return DataFile.LoadResTexture("logos/t" + id); }
    }

    public Texture uniform1Texture
    {
        get { return DataFile.LoadResTexture("uniforms/" + forma1_renk); }
    }

    public void DefineOrg(int num)
    {
        torba = torbalar[num];
    }
}
