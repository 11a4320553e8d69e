/*
 * Shows the matches of one knockout round of the current league. A row of buttons, one per Phase
 * from roundOf16 to final, chooses which round is loaded, either into two grids split by each
 * match's hafta value or into the single finalMatch panel. OnStart tags the buttons with their
 * Phase and wires the callbacks, and OnShow then opens the button that matches League.phase, so
 * OnStart has to run first. _lastBtn holds the selected button, and NewRowAdded reads it to look
 * up each row's group, so rows can only be bound after a button has been selected. Rows with
 * User.team get a " *" suffix, and once a tie is complete the team not at stats[0] is painted red.
 */
using UnityEngine;
using System.Collections.Generic;
using Bitverse.Unity.Gui;

public class Menu_Raundlar : BaseGUIMenu
{
    /// <summary>
    /// Static handle set in OnAwake, so other menus such as Menu_Turnuva can open and close this
    /// one.
    /// </summary>
    public static Menu_Raundlar current;
    public BitControl[] buttons;
    public BitControl finalMatch;
    public GridController matches1;
    public GridController matches2;

    /// <summary>
    /// Currently highlighted round button; it stays null until Menu_Click first gets past its phase
    /// check.
    /// </summary>
    BitControl _lastBtn;

    protected override void OnAwake()
    {
        current = this;
        // The menu starts hidden and is opened later through Show.
        Close();
    }

    protected override void OnStart()
    {
        // The order is fixed: indices 0 to 3 must map to roundOf16, quarterFinals, semiFinals and
        // final, because OnShow and Menu_Click cast Data back to Phase and compare it with
        // League.phase.
        buttons[0].Data = Phase.roundOf16;
        buttons[1].Data = Phase.quarterFinals;
        buttons[2].Data = Phase.semiFinals;
        buttons[3].Data = Phase.final;
        foreach (BitControl c in buttons)
        {
            AddClick(c, Menu_Click);
        }
        // Both grids share one callback, which decorates each row as BindTable adds it.
        matches1.NewRowAdded = NewRowAdded;
        matches2.NewRowAdded = NewRowAdded;
    }

    protected override void OnShow()
    {
        // Opens the button whose Phase equals League.phase; if none matches, as in the group
        // phase, nothing is loaded and _lastBtn keeps its old value.
        foreach (BitControl c in buttons)
        {
            Phase phase = (Phase)c.Data;
            if (phase == League.phase)
            {
                // A default MouseEventArgs is enough because Menu_Click only reads sender.
                Menu_Click(c, default(MouseEventArgs));
            }
        }
        GetControl("eleminated").Visible = League.eliminated;
        // For kisa_ad "CA16" the round-of-16 button is hidden, matching CheckTournamentStatus,
        // which sends that org straight from groups to quarterFinals.
        buttons[0].Visible = (League.org.kisa_ad != "CA16");
    }
    
    void Menu_Click(object sender, MouseEventArgs e)
    {
        BitControl c = sender as BitControl;
        // Rounds later than League.phase cannot be opened, which relies on Phase values rising
        // from roundOf16 to final. For example, during quarterFinals a click on semiFinals returns
        // without changing the highlight.
        if ((Phase)c.Data > League.phase) return;

        // Puts the previous button back to the grey look with no underline before the new one is
        // highlighted.
        if (_lastBtn != null)
        {
            _lastBtn.FindControl("line").Visible = false;
            _lastBtn.FindControl("text").Color = Trans.MakeColor(90, 90, 90);
        }
        _lastBtn = c;
        _lastBtn.FindControl("line").Visible = true;
        _lastBtn.FindControl("text").Color = Trans.MakeColor(35, 145, 245);

        LoadMatches((Phase)c.Data);
    }

    void LoadMatches(Phase phase)
    {
        // The final uses one fixed panel, and the earlier rounds use the two grids.
        finalMatch.Visible = (phase == Phase.final);
        matches1.control.Visible = (phase < Phase.final);
        matches2.control.Visible = (phase < Phase.final);

        List<DataMatch> matches = League.GetGroupMatches(phase);

        if (phase == Phase.final)
        {
            // Only matches[0] is shown, so the final phase is expected to hold at least one match.
            DataMatch m = matches[0];
            finalMatch.FindControl("ad1").Text = m.team1.ad;
            finalMatch.FindControl("ad2").Text = m.team2.ad;
            finalMatch.FindControl("logo1").Image = m.team1.logo;
            finalMatch.FindControl("logo2").Image = m.team2.logo;
            finalMatch.FindControl("skor").Text = m.Score("V");
        }
        else
        {
            DataTable dt1 = new DataTable();
            DataTable dt2 = new DataTable();
            foreach (DataMatch m in matches)
            {
                Dictionary<string, object> row = new Dictionary<string, object>();
                row["t1_id"] = m.t1_id;
                row["t2_id"] = m.t2_id;
                row["ad1"] = m.team1.ad;
                row["ad2"] = m.team2.ad;
                row["logo1"] = m.team1.logo;
                row["logo2"] = m.team2.logo;
                row["skor"] = m.Score("V");
                // Matches with hafta 1 go to the first grid and hafta 2 to the second; any other
                // value is not shown.
                if (m.hafta == 1) dt1.AddRow(row);
                else if (m.hafta == 2) dt2.AddRow(row);
            }
            matches1.BindTable(dt1);
            matches2.BindTable(dt2);

            // The grid for the next week to be played gets the teal status colour and the other
            // gets grey. For example, week 2 makes only matches2 teal. Each column header then
            // copies its grid's status colour.
            int week = League.GetNextWeek(phase);
            matches1.control.FindControl("status").Color = (week == 1 ? Trans.MakeColor(15, 190, 165) : Trans.MakeColor(120, 120, 120));
            matches2.control.FindControl("status").Color = (week == 2 ? Trans.MakeColor(15, 190, 165) : Trans.MakeColor(120, 120, 120)); 
            matches1.control.FindControl("_columnText").Color = matches1.control.FindControl("status").Color;
            matches2.control.FindControl("_columnText").Color = matches2.control.FindControl("status").Color;

            // When no match has hafta 2, the second grid is hidden and the first is centred and
            // relabelled; otherwise both grids show side by side with the first anchored left.
            if (matches2.rows.Count==0)
            {
                matches2.control.Visible = false;
                matches1.columnText = "Matches";
                matches1.control.CenterHorizontal = true;
                matches1.control.Anchor = AnchorStyles.Centerd;
            }
            else
            {
                matches2.control.Visible = true;
                matches1.columnText = "Matches - 1";
                matches1.control.CenterHorizontal = false;
                matches1.control.Anchor = AnchorStyles.Left;
            }
        }
    }

    void NewRowAdded(object sender, GridRow row)
    {
        // The user's team is found by comparing ids as strings, because row items are stored as
        // object.
        string myID = User.team.id.ToString();
        if (row.items["t1_id"].ToString() == myID)
        {
            row["ad1"].Text += " *";
        }
        else if (row.items["t2_id"].ToString() == myID)
        {
            row["ad2"].Text += " *";
        }

        // Finds the tie from the selected button's phase and the row's t1_id; Menu_Click sets
        // _lastBtn before LoadMatches binds any rows.
        GroupManager group = League.GetGroup((Phase)_lastBtn.Data, System.Convert.ToInt32(row.items["t1_id"]));
        if (group.isComplated)
        {
            // In a completed tie the team at stats[0] counts as the one that goes through, and the
            // other team's name is coloured red.
            DataMatchStats stats = group.stats[0];
            if (row.items["t1_id"].ToString() == stats.takim_id.ToString())
            {
                row["ad2"].SetColor(Trans.MakeColor(255, 0, 0));
            }
            else
            {
                row["ad1"].SetColor(Trans.MakeColor(255, 0, 0));
            }
        }
    }
}
