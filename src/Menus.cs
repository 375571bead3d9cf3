/*
 * Two panel menus built on CMenu: a fixed credits screen and a notice shown to trial players who
 * open the high scores. Each Show resets the base menu, clears its item list and sizes the panel
 * from the texts it will draw. Draw places those texts on panel grid rows. Update polls Input
 * every frame and acts only when a button goes down, meaning pressed now but not on the previous
 * frame, so holding a button fires once. Both menus hand control back to Globals.MenuMain.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Storage;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Media;

namespace VelvoVik
{
    public class CMenuCredits : CMenu
    {
        public override void Show()
        {
            base.Show();
            MenuItems.Clear();
            // Eleven rows, because the text uses rows 0 to 8 and the Back button is drawn at
            // PanelContentGridHeight - 1, which is row 10; changing this value moves the button.
            this.PanelContentGridHeight = 11;
            // The panel width comes from the widest of the strings drawn below, so any new credit
            // line must also be listed here or it may run past the panel.
            this.PanelContentWidth = this.GetLongestStringWidth(Texts.Credits_TitleGeneral, Texts.Credits_TitleGraphics, Texts.Credits_TitleSounds, Texts.Credits_CreditGeneral1, Texts.Credits_CreditGraphics1, Texts.Credits_CreditGraphics2, Texts.Credits_CreditSounds1);
        }

        public override void Draw(SpriteBatch mySpriteBatch)
        {
            base.Draw(mySpriteBatch);
            // Each title sits one row above its credits, and gridY += 2 leaves one blank row
            // before the next title, giving rows 0-1, 3-5 and 7-8.
            int gridY = 0;
            base.DrawStringWithShadow(mySpriteBatch, Texts.Credits_TitleGeneral, new Vector2(PanelRectangle.Left + 40, Grid2PixelY(gridY)), this.TextColor2);
            gridY++;
            base.DrawStringWithShadow(mySpriteBatch, Texts.Credits_CreditGeneral1, new Vector2(PanelRectangle.Left + 40, Grid2PixelY(gridY)), this.TextColor);
            gridY += 2;
            base.DrawStringWithShadow(mySpriteBatch, Texts.Credits_TitleGraphics, new Vector2(PanelRectangle.Left + 40, Grid2PixelY(gridY)), this.TextColor2);
            gridY++;
            base.DrawStringWithShadow(mySpriteBatch, Texts.Credits_CreditGraphics1, new Vector2(PanelRectangle.Left + 40, Grid2PixelY(gridY)), this.TextColor);
            gridY++;
            base.DrawStringWithShadow(mySpriteBatch, Texts.Credits_CreditGraphics2, new Vector2(PanelRectangle.Left + 40, Grid2PixelY(gridY)), this.TextColor);
            gridY += 2;
            base.DrawStringWithShadow(mySpriteBatch, Texts.Credits_TitleSounds, new Vector2(PanelRectangle.Left + 40, Grid2PixelY(gridY)), this.TextColor2);
            gridY++;
            base.DrawStringWithShadow(mySpriteBatch, Texts.Credits_CreditSounds1, new Vector2(PanelRectangle.Left + 40, Grid2PixelY(gridY)), this.TextColor);

            int buttonWithStringWidth = GetButtonWithStringWidth(Texts.Back);
            // This centers the Back button: with a 600-pixel panel and a 200-pixel button, the
            // spare 400 is halved to 200 and added to the panel's left edge.
            int contentHorizontalExtraSpace = PanelRectangle.Width - buttonWithStringWidth;
            int panelContentGridX = contentHorizontalExtraSpace / 2;
            int screenSpaceContentX = PanelRectangle.X + panelContentGridX;
            base.DrawButtonWithString(mySpriteBatch, Textures.ButtonB, Texts.Back, false, new Vector2(screenSpaceContentX, Grid2PixelY(PanelContentGridHeight - 1)));
        }

        public override void Update()
        {
            base.Update();
            if (Input.PressedState.MenuBOrBack && !Input.PreviousPressedState.MenuBOrBack)
            {
                Sounds.MenuSelect.Play();
                Globals.MenuMain.Show(false);
            }
        }
    }

    public class CMenuDemoAdForHighScores : CMenu
    {
        public override void Show()
        {
            base.Show();
            MenuItems.Clear();
            this.PanelContentGridHeight = 3;
            this.PanelContentWidth = this.GetLongestStringWidth(Texts.HighScoresTrialNotice1);
        }

        public override void Draw(SpriteBatch mySpriteBatch)
        {
            base.Draw(mySpriteBatch);
            DrawTwoButtonsWithOptionalMessage(mySpriteBatch, Texts.UnlockFullGame, Texts.Back, Texts.HighScoresTrialNotice1);
        }

        public override void Update()
        {
            base.Update();
            // This is checked before any input, so once the game is no longer in trial mode the
            // notice closes itself on the next update and A and B are ignored.
            if (!Globals.IsTrial)
            {
                Globals.MenuMain.Show(true);
                return;
            }
            else if (Input.PressedState.MenuA && !Input.PreviousPressedState.MenuA)
            {
                Sounds.MenuSelect.Play();
                ShowBuy();
            }
            else if (Input.PressedState.MenuB && !Input.PreviousPressedState.MenuB)
            {
                Sounds.MenuSelect.Play();
                Globals.MenuMain.Show(false);
            }
        }

        /// <summary>
        /// The title layout applies only while no game is in progress.
        /// </summary>
        public override bool ShowGameTitleAndDrawMenuBelow
        {
            get
            {
                return (Gameplay.GameplayState == EGameplayState.NoGame);
            }
        }
    }
}
