/*
 * Offers three difficulty choices and routes to the next screen depending on why it was opened.
 * Show(true) comes from the new-game path and leads to the category menu with the chosen
 * difficulty. Show(false) opens a high-score table for that difficulty. SelectedIndex is cast
 * directly to EDifficulty, so the item order must match the enum order.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace VelvoVik
{
	public class CMenuDifficulty : CMenu
	{
        /// <summary>
        /// Set by Show; decides what pressing A leads to.
        /// </summary>
        private bool FromNewGame;

        public override bool ShowGameTitleAndDrawMenuBelow
        {
            get
            {
                return Gameplay.GameplayState == EGameplayState.NoGame;
            }
        }

        public CMenuDifficulty()
        {
            // Starts on the middle item. Show does not reset SelectedIndex, so the last choice is
            // kept across visits.
            SelectedIndex = 1;
        }

        public void Show(bool fromNewGame)
        {
            base.Show();

            this.FromNewGame = fromNewGame;

            MenuItems.Clear();
            MenuItems.Add(SMenuItem.CreateNew(Texts.Difficulty0, null, false, true));
            MenuItems.Add(SMenuItem.CreateNew(Texts.Difficulty1, null, false, true));
            MenuItems.Add(SMenuItem.CreateNew(Texts.Difficulty2, null, false, true));

            MenuItemsGridY = 2;
            // The panel is as wide as the wider of the title and the longest option.
            PanelContentWidth = Math.Max((int) Textures.MenuSpriteFont.MeasureString(Texts.MenuDifficulty_Title).X, this.GetLongestMenuItemStringWidth());
            // The two grid rows above the items hold the title.
            PanelContentGridHeight = MenuItems.Count + MenuItemsGridY;
        }

        public override void Draw(SpriteBatch mySpriteBatch)
        {
            // Draw above menu-related stuff.
            base.Draw(mySpriteBatch);

            this.DrawStringWithShadow(mySpriteBatch, Texts.MenuDifficulty_Title, new Vector2(this.PanelContentX, Grid2PixelY(0)), TextColor2);
            
        }

        public override void Update()
        {
            base.Update();

            // Implement here the behavior specific to this menu: Buttons that can be pressed, etc.
            if (Input.PressedState.MenuA && !Input.PreviousPressedState.MenuA)
            {
                Sounds.MenuSelect.Play();
                if (this.FromNewGame)
                {
                    Globals.MenuCategory.Show((EDifficulty) SelectedIndex);
                }
                else
                {
                    CMenuHighScores myMenuHighScores = new CMenuHighScores();
                    myMenuHighScores.Show((EDifficulty)this.SelectedIndex, false /* Not from just finished game. */);
                }
            }
            else if (Input.PressedState.MenuBOrBack && !Input.PreviousPressedState.MenuBOrBack)
            {
                Sounds.MenuSelect.Play();
                Globals.MenuMain.Show(false);
            }
		}
	}
}
