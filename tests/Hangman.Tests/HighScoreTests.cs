using System.Collections;
using System.IO;
using System.Linq;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Input;
using VelvoVik;
using Xunit;
using static Hangman.Tests.GameRun;

namespace Hangman.Tests
{
    public class HighScoreTests
    {
        [Fact]
        public void AHighScoreTakesTheTypedNameWithoutLettersTheFontLacksAndIsRankedAfterARestart()
        {
            // NewStorage is called once here, so both plays share one folder, and the plays are
            // numbered 0 and 1.
            string storage = NewStorage();
            // Zoë reaches the dialog whole, but the stored name is Zo.
            Play(game => EnterName(game, "Zoë", "Zo", 0));
            Assert.Contains("<Name>Zo</Name>", File.ReadAllText(Path.Combine(storage, "HighScores.dat")));
            // The new process starts with the one saved score, and cancelling leaves the default
            // name.
            Play(game => EnterName(game, null, "Player One", 1));
        }

        /// <summary>
        /// Guesses a word, loses the next and enters the high score: types the name, or cancels
        /// the dialog when the name is null. The table already holds the scores saved before.
        /// </summary>
        private static IEnumerable EnterName(MyGame game, string name, string expected, int before)
        {
            yield return Start();
            Assert.Equal(before, Globals.HighScores[(int)EDifficulty.Medium].Count);
            yield return NewGame(EDifficulty.Medium);
            // A guessed word first puts the score above zero; the lost word after it then ends the
            // game with a high score.
            yield return GuessWord();
            yield return Press(Keys.Enter);
            yield return Until(() => Gameplay.GameplayState == EGameplayState.Playing, "the next word");
            yield return LoseWord();
            Assert.True(Gameplay.GotHighScore);
            // Only A, to enter the high score, is offered.
            yield return Press(Keys.Escape);
            Assert.Equal(EGameplayState.GameOver, Gameplay.GameplayState);
            // Enter is A here; it opens the dialog with the default name after the title.
            yield return Press(Keys.Enter);
            Assert.True(Guide.IsVisible);
            Assert.Equal("New High Score: Player One", game.Window.Title);
            if (name == null)
            {
                // Escape makes the dialog's result null, so the typed x is dropped.
                yield return Type("x");
                yield return Press(Keys.Escape);
            }
            else
            {
                // Backspace takes the default name away, one more does nothing.
                for (int letter = 0; letter <= "Player One".Length; letter++)
                    yield return Press(Keys.Back);
                // Type pushes one SDL text event carrying the UTF-8 bytes, so the whole name
                // arrives on a single frame.
                yield return Type(name);
                Assert.Equal("New High Score: " + name, game.Window.Title);
                yield return Press(Keys.Enter);
            }
            // The dialog counts as visible until GamerServicesComponent runs the finished
            // callback, which happens within the key's frames.
            Assert.False(Guide.IsVisible);
            // The title read from SDL before the dialog opened is put back; here it is the test
            // assembly's name.
            Assert.Equal("Hangman.Tests", game.Window.Title);
            // The Enter or Escape that closed the dialog does not also close the table.
            CMenuHighScores table = Assert.IsType<CMenuHighScores>(MenuManager.CurrentMenu);
            // The key that closed the dialog is still held, but the virtual controller blocks it
            // until it is released, so the table stays open.
            Assert.True(table.FromGame);
            var scores = Globals.HighScores[(int)EDifficulty.Medium];
            Assert.Equal(before + 1, scores.Count);
            Assert.Equal(expected, scores[Globals.LastHighScoreIndex].Name);
            Assert.Equal(Gameplay.Score, scores[Globals.LastHighScoreIndex].Score);
            // The table is kept sorted by descending score, so the new entry's index is its rank.
            Assert.Equal(scores.OrderByDescending(score => score.Score).Select(score => score.Name), scores.Select(score => score.Name));
            // Enter on a table reached from the game closes it and returns to play.
            yield return Press(Keys.Enter);
            Assert.Null(MenuManager.CurrentMenu);
            Assert.True(Gameplay.EnteredHighScore);
            yield return Press(Keys.Escape);
            yield return Until(() => MenuManager.CurrentMenu == Globals.MenuMain, "the main menu");
        }

        [Fact]
        public void HighScoresMenuIsANoticeInTheTrialAndATablePerDifficultyInTheFullGame()
        {
            NewStorage();
            StringWriter console = CaptureConsole();
            Play(game => Script());

            IEnumerable Script()
            {
                yield return Start();
                yield return Choose(Texts.MenuMain_HighScores);
                Assert.IsType<CMenuDemoAdForHighScores>(MenuManager.CurrentMenu);
                yield return Press(Keys.Enter);
                Assert.Contains(Texts.CantBuyMessageBox_Title, console.ToString());
                yield return Press(Keys.Escape);
                Assert.Same(Globals.MenuMain, MenuManager.CurrentMenu);
                // Enter chooses the selected main menu item again, which opens the notice while
                // still in the trial.
                yield return Press(Keys.Enter);
                // Unlocking while the notice is open leaves it.
                Guide.IsTrialMode = false;
                yield return Frames(2);
                Assert.Same(Globals.MenuMain, MenuManager.CurrentMenu);

                // In the full game, High Scores asks for a difficulty first.
                yield return Choose(Texts.MenuMain_HighScores);
                Assert.Same(Globals.MenuDifficulty, MenuManager.CurrentMenu);
                yield return Choose(Texts.Difficulty2);
                CMenuHighScores table = Assert.IsType<CMenuHighScores>(MenuManager.CurrentMenu);
                Assert.False(table.FromGame);
                // DifficultyToShow is a private instance field, so the table is passed to Private.
                Assert.Equal(EDifficulty.Hard, Private<EDifficulty>(typeof(CMenuHighScores), "DifficultyToShow", table));
                // A table opened from the menu ignores A and closes on B.
                yield return Press(Keys.Enter);
                Assert.Same(table, MenuManager.CurrentMenu);
                yield return Press(Keys.Escape);
                Assert.Same(Globals.MenuMain, MenuManager.CurrentMenu);
            }
        }
    }
}
