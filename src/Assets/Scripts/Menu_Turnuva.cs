/*
 * Hub screen for a running tournament. It moves League.phase forward when the user's group is
 * finished, routes the nav buttons, and switches between the groups, rounds and players sub-menus
 * through OnMenuClick. CheckTournamentStatus decides between going through and elimination from
 * the user's rank, then CreateGroups draws the next phase's pairings from the finished standings
 * and the game is saved. OnShow runs that check before it sets the nav labels, because both read
 * League.phase and League.eliminated. Once the final is complete it hands over to Menu_SezonSonu,
 * unless that screen or Menu_Ayarlar was the previous menu.
 */
using UnityEngine;
using System.Collections.Generic;
using Bitverse.Unity.Gui;

public class Menu_Turnuva : BaseGUIMenu
{
    public static Menu_Turnuva current;
    BitControl _lastBtn;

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
        // Group stats are recalculated only on the first show after ResetFirstShow, which
        // Menu_TurnuvaBaslat.DoStart calls.
        if (isFirstShow)
        {
            League.UpdateAllGroupsStats();
        }

        // showMenu comes from the phase before the check, so a phase change made here does not
        // affect it until the next show.
        Phase lastPhase = League.phase;
        if (!League.eliminated && League.phase != Phase.final)
        {
            CheckTournamentStatus();
        }
        
        GetComponent<MenuItem>().showMenu = (lastPhase > Phase.groups ? 1 : 0 );

        if (League.phase == Phase.final && League.GetGroups(Phase.final)[0].isComplated)
        {
            NavBar.Show(this, NavButton.backNext, "exit", "next");
            NavBar.SetTitle(League.org.ad + " - Complated", League.org.flag);
        }
        else
        {
            NavBar.Show(this, NavButton.backNext, "exit", (League.eliminated ? "next" : "next match"));
            NavBar.SetTitle(League.org.ad, League.org.flag);
        }

        UpdatePanelColors(League.org.kisa_ad);

        // The jump to the season-end screen is skipped when the user returns from it or from
        // Menu_Ayarlar, so this screen can be revisited after the final.
        if (League.phase == Phase.final &&
           League.GetGroups(Phase.final)[0].isComplated && 
           Menu.lastMenu != Menu_SezonSonu.current &&
           Menu.lastMenu != Menu_Ayarlar.current)
        {
            // Clears showMenu and closes the sub-menus before switching, so none stays open behind
            // the season-end screen.
            GetComponent<MenuItem>().showMenu = -1;
            Menu_Gruplar.current.Close();
            Menu_Raundlar.current.Close();
            Menu.Show(Menu_SezonSonu.current);
            return;
        }
    }

    protected override void OnClose()
    {
        Menu_Gruplar.current.Close();
        Menu_Raundlar.current.Close();
        Menu_Oyuncular.current.Close();
        UpdatePanelColors(string.Empty);
    }
    
    public override bool OnMenuClick(int id)
    {
        bool goNext = true;
        // id 0 opens groups, id 1 opens rounds only after the group phase (otherwise it returns
        // false), and any other id opens players.
        if (id==0)
        {
            Menu_Gruplar.current.Show();
            Menu_Raundlar.current.Close();
            Menu_Oyuncular.current.Close();
        }
        else if (id == 1)
        {
            if (League.phase > Phase.groups)
            {
                Menu_Gruplar.current.Close();
                Menu_Raundlar.current.Show();
                Menu_Oyuncular.current.Close();
            }
            else
            {
                goNext = false;                        
            }
        }
        else
        {
            Menu_Gruplar.current.Close();
            Menu_Raundlar.current.Close();
            Menu_Oyuncular.current.Show();
        }
        return goNext;
    }

    public override void OnBackClick()
    {
        if (Menu_Gruplar.current.control.Visible)
        {
            Menu_Gruplar.current.OnBackClick();
        }
        else
        {
            Menu.Show(Menu_Ana.current);
        }
    }

    public override void OnNextClick()
    {
        // Checked in order: an eliminated user restarts the same org through Menu_YeniOrg; after
        // the groups, the first press opens the rounds tab; a finished final goes to the
        // season-end screen; only otherwise does the next match start.
        if (League.eliminated)
        {
            Menu_YeniOrg.current.StartNewOrg(League.org);
            return;
        }

        if ((League.phase > Phase.groups && !Menu_Raundlar.current.control.Visible))
        {
            GetComponent<MenuItem>().ClickButton(1);
            return;
        }

        if (League.phase == Phase.final && League.GetGroups(Phase.final)[0].isComplated)
        {
            Menu.Show(Menu_SezonSonu.current);
            return;
        }

        StartMatch();
    }

    public void UpdatePanelColors(string skin)
    {
        Color panelColor = Color.black;
        Color textColor = Color.white;

        // Any other skin, including the string.Empty passed by OnClose, keeps black panels with
        // white text.
        if (skin == "RU18")
        {
            panelColor = Color.red;
            textColor = Color.red;
        }
        else if (skin == "EU16")
        {
            panelColor = Trans.MakeColor(65, 225, 245);
            textColor = panelColor;
        }
        else if (skin == "CA16")
        {
            panelColor = Trans.MakeColor(200, 195, 0);
            textColor = panelColor;
        }

        Menu.current.pnl_buttons.SetColor(panelColor);
        Menu.current.control.SetColor(textColor);
    }

    void Menu_Click(object sender, MouseEventArgs e)
    {
        BitControl c = sender as BitControl;
        if (_lastBtn != null)
        {
            _lastBtn.SetColor(Trans.MakeColor(65, 65, 65));
            (_lastBtn.Data as BaseGUIMenu).Close();
        }
        _lastBtn = c;
        _lastBtn.SetColor(Trans.MakeColor(110, 190, 255));
        (_lastBtn.Data as BaseGUIMenu).Show();
    }

    void StartMatch()
    {
        // The rival is whichever side of the user's match in the next week is not User.team;
        // GetMatch is expected to find that match.
        int week = League.GetNextWeek(League.phase);
        DataMatch match = League.GetGroup(League.phase, User.team).GetMatch(week, User.team.id);
        if (User.team.id == match.team1.id)
        {
            Rival.SetupTeam(match.team2);
        }
        else
        {
            Rival.SetupTeam(match.team1);
        }
        Game.match = match;
        Game.matchMode = MatchMode.tournament;
        Menu.Show(Menu_MacBaslat.current);
    }

    void CheckTournamentStatus()
    {
        GroupManager gm = League.GetGroup(League.phase, User.team);
        int rank = gm.GetTeamStats(User.team.id).num;
        // Nothing changes until the user's group or tie is complete, and only then is the game
        // saved.
        if (gm.isComplated)
        {
            // In the group phase, ranks 1 and 2 go through, and rank 3 also goes through when
            // there are 6 groups and gm.id < 4; in knockout phases only rank 1 goes through. For
            // example, with 6 groups, third place in group id 2 goes through but third place in
            // group id 5 is eliminated.
            if ((gm.phase == Phase.groups && (rank<3 || rank==3 && gm.id<4 && League.GetGroups(Phase.groups).Count==6)) || rank<2)
            {
                // "CA16" skips roundOf16 and goes from groups to quarterFinals; other orgs step to
                // the next Phase value.
                if (League.org.kisa_ad == "CA16" && gm.phase == Phase.groups)
                {
                    League.phase = Phase.quarterFinals;
                }
                else
                {
                    League.phase++;
                }
                // The next phase is only drawn when the user goes through, so an eliminated user
                // stops further draws.
                CreateGroups(gm.phase, League.phase);
            }
            else
            {
                League.eliminated = true;
            }
            GameData.Save();
        }
    }

    /// <summary>
    /// Returns the team holding rank num in the group, or null if no team has that rank.
    /// </summary>
    DataTeam GetStatsTeam(GroupManager group, int num)
    {
        foreach (DataMatchStats ms in group.stats)
        {
            if (ms.num==num)
            {
                return ms.team;
            }
        }
        return null;
    }

    void CreateGroups(Phase oldPhase, Phase nextPhase)
    {
        List<DataTeam> list1 = new List<DataTeam>();
        List<DataTeam> list2 = new List<DataTeam>();

        List<GroupManager> groups = League.GetGroups(oldPhase);

        // After the groups, winners fill list1 and runners-up fill list2. With 6 groups, the
        // third-placed teams of groups[0] to groups[3] are split two per list, giving 6 + 2 = 8
        // teams on each side.
        if (oldPhase == Phase.groups)
        {
            foreach (GroupManager gm in groups)
            {
                foreach (DataMatchStats ms in gm.stats)
                {
                    if (ms.num == 1) list1.Add(ms.team);
                    if (ms.num == 2) list2.Add(ms.team);
                }
            }
            if (groups.Count == 6)
            {
                list1.Add(GetStatsTeam(groups[0], 3));
                list2.Add(GetStatsTeam(groups[1], 3));
                list1.Add(GetStatsTeam(groups[2], 3));
                list2.Add(GetStatsTeam(groups[3], 3));
            }   
        }
        else
        {
            // In knockout rounds, each tie's winner goes to list1 until it holds half the tie
            // count, and the rest go to list2. For example, 4 ties give 2 winners per list and 2
            // new ties.
            int half = groups.Count / 2;
            foreach (GroupManager gm in groups)
            {
                foreach (DataMatchStats ms in gm.stats)
                {
                    if (ms.num == 1)
                    {
						if (list1.Count < half) list1.Add(ms.team);
						else                    list2.Add(ms.team);
                    }
                }
            }
        }

        // Each pass randomly pairs one team from each list into a new two-team group, and the loop
        // stops when either list is empty.
        while (list1.Count>0 && list2.Count>0)
        {
            List<DataTeam> teams = new List<DataTeam>();
            DataTeam team1 = Geom.SelectRandomObject(list1);
            DataTeam team2 = Geom.SelectRandomObject(list2);
            // In the first knockout draw, a pairing from the same group is redrawn from list2
            // until a team from another group comes up; with one team left in list2 the pairing is
            // kept.
            if (oldPhase == Phase.groups && League.GetGroup(Phase.groups, team1) == League.GetGroup(Phase.groups, team2))
            {
                while (list2.Count > 1)
                {
                    DataTeam newTeam = Geom.SelectRandomObject(list2);
                    if (League.GetGroup(Phase.groups, team1) != League.GetGroup(Phase.groups, newTeam))
                    {
                        team2 = newTeam;
                        break;
                    }
                }
            }
            teams.Add(team1);
            teams.Add(team2);

            list1.Remove(team1);
            list2.Remove(team2);

            // Phase.final is beyond semiFinals, so even for "CL" the final uses mode 1.
            int mode = 1;
            if (League.org.kisa_ad == "CL" && nextPhase <= Phase.semiFinals)
            {
                // CL Grupları 2 hafta oynanıyor
                mode = 2;
            }            
            League.CreateGroup(nextPhase, teams, mode);
        }
    }

}
