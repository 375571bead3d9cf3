/*
 * Builds and runs the main menu, whose items each carry a handler that opens another menu,
 * continues or starts a game, or exits. Show rebuilds the list from the current game state and
 * trial flag. Update repeats the trial adjustment every frame, so the Unlock item disappears as
 * soon as the full game is unlocked. Because the list length varies, items act through their own
 * handlers rather than fixed indexes.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using System;
using System.Linq;

namespace VelvoVik
{
	public class CMenuMain : CMenu
	{
        /// <summary>
        /// The parameterless Show always resets the selection.
        /// </summary>
        public override void Show()
        {
            Show(true);
        }

        public void Show(bool resetSelectedIndex)
        {
            base.Show();

            MenuItems.Clear();

            if (Gameplay.GameplayState != EGameplayState.NoGame)
            {
                // Continue appears, as the first item, only when a game is in progress.
                MenuItems.Add(SMenuItem.CreateNew(Texts.MenuMain_ContinueGame, ContinueGameEventHandler, false));
            }
            MenuItems.Add(SMenuItem.CreateNew(Texts.MenuMain_NewGame, NewGameEventHandler, false));
            if (Globals.IsTrial)
            {
                MenuItems.Add(SMenuItem.CreateNew(Texts.MenuMain_UnlockFullGame, UnlockFullGameEventHandler, false));
            }
            MenuItems.Add(SMenuItem.CreateNew(Texts.MenuMain_HighScores, MainMenu_HighScoresEventHandler, false));
            MenuItems.Add(SMenuItem.CreateNew(Texts.MenuMain_Options, OptionsEventHandler, false));
            MenuItems.Add(SMenuItem.CreateNew(Texts.MenuMain_MoreGames, MoreGamesEventHandler, false));
            MenuItems.Add(SMenuItem.CreateNew(Texts.MenuMain_Credits, CreditsEventHandler, false));
            MenuItems.Add(SMenuItem.CreateNew(Texts.MainMenu_Exit, ExitEventHandler, false));
            

            // Runs after the list is built, so the panel size and selection match the final list.
            SetMainMenuAccordingToIsTrial();

            if (resetSelectedIndex)
            {
                SetMainMenuInitialSelectedIndex();
            }
            MenuItemsGridY = 0;
        }

        public override void Update()
        {
            base.Update();

            SetMainMenuAccordingToIsTrial();

            // Start or B/Back resumes a running game and does nothing here when no game exists. A
            // is checked separately below, so both can act in the same frame.
            if (Input.PressedState.MenuStart && !Input.PreviousPressedState.MenuStart || Input.PressedState.MenuBOrBack && !Input.PreviousPressedState.MenuBOrBack)
            {
                if (Gameplay.GameplayState != EGameplayState.NoGame)
                {
                    // If Start was pressed and there's a game in progress, go directly to it.
                    Sounds.MenuSelect.Play();
                    this.ContinueGameEventHandler();
                }
            }

            // Button A was just pressed and posibly other buttons too, so select this menu item.
            if (Input.PressedState.MenuA && !Input.PreviousPressedState.MenuA)
            {
                // Execute plays the select sound itself and does nothing for disabled items or
                // items without a handler.
                MenuItems[SelectedIndex].Execute();
            }
        }

        public override bool ShowGameTitleAndDrawMenuBelow
        {
            get
            {
                return Gameplay.GameplayState == EGameplayState.NoGame;
            }
        }

        private void SetMainMenuAccordingToIsTrial()
        {
            // Add/remove the Unlock Full Game option.
            if (!Globals.IsTrial)
            {
                for (int myCounter = 0; myCounter < MenuItems.Count; myCounter++)
                {
                    // Finds the Unlock item by its text, since its index shifts with the Continue
                    // item; if it was selected, the selection is reset.
                    if (MenuItems[myCounter].Text == Texts.MenuMain_UnlockFullGame)
                    {
                        MenuItems.RemoveAt(myCounter);
                        if (SelectedIndex == myCounter)
                        {
                            SetMainMenuInitialSelectedIndex();
                        }
                        break;
                    }
                }
            }
            // Clamps an out-of-range index after items were removed.
            if (this.SelectedIndex >= this.MenuItems.Count)
            {
                SetMainMenuInitialSelectedIndex();
            }

            // Adjust menu background size.
            PanelContentWidth = this.GetLongestMenuItemStringWidth();
            // Panel width follows the longest label, and its height in grid rows equals the item
            // count.
            PanelContentGridHeight = this.MenuItems.Count;
        }

        /// <summary>
        /// Picks the first item, or the second if the first is disabled.
        /// </summary>
        public void SetMainMenuInitialSelectedIndex()
        {
            SelectedIndex = 0;
            if (MenuItems[SelectedIndex].Disabled)
            {
                SelectedIndex = 1;
            }
        }

        void MainMenu_HighScoresEventHandler()
        {
            if (Globals.IsTrial)
            {
                new CMenuDemoAdForHighScores().Show();
            }
            else
            {
                Globals.MenuDifficulty.Show(false);
            }
        }

        void ContinueGameEventHandler()
        {
            this.DisableMenu();
        }
        void NewGameEventHandler()
        {
            if (Gameplay.GameplayState == EGameplayState.NoGame)
            {
                Globals.MenuDifficulty.Show(true);
            }
            else
            {
                // A running game needs confirmation before it is replaced.
                new CMenuNewGameConfirmation().Show();
            }
        }
        void MoreGamesEventHandler()
        {
            new CMenuMoreGames().Show();
        }
        void CreditsEventHandler()
        {
            new CMenuCredits().Show();
        }
        void OptionsEventHandler()
        {
            Globals.MenuOptions.Show(true);
        }
        void ExitEventHandler()
        {
            if (Gameplay.GameplayState == EGameplayState.NoGame)
            {
                // With no game running, the exit is deferred: MenuManager waits until the select
                // sound started by Execute has stopped, then closes the game.
                MenuManager.WaitingSoundToExit = true;
            }
            else
            {
                new CMenuExitConfirmation().Show();
            }
        }
        void UnlockFullGameEventHandler()
        {
            ShowBuy();
        }
	}
}
