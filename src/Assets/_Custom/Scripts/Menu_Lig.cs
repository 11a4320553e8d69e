/*
 * Shows a league screen that sets itself as the shared static instance and starts hidden. When
 * shown, it refreshes the group stats on first display. If the group is finished, it jumps to the
 * season-end menu, unless the user arrived from there or from settings; otherwise it sets up the
 * nav bar. Menu clicks switch between the standings and players submenus, and closing this menu
 * closes both.
 */
using UnityEngine;
using Bitverse.Unity.Gui;

public class Menu_Lig : BaseGUIMenu {
	//------------------------------------------------------------------#

    public static Menu_Lig current;
	
	//------------------------------------------------------------------#
	
    #region BaseGUIMenu Functions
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
        if (isFirstShow)
            League.group.UpdateStats();

        // Checking lastMenu stops a loop: coming back from the season-end or settings menu shows
        // this screen instead of redirecting again.
        if (League.group.isComplated && Menu.lastMenu != Menu_SezonSonu.current && Menu.lastMenu != Menu_Ayarlar.current)
        {
            Menu.Show(Menu_SezonSonu.current);
        }
        else
            if (League.group.isComplated)
            {
                NavBar.Show(this, NavButton.backNext, "exit", "next");
                NavBar.SetTitle(League.org.ad + " - Complated", League.org.flag);
            }
            else
            {
                NavBar.Show(this, NavButton.backNext, "exit", "next week");
                NavBar.SetTitle(League.org.ad, League.org.flag);
            }
    }

    protected override void OnClose()
    {
        Menu_PuanDurumu.current.Close();
        Menu_Oyuncular.current.Close();
    }

    public override void OnBackClick()
    {
        Menu.Show(Menu_Ana.current);
    }

    /// <summary>
    /// Once the group is finished, next leads to the season-end menu rather than the weekly
    /// matches.
    /// </summary>
    public override void OnNextClick()
    {
        if (League.group.isComplated)
            Menu.Show(Menu_SezonSonu.current);
        else
            Menu.Show(Menu_HaftaMaclar.current);
    }
    
    /// <summary>
    /// An id of 0 shows the standings and any other id shows the players, so only one of them stays
    /// open.
    /// </summary>
    public override bool OnMenuClick(int id)
    {
        if (id == 0)
        {
            Menu_PuanDurumu.current.Show();
            Menu_Oyuncular.current.Close();
        }
        else
        {
            Menu_PuanDurumu.current.Close();
            Menu_Oyuncular.current.Show();
        }

        return true;
    }

    #endregion
}
