/*
 * Drives the running game through its menus. Each test calls NewStorage, then hands Play a local
 * iterator whose first step is Start. Each yield return passes one input step, so the assertions
 * between steps see what the step before left behind, mostly MenuManager.CurrentMenu and the main
 * menu's selection.
 */
using System.Collections;
using System.IO;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Input;
using VelvoVik;
using Xunit;
using static Hangman.Tests.GameRun;

namespace Hangman.Tests
{
    public class MenuTests
    {
        [Fact]
        public void MainMenuWrapsAroundAndATheSelectedItemRuns()
        {
            NewStorage();
            Play(game => Script());

            IEnumerable Script()
            {
                yield return Start();
                // Up from index 0 wraps to the last item, Exit, and Down wraps back to 0.
                Assert.Equal(0, Globals.MenuMain.SelectedIndex);
                yield return Press(Keys.Up);
                Assert.Equal(Texts.MainMenu_Exit, Globals.MenuMain.MenuItems[Globals.MenuMain.SelectedIndex].Text);
                yield return Press(Keys.Down);
                Assert.Equal(0, Globals.MenuMain.SelectedIndex);
                // With no game, Start and B have nothing to resume.
                yield return Press(Keys.Space, Keys.Escape);
                Assert.Same(Globals.MenuMain, MenuManager.CurrentMenu);
                yield return Choose(Texts.MenuMain_Options);
                Assert.Same(Globals.MenuOptions, MenuManager.CurrentMenu);
            }
        }

        [Fact]
        public void StartPausesPlayAndNewGameOrExitAsksFirst()
        {
            NewStorage();
            Play(game => Script());

            IEnumerable Script()
            {
                yield return Start();
                yield return NewGame(EDifficulty.Medium);
                yield return Press(Keys.Space);
                // During play no menu shows. Space opens the main menu, now led by Continue game,
                // a second Space closes it, and Space then Escape opens and closes it.
                Assert.Same(Globals.MenuMain, MenuManager.CurrentMenu);
                Assert.Equal(Texts.MenuMain_ContinueGame, Globals.MenuMain.MenuItems[0].Text);
                yield return Press(Keys.Space);
                Assert.Null(MenuManager.CurrentMenu);
                yield return Press(Keys.Space, Keys.Escape);
                Assert.Null(MenuManager.CurrentMenu);

                yield return Press(Keys.Space);
                yield return Choose(Texts.MainMenu_Exit);
                // While a game runs, Exit and New game each ask through a confirmation menu, and
                // Escape backs out to the main menu without ending the game.
                Assert.IsType<CMenuExitConfirmation>(MenuManager.CurrentMenu);
                yield return Press(Keys.Escape);
                Assert.Same(Globals.MenuMain, MenuManager.CurrentMenu);
                yield return Press(Keys.Up);
                yield return Choose(Texts.MenuMain_NewGame);
                Assert.IsType<CMenuNewGameConfirmation>(MenuManager.CurrentMenu);
                yield return Press(Keys.Escape);
                Assert.Same(Globals.MenuMain, MenuManager.CurrentMenu);
                Assert.Equal(EGameplayState.Playing, Gameplay.GameplayState);
                // With New game still selected, one Enter reopens the confirmation and the next
                // accepts it, which the test expects to lead to the difficulty menu.
                yield return Press(Keys.Enter, Keys.Enter);
                Assert.Same(Globals.MenuDifficulty, MenuManager.CurrentMenu);
            }
        }

        [Fact]
        public void MoreGamesPagesForwardAndBackToTheMainMenu()
        {
            NewStorage();
            Play(game => Script());

            IEnumerable Script()
            {
                yield return Start();
                yield return Choose(Texts.MenuMain_MoreGames);
                CMenu moreGames = Assert.IsType<CMenuMoreGames>(MenuManager.CurrentMenu);
                yield return Press(Keys.Escape);
                Assert.Same(Globals.MenuMain, MenuManager.CurrentMenu);
                yield return Press(Keys.Enter);
                // The menu is read again after reopening, since the checks below read the private
                // currentGame field of the current instance.
                moreGames = MenuManager.CurrentMenu;
                yield return Press(Keys.Enter, Keys.Enter);
                // Each Enter moves one page on, so two Enters from page 0 reach 2. Escape steps
                // back one, and from page 1 two Enters pass page 2 and leave for the main menu.
                Assert.Equal(2, Private<int>(typeof(CMenuMoreGames), "currentGame", moreGames));
                yield return Press(Keys.Escape);
                Assert.Equal(1, Private<int>(typeof(CMenuMoreGames), "currentGame", moreGames));
                yield return Press(Keys.Enter, Keys.Enter);
                Assert.Same(Globals.MenuMain, MenuManager.CurrentMenu);
            }
        }

        [Fact]
        public void CreditsReturnOnBOrBack()
        {
            NewStorage();
            Play(game => Script());

            IEnumerable Script()
            {
                yield return Start();
                yield return Choose(Texts.MenuMain_Credits);
                Assert.IsType<CMenuCredits>(MenuManager.CurrentMenu);
                // Escape and Back both leave Credits, and Enter reopens it because the selection
                // stays on Credits.
                yield return Press(Keys.Escape);
                Assert.Same(Globals.MenuMain, MenuManager.CurrentMenu);
                yield return Press(Keys.Enter);
                Assert.IsType<CMenuCredits>(MenuManager.CurrentMenu);
                yield return Press(Keys.Back);
                Assert.Same(Globals.MenuMain, MenuManager.CurrentMenu);
            }
        }

        [Fact]
        public void TrialOffersTheMarketplaceAndEndsPlayAfterFiveWords()
        {
            NewStorage();
            StringWriter console = CaptureConsole();
            Play(game => Script());

            IEnumerable Script()
            {
                yield return Start();
                // A fresh start is in trial mode. Choosing Unlock full game writes the can't-buy
                // title and text, joined by a colon and a space, to the captured console.
                Assert.True(Guide.IsTrialMode);
                yield return Choose(Texts.MenuMain_UnlockFullGame);
                Assert.Contains(Texts.CantBuyMessageBox_Title + ": " + Texts.CantBuyMessageBox_Text, console.ToString());
                yield return Press(Keys.Up);
                yield return NewGame(EDifficulty.Medium);
                // Five rounds each guess the whole word, press Enter and wait for the next word.
                // Two frames after the fifth round, the trial limit ad takes over.
                for (int word = 1; word <= 5; word++)
                {
                    Assert.Null(MenuManager.CurrentMenu);
                    yield return GuessWord();
                    yield return Press(Keys.Enter);
                    yield return Until(() => Gameplay.GameplayState == EGameplayState.Playing, "the next word");
                }
                yield return Frames(2);
                Assert.IsType<CMenuDemoAdForTrialGameplayLimit>(MenuManager.CurrentMenu);
                console.GetStringBuilder().Clear();
                yield return Press(Keys.Enter);
                Assert.Contains(Texts.CantBuyMessageBox_Title, console.ToString());
                yield return Press(Keys.Escape);
                // Escape from the ad ends the game, and the main menu's first item is New game
                // again instead of Continue game.
                Assert.Equal(EGameplayState.NoGame, Gameplay.GameplayState);
                Assert.Same(Globals.MenuMain, MenuManager.CurrentMenu);
                Assert.Equal(Texts.MenuMain_NewGame, Globals.MenuMain.MenuItems[0].Text);
            }
        }

        [Fact]
        public void ExitClosesTheGameAfterTheClick()
        {
            NewStorage();
            Play(game => Script());

            IEnumerable Script()
            {
                yield return Start();
                yield return Choose(Texts.MainMenu_Exit);
                // The condition never holds, so the script can end only by the game closing after
                // Exit, within Until's limit of 100000.
                yield return Until(() => false, "its exit", 100000);
            }
        }
    }
}
