/*
 * Lets the user pick an organization. On the first show, each org from DataManager is bound to the
 * control named by its kisa_ad and given its logo and a click handler. Picking one stores it and
 * its teams in the public fields, sorts the teams by ad, assigns the org num to each team, and
 * opens a start menu.
 */
using UnityEngine;
using System.Collections.Generic;
using Bitverse.Unity.Gui;

public class Menu_YeniOrg : BaseGUIMenu
{
    [HideInInspector]
    public DataOrg mOrg;
    [HideInInspector]
    public List<DataTeam> mTeams;

    public static Menu_YeniOrg current;
    List<DataOrg> _orgs;

    protected override void OnAwake()
    {
        current = this;
        Close();
    }

    protected override void OnStart()
    {
    }

    protected override void OnShow()
    {
        NavBar.Show(this, NavButton.back, "back", "next");

        // Controls are bound only once, and later shows reuse them.
        if (isFirstShow)
        {
            _orgs = DataManager.CreateOrgs(TeamType.all);
            foreach (DataOrg org in _orgs)
            {
                BitControl c = GetControl(org.kisa_ad);
                // Orgs that have no matching control are skipped.
                if (c == null)
                {
                    continue;
                }
                c.Data = org;
                c.Color = Trans.MakeColorOne(220, 255);
                c.enterColor = Color.white;
                (c as BitGroup).bgImage = org.logo as Texture2D;
                AddClick(c, Org_Click);
            }
        }
    }

    public override void OnBackClick()
    {
        Menu.Show(Menu_Ana.current);
    }

    public override void OnNextClick()
    {
    }

    public override bool OnMenuClick(int id)
    {
        // Menu id 0 shows panel "orgs 1"; any other id shows "orgs 2".
        if (id==0)
        {
            JQ.Show(GetControl("orgs 1"));
            JQ.Hide(GetControl("orgs 2"));
        }
        else
        {
            JQ.Hide(GetControl("orgs 1"));
            JQ.Show(GetControl("orgs 2"));
        }
        return true;
    }

    void Org_Click(object sender, MouseEventArgs e)
    {
        StartNewOrg((sender as BitControl).Data as DataOrg);
    }

    public void StartNewOrg(DataOrg org)
    {
        mOrg = org;
        mTeams = DataManager.CreateTeams(mOrg.id);
        mTeams.Sort((x, y) => { return x.ad.CompareTo(y.ad); });

        foreach (DataTeam team in mTeams)
        {
            team.DefineOrg(mOrg.num);
        }

        // Only an org with num 1 and club team type opens the league start menu; every other org
        // opens the tournament start menu.
        if (mOrg.num == 1 && mOrg.takim_tur == TeamType.club)
        {
            Menu.Show(Menu_LigBaslat.current);
        }
        else
        {
            Menu.Show(Menu_TurnuvaBaslat.current);
        }
    }
}
