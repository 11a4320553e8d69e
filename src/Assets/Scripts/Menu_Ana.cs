/*
 * Acts as the main menu and also routes back to the screen for the match mode that was just
 * played. On start it wires the press and release handlers of the four buttons. It then shows the
 * menu chosen by Game.matchMode and resets that mode to none. A press shrinks the button, and a
 * release restores its size before JQ.Trigger opens the target menu.
 */
using UnityEngine;
using Bitverse.Unity.Gui;

public class Menu_Ana : BaseGUIMenu
{
		public static Menu_Ana current;

		public BitControl btn_yeni;
		public BitControl btn_yukle;
		public BitControl btn_hizliMac;
		public BitControl btn_ayarlar;




		protected override void OnAwake ()
		{
				current = this;
				// Starts closed; OnStart decides whether this menu or another one is shown.
				Close ();
		}

		protected override void OnStart ()
		{
				AddDown (btn_yeni, Btn_Down);
				AddDown (btn_yukle, Btn_Down);
				AddDown (btn_hizliMac, Btn_Down);
				AddDown (btn_ayarlar, Btn_Down);

				AddUp (btn_yeni, Btn_yeni_Click);
				AddUp (btn_yukle, Btn_yukle_Click);
				AddUp (btn_hizliMac, Btn_hizliMac_Click);
				AddUp (btn_ayarlar, Btn_ayarlar_Click);

				// A mode value matched by none of these branches leaves every menu closed here.
				if (Game.matchMode == MatchMode.none)
						Menu.Show (this);
				else if (Game.matchMode == MatchMode.league)
						Menu.Show (Menu_HaftaSonuc.current);
				else if (Game.matchMode == MatchMode.tournament)
						Menu.Show (Menu_Turnuva.current);
				else if (Game.matchMode == MatchMode.quick)
						Menu.Show (Menu_HizliMac.current);



				// Cleared after routing so a stale mode doesn't redirect the next OnStart away
				// from this menu.
				Game.matchMode = MatchMode.none;
		}



		protected override void OnShow ()
		{
				NavBar.Hide ();
		}

		public override void OnBackClick ()
		{
	
		}
	
		public override void OnNextClick ()
		{
	
		}




		private void Btn_Down (object sender, MouseEventArgs e)
		{
				BitControl btn = sender as BitControl;
				// Pressed buttons shrink to 0.8; each release handler calls Btn_Up first to
				// restore scale 1.
				JQ.SetScale (btn, 0.8f);
		}

		private void Btn_Up (object sender, MouseEventArgs e)
		{
				BitControl btn = sender as BitControl;
				JQ.SetScale (btn, 1f);
		}




		private void Btn_yeni_Click (object sender, MouseEventArgs e)
		{
				Btn_Up (sender, e);

				// The menu switch is deferred by 0.1 through JQ.Trigger, so it runs after the
				// scale reset above.
				JQ.Trigger (0.1f, delegate (BitControl x) {
						Menu.Show (Menu_YeniOrg.current);
				}); 




		}

		private void Btn_yukle_Click (object sender, MouseEventArgs e)
		{
				Btn_Up (sender, e);

				JQ.Trigger (0.1f, delegate (BitControl x) {
						Menu.Show (Menu_YukleOrg.current);
				}); 








		}

		private void Btn_hizliMac_Click (object sender, MouseEventArgs e)
		{
				Btn_Up (sender, e);

				JQ.Trigger (0.1f, delegate (BitControl x) {
						Menu.Show (Menu_HizliMac.current);
				}); 




		}

		private void Btn_ayarlar_Click (object sender, MouseEventArgs e)
		{
				Btn_Up (sender, e);

				JQ.Trigger (0.1f, delegate (BitControl ctrl) {
						Menu.Show (Menu_Ayarlar.current);
				});
		}
}
