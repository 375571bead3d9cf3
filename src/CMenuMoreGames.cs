/*
 * Paged advert screen that steps through three game entries, each with an image, three plain text
 * lines and one bold line. A moves forward and B or Back moves backward. Stepping past either end
 * returns to the main menu. Show resets the page to the first entry, and the page index chooses
 * both the image in Draw and the row read from Texts.AdTexts.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace VelvoVik
{
    public class CMenuMoreGames : CMenu
    {
        /// <summary>
        /// totalGames must match the image cases in Draw and the first dimension of Texts.AdTexts.
        /// totalLines must match its second dimension.
        /// </summary>
        private const Int32 totalGames = 3;
        private const Int32 totalLines = 4;

        private Int32 currentGame;

        public override void Show()
        {
            base.Show();

            this.MenuItems.Clear();

            this.PanelContentWidth = Textures.Ad1.Width;
            this.PanelContentHeight = 579;

            this.currentGame = 0;
        }

        public override void Draw(SpriteBatch mySpriteBatch)
        {
            base.Draw(mySpriteBatch);

            Texture2D myImage;
            String myNextLabel, myPreviousLabel;
            // Page 0, and any index outside 1 and 2, falls to default and shows the first image.
            // On the first page the B label reads Main Menu, and on the last page the A label
            // does, matching where Update leaves the menu.
            switch (currentGame)
            {
                case 1:
                    myImage = Textures.Ad1;
                    myNextLabel = Texts.NextGame;
                    myPreviousLabel = Texts.PreviousGame;
                    break;

                case 2:
                    myImage = Textures.Ad2;
                    myNextLabel = Texts.MainMenu;
                    myPreviousLabel = Texts.PreviousGame;
                    break;

                default:
                    myImage = Textures.Ad0;
                    myNextLabel = Texts.NextGame;
                    myPreviousLabel = Texts.MainMenu;
                    break;
            }

            Vector2 myPositionImage = new Vector2(this.PanelContentX, this.PanelY + 30);
            mySpriteBatch.Draw(myImage, myPositionImage, Color.White);

            Int32 myVerticalGap = 25;
            // Text starts 157 pixels above the bottom of the content height. With a 25 pixel gap,
            // the four lines sit at yMain, yMain+25, yMain+50 and yMain+75.
            Int32 yMain = base.PanelContentHeight - 157;
            // Only the first three lines are drawn plain here. The last line is drawn bold in
            // TextColor2 just below.
            for (Int32 i = 0; i < totalLines - 1; i++)
            {
                this.DrawSmallStringWithShadow(mySpriteBatch, Texts.AdTexts[currentGame, i], new Vector2(this.PanelContentX, this.PanelContentY + yMain + myVerticalGap * i), this.TextColor);
            }
            this.DrawSmallStringWithShadowBold(mySpriteBatch, Texts.AdTexts[currentGame, totalLines - 1], new Vector2(this.PanelContentX, this.PanelContentY + yMain + myVerticalGap * (totalLines - 1)), this.TextColor2);

            // The buttons sit 19 pixels below the top of the last grid row. Their labels come from
            // the switch above.
            this.DrawTwoButtonsWithOptionalMessage(mySpriteBatch, Grid2PixelY(this.PanelContentGridHeight - 1) + 19, myNextLabel, myPreviousLabel, Textures.ButtonA, Textures.ButtonB);
        }

        public override void Update()
        {
            base.Update();

            if (Input.PressedState.MenuA && !Input.PreviousPressedState.MenuA)
            {
                Sounds.MenuSelect.Play();
                // On page 2 (totalGames - 1), A returns to the main menu instead of advancing, so
                // currentGame never goes above 2.
                if (currentGame >= totalGames - 1)
                {
                    Globals.MenuMain.Show(false);                    
                }
                else
                {
                    this.currentGame += 1;
                }
            }           
            else if (Input.PressedState.MenuBOrBack && !Input.PreviousPressedState.MenuBOrBack)
            {
                Sounds.MenuSelect.Play();
                // On page 0, going back leaves the menu, so currentGame never drops below 0.
                if (currentGame <= 0)
                {
                    Globals.MenuMain.Show(false);
                }
                else
                {
                    this.currentGame -= 1;
                }
            }
        }
    }
}
