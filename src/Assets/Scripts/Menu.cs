/*
 * Acts as the single host menu that swaps the current BaseGUIMenu page. It closes the old page,
 * remembers it as `lastMenu`, applies the new page's music, background, title and panels, and
 * fades the host in. Once that fade's callback runs, it builds the page's MenuItem tab buttons and
 * shows the page. The static `current` is set in `OnAwake`, and all static helpers depend on it.
 */
using UnityEngine;
using System;
using Bitverse.Unity.Gui;

public class Menu : BaseGUIMenu
{
		public static Menu current;
		/// <summary>
		/// `_lastMenu` holds only one step of history, which the settings page uses to return.
		/// </summary>
		private static BaseGUIMenu _lastMenu, _activeMenu;
		public static bool sound = true;


		public static BaseGUIMenu lastMenu {
				get{ return _lastMenu; }
		}

		public static BaseGUIMenu activeMenu {
				get{ return _activeMenu; }
		}
	
	
		public Texture[] starsL, starsR;
		public BitControl lbl_title;
		public BitControl btn_sound;
		public BitControl btn_settings;

		public BitControl pnl_main;
		public BitControl pnl_buttons;
		public BitControl pnl_title;
		public BitControl pnl_settings;



		protected override void OnAwake ()
		{
				current = this;
				Close ();
		}

		protected override void OnStart ()
		{
				AddClick (btn_sound, Sound_Click);
				AddClick (btn_settings, Settings_Click);
		}

		private void Sound_Click (object sender, MouseEventArgs e)
		{
				sound = !sound;
			
				// When sound is off, the icon is dimmed to 30% opacity rather than hidden.
				JQ.SetOpacity (btn_sound.FindControl ("icon"), sound ? 1 : 0.3f);

				if (sound) {
						if (_activeMenu != null && _activeMenu.clip != null)
								PlayMusic (_activeMenu.clip);
				} else {
						StopMusic ();
				}
		}

		private void Settings_Click (object sender, MouseEventArgs e)
		{
				Menu.Show (Menu_Ayarlar.current);
		}






	
		/*
	 * Singleton Methods
	 */
		public static void Show (BaseGUIMenu menu)
		{
				if (_activeMenu != null)
						_activeMenu.Close ();

				// The page that was active before this call becomes `lastMenu`, even when it is
				// null or the same page.
				_lastMenu = _activeMenu;
				_activeMenu = menu;
		
				if (sound && menu.clip != null)
						PlayMusic (menu.clip);

				if (menu.bg != null)
						current.window.bgImage = menu.bg;

				Menu.SetTitle (menu.titleText);
				Menu.ShowPanels (menu);
				Menu.ClearButtons ();
				NavBar.Hide ();

				// The fade runs from 0.25 to 1 at speed 1, so it takes about 0.75 seconds before
				// the page's own content appears.
				JQ.Fade (current.control, 0.25f, 1, 1f, delegate (BitControl ctrl) {
						//MenuItem
						MenuItem mItem = menu.GetComponent<MenuItem> ();
						if (mItem != null && mItem.buttons.Length > 0) {
								BitControl line = current.GetControl ("_line");
								line.Visible = true;

								mItem.LoadButtons ();
						}

						//BaseGUIMenu
						menu.Show ();

						//show Item
						if (mItem != null && mItem.buttons.Length > 0 && mItem.showMenu > -1)
								mItem.ClickButton (mItem.showMenu);
				});
		}



		public static void ShowPanels (BaseGUIMenu menu)
		{
				Menu.current.pnl_buttons.Visible = (menu.showPanel || menu.GetComponent<MenuItem> () != null);
				Menu.current.pnl_main.Visible = menu.showPanel;
				Menu.current.pnl_settings.Visible = menu.showSettings;
				// The title bar is hidden whenever settings show. Otherwise it appears for panel
				// pages or when there is title text.
				Menu.current.pnl_title.Visible = (!menu.showSettings && (menu.showPanel || !string.IsNullOrEmpty (menu.titleText)));
		}


		public static void SetTitle (string text)
		{
				if (text == null) text = string.Empty;
				current.lbl_title.Text = text.Trim ().ToUpper ();
		}


	
	
		/// <summary>
		/// `starsId` 1 picks the left set, and any other value picks the right set. `rate` maps in
		/// steps of ten, so 65 gives index 2 and anything above 90 gives index 5, which means each
		/// set needs six textures.
		/// </summary>
		public static Texture GetStarIcon (int starsId, int rate)
		{
				Texture[] stars = (starsId == 1) ? current.starsL : current.starsR;
		
				if (rate <= 50)
						return stars [0];
				if (rate <= 60)
						return stars [1];
				if (rate <= 70)
						return stars [2];
				if (rate <= 80)
						return stars [3];
				if (rate <= 90)
						return stars [4];
				return stars [5];
		}
	
	
	
		/*
	 * Music Methods
	 */
		public static void PlayMusic (AudioClip clip)
		{
				AudioSource aus = current.GetComponent<AudioSource> ();
			
				// The clip restarts only if it differs or has stopped, so moving between pages
				// with the same music keeps it playing.
				if (aus.clip != clip || !aus.isPlaying) {
						aus.clip = clip;
						aus.Play ();
				}
		}

		public static void StopMusic ()
		{
				AudioSource aus = current.GetComponent<AudioSource> ();
				aus.Stop ();
		}


		public static void ClearButtons ()
		{
				BitGroup[] groups = current.pnl_buttons.GetComponentsInChildren<BitGroup> ();
				foreach (BitGroup b in groups) {
						// The template groups are kept, and every clone made by
						// `MenuItem.LoadButtons` is destroyed.
						if (b.name == "buttons" || b.name == "_btn" || b.name == "_line")
								continue;

						Destroy (b.gameObject);
				}

				BitControl line = current.GetControl ("_line");
				line.Visible = false;
				line.Location = new Bitverse.Unity.Gui.Point (0, line.Location.Position.y);

				BitControl _btn = current.GetControl ("_btn");
				_btn.Visible = false;
		}
}
