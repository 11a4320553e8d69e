/*
 * An organisation row; each get of logo or flag loads a texture by lowercased short name, for
 * example "CL" gives orgs/cl and orgs/cl_flag.
 */
using UnityEngine;

public class DataOrg
{
    public int id;
    public string ad;
    public string kisa_ad;
    public int num;
    public TeamType takim_tur;

    public Texture logo
    {
        get { return DataFile.LoadResTexture("orgs/" + kisa_ad.ToLower()); }
    }

    public Texture flag
    {
        get { return DataFile.LoadResTexture("orgs/" + kisa_ad.ToLower() + "_flag"); }
    }
}
