/*
 * Yes/No confirmation shown before starting a new game. A goes on to the difficulty menu, and B or
 * Back returns to the main menu.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace VelvoVik
{
    public class CMenuNewGameConfirmation : CMenu
    {
        public override void Show()
        {
            base.Show();

            this.MenuItems.Clear();

            PanelContentGridHeight = 3;
            // The panel width is the question's measured pixel width in the menu font.
            // Convert.ToInt32 rounds that float to the nearest whole number.
            PanelContentWidth = Convert.ToInt32(Textures.MenuSpriteFont.MeasureString(Texts.QuitGameQuestion).X);
        }

        public override void Draw(SpriteBatch mySpriteBatch)
        {
            base.Draw(mySpriteBatch);

            DrawTwoButtonsWithOptionalMessage(mySpriteBatch, Texts.Yes, Texts.No, new String[] { Texts.QuitGameQuestion } );
        }

        public override void Update()
        {
            base.Update();

            // Each answer plays the select sound and returns at once, so only one branch can act
            // per frame.
            if (Input.PressedState.MenuA && !Input.PreviousPressedState.MenuA)
            {
                Sounds.MenuSelect.Play();
                Globals.MenuDifficulty.Show(true);
                return;
            }

            if (Input.PressedState.MenuBOrBack && !Input.PreviousPressedState.MenuBOrBack)
            {
                Sounds.MenuSelect.Play();
                Globals.MenuMain.Show(false);
                return;
            }
        }
    }
}
