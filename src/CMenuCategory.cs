/*
 * Lets the player pick a word category from a three-column grid after choosing a difficulty, then
 * starts a game with that category's text. Show stores the difficulty and rebuilds the grid
 * through PopulateAndConfigureCategoryMenuItems. Update reads input each frame and passes
 * navigation to UpdateCategoryMenuItems, and Draw renders the title, the grid and the button
 * legend. In trial mode only one cell is enabled and navigation is blocked. When the trial flag
 * turns off, Update calls Show again so every category becomes selectable.
 */
using System;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;

namespace VelvoVik
{
	public class CMenuCategory : CMenu
	{
        /// <summary>
        /// Indexed [column, row]. Cells at the bottom of the last column stay null when the item
        /// count is not a multiple of three.
        /// </summary>
        SMenuItem[,] CategoryMenuItems;
        /// <summary>
        /// X is the column and Y the row into CategoryMenuItems.
        /// </summary>
        Point SelectedCategoryMenuItem;
        EDifficulty Difficulty;

        /// <summary>
        /// Returns false; DrawCategoryMenuItems places each cell itself at fixed column offsets.
        /// </summary>
        public override bool MenuItemsCentered
        {
            get
            {
                return false;
            }
        }

        /// <summary>
        /// Captures the trial flag at construction and is refreshed each Update, so Update can
        /// detect the frame on which the trial ends.
        /// </summary>
        bool previouIsTrial = Globals.IsTrial;

        public CMenuCategory()
        {
        }

        /// <summary>
        /// Builds the grid column by column. The row count is ceil(items / 3), Random goes in
        /// [0,0], and categories fill downward from [0,1], wrapping to row 0 of the next column.
        /// Example: 8 categories give 9 items and 3 rows, so column 0 holds Random and categories
        /// 0-1, column 1 holds 2-4, and column 2 holds 5-7. Every cell starts disabled and is
        /// enabled below.
        /// </summary>
        public void PopulateAndConfigureCategoryMenuItems()
        {
            // Begin calculating how many lines in the menu, which is 3 items per line at most.
            int myNumberOfMenuItem = Globals.OriginalWordsCategories.Count + 1; // An extra one of the Random option.
            int myNumberOfRows = myNumberOfMenuItem / 3;
            // Integer division plus one when there is a remainder rounds up; for example, 8 items
            // give 2 + 1 = 3 rows.
            if (myNumberOfMenuItem % 3 != 0)
            {
                myNumberOfRows++;
            }

            CategoryMenuItems = new SMenuItem[3, myNumberOfRows];
            CategoryMenuItems[0, 0] = SMenuItem.CreateNew(Texts.RandomCategory, null, true);
            int myColumnIndex = 0;
            int myRowIndex = 1;
            for (int myCounter = 0; myCounter < Globals.OriginalWordsCategories.Count; myCounter++)
            {
                CategoryMenuItems[myColumnIndex, myRowIndex] = SMenuItem.CreateNew(Globals.OriginalWordsCategories[myCounter].Name, null, true);

                // Get to the next menu item location.
                myRowIndex++;
                // Past the last row, filling continues at the top of the next column, which gives
                // column-major order.
                if (myRowIndex > CategoryMenuItems.GetUpperBound(1))
                {
                    myRowIndex = 0;
                    myColumnIndex++;
                }
            }

            // Configure enabled/disabled state.
            if (Globals.IsTrial)
            {
                // Only cell [0,3], the fourth entry of the first column, is enabled and
                // preselected; this indexing needs the grid to have at least four rows.
                CategoryMenuItems[0, 3].Disabled = false;
                SelectedCategoryMenuItem = new Point(0, 3);
            }
            else
            {
                // In the full version every non-null cell is enabled; null cells stay null and are
                // skipped by drawing and navigation.
                for (int myColumnCounter = 0; myColumnCounter < CategoryMenuItems.GetLength(0); myColumnCounter++)
                {
                    for (int myRowCounter = 0; myRowCounter < CategoryMenuItems.GetLength(1); myRowCounter++)
                    {
                        if (CategoryMenuItems[myColumnCounter, myRowCounter] != null)
                        {
                            CategoryMenuItems[myColumnCounter, myRowCounter].Disabled = false;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Must run before Draw or Update, since both read CategoryMenuItems, which is only built
        /// here.
        /// </summary>
        public void Show(EDifficulty difficulty)
        {
            base.Show();

            this.Difficulty = difficulty;

            this.PopulateAndConfigureCategoryMenuItems();

            this.MenuItemsGridY = 2;
            this.PanelContentWidth = 1020;

            // Panel height in grid rows is the grid rows, plus the two rows above them for the
            // title, plus two more; 3 grid rows give 7.
            PanelContentGridHeight = CategoryMenuItems.GetLength(1) + this.MenuItemsGridY + 2;
        }

        public void DrawCategoryMenuItems(SpriteBatch mySpriteBatch)
        {
            for (int myCounterColumn = 0; myCounterColumn < CategoryMenuItems.GetLength(0); myCounterColumn++)
            {
                for (int myCounterRow = 0; myCounterRow < CategoryMenuItems.GetLength(1); myCounterRow++)
                {
                    if (CategoryMenuItems[myCounterColumn, myCounterRow] != null)
                    {
                        int myGridY = MenuItemsGridY + myCounterRow;

                        bool myCurrentItemSelected = myCounterColumn == SelectedCategoryMenuItem.X && myCounterRow == SelectedCategoryMenuItem.Y;
                        Color myColorToUse = Color.White;

                        if (myCurrentItemSelected)
                        {
                            myColorToUse = new Color(255, 200, 0);
                        }

                        // The disabled color is applied after the highlight color, so a disabled
                        // cell looks disabled even when it is selected.
                        if (this.CategoryMenuItems[myCounterColumn, myCounterRow].Disabled)
                        {
                            myColorToUse = this.TextColorDisabled;
                        }

                        // Columns are 360 pixels apart; the vertical position comes from the grid
                        // row through Grid2PixelY.
                        Vector2 myMenuItemPosition = new Vector2(this.PanelContentX + myCounterColumn * 360, Grid2PixelY(myGridY));

                        if (myCurrentItemSelected)
                        {
                            // Wavy translation to indicate this item was selected.
                            myMenuItemPosition.X = myMenuItemPosition.X + (float) (Math.Sin(AnimationAngle) * Constants.MenuAnimationRadius);
                        }

                        string myString = CategoryMenuItems[myCounterColumn, myCounterRow].Text;
                        
                        if (myCurrentItemSelected)
                        {
                            DrawStringWithShadowBold(mySpriteBatch, myString, myMenuItemPosition, myColorToUse);
                        }
                        else
                        {
                            DrawStringWithShadow(mySpriteBatch, myString, myMenuItemPosition, myColorToUse);
                        }
                    }
                }
            }
        }

        public override void Draw(SpriteBatch mySpriteBatch)
        {
            // Draw above menu-related stuff.
            base.Draw(mySpriteBatch);

            // Draw the menu items here, since they are not like any other menu.
            DrawStringWithShadow(mySpriteBatch, Texts.MenuCategory_Title, new Vector2(this.PanelContentX, Grid2PixelY(0)), TextColor2);
            DrawCategoryMenuItems(mySpriteBatch);

            // In trial mode a third legend button, Unlock Full Game, matches the X handler in
            // Update.
            if (Globals.IsTrial)
            {
                // Trial version text.
                string myTrialText = Texts.MenuCategory_TrialNotice;
                // The trial notice is right-aligned on the title row: its x is the panel's right
                // edge minus the measured text width.
                DrawStringWithShadow(mySpriteBatch, myTrialText, new Vector2(this.PanelContentX + this.PanelContentWidth - Textures.MenuSpriteFont.MeasureString(myTrialText).X,
                    this.Grid2PixelY(0)), new Color(255, 70, 70));

                // Trial version buttons legend.
                this.DrawThreeButtonsWithOptionalMessage(mySpriteBatch, Texts.Select, Texts.Back, Texts.UnlockFullGame);
            }
            else
            {
                // Buttons legend.
                this.DrawTwoButtonsWithOptionalMessage(mySpriteBatch, Texts.Select, Texts.Back);
            }
        }

        /// <summary>
        /// Runs only when Update saw neither a Back press nor a trial X press. It clamps the
        /// selection first, because Show can rebuild the grid smaller, then either starts a game on
        /// A or moves the selection with wrap-around.
        /// </summary>
        public void UpdateCategoryMenuItems()
        {
            // Correcting SelectedCategoryMenuItem 

            if (SelectedCategoryMenuItem.X < 0 || SelectedCategoryMenuItem.X > CategoryMenuItems.GetUpperBound(0))
            {
                SelectedCategoryMenuItem.X = 0;
            }
            if (SelectedCategoryMenuItem.Y < 0 || SelectedCategoryMenuItem.Y > CategoryMenuItems.GetUpperBound(1))
            {
                SelectedCategoryMenuItem.Y = 0;
            }

            //
            // Input handling
            //

            // Button A was just pressed and posibly other buttons too, so start the game.
            if (Input.PressedState.MenuA && !Input.PreviousPressedState.MenuA)
            {
                Sounds.MenuSelect.Play();
                this.DisableMenu();
                // The selected cell's display text is passed as the category name, so the Random
                // entry passes Texts.RandomCategory; DisableMenu is called before the game starts.
                Gameplay.StartNewGame(this.Difficulty, CategoryMenuItems[SelectedCategoryMenuItem.X, SelectedCategoryMenuItem.Y].Text);
            }
            else
            {
                // In trial mode the selection stays on the cell chosen by
                // PopulateAndConfigureCategoryMenuItems.
                if (Globals.IsTrial)
                {
                    // Do not allow keys to walk over the menu.
                    return;
                }

                // Up key was just pressed.
                if (Input.IntermitentMenuUp)
                {
                    SelectedCategoryMenuItem.Y--;
                    if (SelectedCategoryMenuItem.Y < 0)
                    {
                        // Moving up from row 0 wraps to the last row. The loop below then climbs
                        // past null cells, which sit only at the bottom of the last column, and
                        // stops at row 0 at the latest.
                        SelectedCategoryMenuItem.Y = CategoryMenuItems.GetUpperBound(1);
                    }
                    while (SelectedCategoryMenuItem.Y > 0 && CategoryMenuItems[SelectedCategoryMenuItem.X, SelectedCategoryMenuItem.Y] == null)
                    {
                        SelectedCategoryMenuItem.Y--;
                    }
                }

                // Down key was just pressed.
                if (Input.IntermitentMenuDown)
                {
                    SelectedCategoryMenuItem.Y++;
                    if (SelectedCategoryMenuItem.Y > CategoryMenuItems.GetUpperBound(1))
                    {
                        SelectedCategoryMenuItem.Y = 0;
                    }
                    // Landing on a null cell sends the selection back to row 0, so Down wraps
                    // early in a short last column.
                    if (CategoryMenuItems[SelectedCategoryMenuItem.X, SelectedCategoryMenuItem.Y] == null)
                    {
                        SelectedCategoryMenuItem.Y = 0;
                    }
                }

                // Left key was just pressed.
                if (Input.IntermitentMenuLeft)
                {
                    SelectedCategoryMenuItem.X--;
                    if (SelectedCategoryMenuItem.X < 0)
                    {
                        SelectedCategoryMenuItem.X = CategoryMenuItems.GetUpperBound(0);
                    }

                    // Skip null entries. A bounded number of iterations prevents endless loops.
                    for (int myCounter = 0; myCounter < CategoryMenuItems.GetUpperBound(0); myCounter++)
                    {
                        // Steps left at most twice (the upper bound is 2) while the cell is null.
                        // For example, wrapping from column 0 row 2 to column 2 with [2,2] null
                        // moves on to column 1.
                        if (CategoryMenuItems[SelectedCategoryMenuItem.X, SelectedCategoryMenuItem.Y] == null)
                        {
                            SelectedCategoryMenuItem.X--;
                        }
                    }
                }
                
                // Right key was just pressed.
                if (Input.IntermitentMenuRight)
                {
                    SelectedCategoryMenuItem.X++;
                    if (SelectedCategoryMenuItem.X > CategoryMenuItems.GetUpperBound(0))
                    {
                        SelectedCategoryMenuItem.X = 0;
                    }
                    // Moving right onto a null cell jumps to column 0, which is filled first, so
                    // its cells are all set.
                    if (CategoryMenuItems[SelectedCategoryMenuItem.X, SelectedCategoryMenuItem.Y] == null)
                    {
                        SelectedCategoryMenuItem.X = 0;
                    }
                }

                // Plays one move sound per frame, even if several directions fire together.
                if (Input.IntermitentMenuUp || Input.IntermitentMenuDown || Input.IntermitentMenuLeft || Input.IntermitentMenuRight)
                {
                    Sounds.MenuMove.Play();
                }
            }
        }

        /// <summary>
        /// When IsTrial flips from true to false, re-running Show rebuilds the grid with every
        /// category enabled and keeps the stored difficulty.
        /// </summary>
        public override void Update()
        {
            if (!Globals.IsTrial && previouIsTrial)
            {
                this.Show(this.Difficulty);
            }
            previouIsTrial = Globals.IsTrial;

            base.Update();

            // Implement here the behavior specific to this menu: Buttons that can be pressed, etc.
            if (Input.PressedState.MenuBOrBack && !Input.PreviousPressedState.MenuBOrBack)
            {
                Sounds.MenuSelect.Play();
                // Back returns to the difficulty menu in new-game mode, so picking a difficulty
                // leads here again.
                Globals.MenuDifficulty.Show(true);
            }
            else if (Globals.IsTrial && Input.PressedState.MenuX && !Input.PreviousPressedState.MenuX)
            {
                Sounds.MenuSelect.Play();
                // X offers the purchase only while in trial mode, matching the third legend
                // button.
                this.ShowBuy();
            }
            else
            {
                this.UpdateCategoryMenuItems();
            }
        }
	}
}
