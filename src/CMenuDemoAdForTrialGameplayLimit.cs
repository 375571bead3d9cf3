/*
 * Trial-limit screen. While the game is a trial, it shows two notice lines with an unlock button
 * and a return-to-main-menu button. It disables itself as soon as the trial flag clears.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace VelvoVik
{
    public class CMenuDemoAdForTrialGameplayLimit : CMenu
    {
        public override void Show()
        {
            base.Show();

            this.MenuItems.Clear();

            this.PanelContentGridHeight = 4;
            // The width is taken from the wider of the two notice lines, so both fit inside the
            // panel.
            this.PanelContentWidth = this.GetLongestStringWidth(new String[] { Texts.TrialNotice1, Texts.TrialNotice2 });
        }

        public override void Draw(SpriteBatch mySpriteBatch)
        {
            base.Draw(mySpriteBatch);

            this.DrawTwoButtonsWithOptionalMessage(mySpriteBatch, Texts.UnlockFullGame, Texts.ReturnToMainMenu, new String[] { Texts.TrialNotice1, Texts.TrialNotice2 });                 
        }

        public override void Update()
        {
            base.Update();

            // This is checked before the buttons so that, once the game is unlocked, the screen
            // closes instead of offering the purchase again.
            if (!Globals.IsTrial)
            {
                DisableMenu();
                return;
            }

            // This is an edge test: it fires only on the frame A changes from released to pressed,
            // so a held button acts once.
            if (Input.PressedState.MenuA && !Input.PreviousPressedState.MenuA)
            {
                Sounds.MenuSelect.Play();
                this.ShowBuy();
                return;
            }

            if (Input.PressedState.MenuB && !Input.PreviousPressedState.MenuB)
            {
                Sounds.MenuSelect.Play();
                // The gameplay state is cleared before the main menu is shown. Only MenuB is
                // accepted here, not Back.
                Gameplay.GameplayState = EGameplayState.NoGame;
                Globals.MenuMain.Show(true);
                return;
            }
        }
    }
}
