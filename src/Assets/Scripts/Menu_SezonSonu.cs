/*
 * Plays the season-end champion screen. OnShow takes the winner as stats[0].team of the first
 * group of League.phase, fills in the organisation and team labels, and starts a timed run of star
 * and glare animations through JQ. Each star appears once and settles, while each glare loops by
 * rescheduling itself until the control is hidden. For some orgs OnShow also hides the fixture
 * panel of Menu_PuanDurumu, and OnClose shows it again.
 */
using UnityEngine;
using System.Collections.Generic;
using Bitverse.Unity.Gui;

public class Menu_SezonSonu : BaseGUIMenu
{
    public static Menu_SezonSonu current;
    public List<BitControl> stars;
    public List<BitControl> glares;
    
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
        NavBar.Show(this, NavButton.next, "back", "next");

        DataOrg org = League.org;
        // Relies on the first group of the current phase having its winner first in stats.
        DataTeam team = League.GetGroups(League.phase)[0].stats[0].team;
        // For a club org with num 1, the league menu is switched to item 0 behind this screen and
        // the cup moves right to x 715; otherwise it sits at x 345.
        if (org.num == 1 && org.takim_tur == TeamType.club)
        {
            Menu_Lig.current.OnMenuClick(0);
            Menu_PuanDurumu.current.GetControl("panel fixture").Visible = false;
            GetControl("cup").Location = new Point(715, 195);
        }
        else
        {
            GetControl("cup").Location = new Point(345, 195);
        }

        control.FindControl("org_ad").Text = org.ad + " Champion";
        control.FindControl("org_logo").Image = org.logo;
        control.FindControl("org_flag").Image = org.flag;
        control.FindControl("takim_ad").Text = team.ad.ToUpper();
        control.FindControl("takim_logo").Image = team.logo;

        // Stars and glares start hidden and appear after staggered delays: stars at 0.5, 0.75 and
        // 1, glares at 1, 1.5 and 2.
        JQ.Hide(stars[0]);
        JQ.Hide(stars[1]);
        JQ.Hide(stars[2]);
        JQ.Trigger(0.5f, Do_ScaleStar, stars[0]);
        JQ.Trigger(0.75f, Do_ScaleStar, stars[1]);
        JQ.Trigger(1, Do_ScaleStar, stars[2]);

        JQ.Hide(glares[0]);
        JQ.Hide(glares[1]);
        JQ.Hide(glares[2]);
        JQ.Trigger(1, Do_ScaleGlare, glares[0]);
        JQ.Trigger(1.5f, Do_ScaleGlare, glares[1]);
        JQ.Trigger(2, Do_ScaleGlare, glares[2]);
    }

    protected override void OnClose()
    {
        Menu_PuanDurumu.current.GetControl("panel fixture").Visible = true;
    }
    
    public override void OnBackClick()
    {
    }

    public override void OnNextClick()
    {
        // Next returns to whichever menu was shown before this one.
        Menu.Show(Menu.lastMenu);
    }

    void Update()
    {
        // Releasing A while the screen is visible replays OnShow, which restarts all the
        // animations.
        if (control.Visible && Input.GetKeyUp(KeyCode.A))
        {
            OnShow();
        }
    }

    void Do_ScaleStar(BitControl c)
    {
        JQ.Show(c);
        // Shows the star and chains Do_ShrinkStar after this scale, so each star runs two scale
        // steps.
        JQ.Scale(c, 0.01f, 2.25f, 2, Do_ShrinkStar);        
    }

    void Do_ShrinkStar(BitControl c)
    {
        JQ.Scale(c, 1, 1.5f);
    }

    void Do_ScaleGlare(BitControl c)
    {
        JQ.Rotate(c, 100, 50.0f);
        JQ.Fade(c, 0, 1.0f, 1.0f);
        JQ.Scale(c, 0.1f, 1.75f, 1, Do_ShrinkGlare);
    }

    void Do_ShrinkGlare(BitControl c)
    {
        // Ends a glare's loop once the screen is hidden. Otherwise the glare fades, shrinks and
        // reschedules Do_ScaleGlare after Geom.Randomize(200, 600) * 0.02; for example, a draw of
        // 300 gives a delay of 6.
        if (!control.Visible) return;

        JQ.Fade(c, 0, 0.5f);
        JQ.Scale(c, 0.1f, 0.5f);
        JQ.Trigger(Geom.Randomize(200, 600) * 0.02f, Do_ScaleGlare, c);
    }
}
