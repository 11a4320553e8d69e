/*
 * Settings page that toggles difficulty and graphics quality on the shared `Settings.current`,
 * loads it when it starts and saves it on "next". Choosing low graphics sets Unity's
 * `masterTextureLimit` to 1 so textures load at a reduced mip level, and high sets it to 0. After
 * saving, the page returns to whichever page opened it, through `Menu.lastMenu`.
 */
using UnityEngine;

using Bitverse.Unity.Gui;

public class Menu_Ayarlar : BaseGUIMenu
{
		/// <summary>
		/// `Menu.Settings_Click` opens this page through this reference.
		/// </summary>
		public static Menu_Ayarlar current;

		public BitControl btn_n1, btn_b1, btn_n2, btn_b2, set1_value, set2_value;
		public Texture img_easy, img_hard;





		protected override void OnAwake ()
		{
				current = this;
	
				// Both buttons of each pair share one handler, so either button flips the value.
				this.btn_n1.MouseClick += btn_level_click;
				this.btn_b1.MouseClick += btn_level_click;

				this.btn_n2.MouseClick += btn_graphic_click;
				this.btn_b2.MouseClick += btn_graphic_click;
		}


		protected override void OnStart ()
		{
				Settings.Load ();
		
				this.set1_value.Image = Settings.current.gameLevel == GameLevel.easy ? this.img_easy : this.img_hard;
				this.set2_value.Text = Settings.current.graphicLevel.ToString ().ToUpper ();
				// The stored graphics level is applied on startup as well as on each toggle.
				QualitySettings.masterTextureLimit = Settings.current.graphicLevel == GraphicLevel.low ? 1 : 0;
		}


		protected override void OnShow ()
		{
				NavBar.Show (this, NavButton.next, "back", "next");
		}

		public override void OnBackClick ()
		{
	
		}
	
		public override void OnNextClick ()
		{
				try {
						Settings.Save ();
				} catch (System.Exception ex) {
						// A save failure is only reported to the user, and navigation back still
						// happens below.
						DialogBox.ShowMsg ("Save Settings Error - " + Application.version + " - support@velvotor.com" + System.Environment.NewLine + ex.Message);
				}

				// This returns to the page that was active before the settings page opened, as
				// recorded by `Menu.Show`.
				Menu.Show (Menu.lastMenu);
		}




		private void btn_level_click (object sender, MouseEventArgs e)
		{
				if (Settings.current.gameLevel == GameLevel.hard) {
						this.set1_value.Image = this.img_easy;
						Settings.current.gameLevel = GameLevel.easy;
				} else {
						this.set1_value.Image = this.img_hard;
						Settings.current.gameLevel = GameLevel.hard;
				}
		}

		private void btn_graphic_click (object sender, MouseEventArgs e)
		{
				if (Settings.current.graphicLevel == GraphicLevel.low) {
						QualitySettings.masterTextureLimit = 0;
						Settings.current.graphicLevel = GraphicLevel.high;
				} else {
						QualitySettings.masterTextureLimit = 1;
						Settings.current.graphicLevel = GraphicLevel.low;
				}

				this.set2_value.Text = Settings.current.graphicLevel.ToString ().ToUpper ();
		}
}
