/*
 * Four tests, each of which starts from an empty storage folder and hands a local script to
 * GameRun.Play. Play runs the whole test method again in a child process, starts the game there,
 * and advances the script once per frame before the game's own update. Scripts press keys through
 * SDL and assert on the game's static state between steps. Guide.IsTrialMode starts true, so a
 * game is a trial unless a script sets it false before Start. Rumble and Word read the vibration
 * counter and the current word for the assertions.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Input;
using VelvoVik;
using Xunit;
using static Hangman.Tests.GameRun;

namespace Hangman.Tests
{
    public class GameplayTests
    {
        [Fact]
        public void NewGameGoesThroughDifficultyAndTheTrialCategoryToTheTypedOutWord()
        {
            // NewStorage points XDG_DATA_HOME at a fresh temporary folder, and the child process
            // inherits that, so the word lists saved by earlier tests cannot leak in.
            NewStorage();
            StringWriter console = CaptureConsole();
            Play(game => Script());

            IEnumerable Script()
            {
                yield return Start();
                yield return Choose(Texts.MenuMain_NewGame);
                // NewGame picks a difficulty by MenuItems[(int)difficulty], so it depends on this
                // order being Easy, Medium, Hard.
                Assert.Equal(new[] { Texts.Difficulty0, Texts.Difficulty1, Texts.Difficulty2 }, Globals.MenuDifficulty.MenuItems.Select(item => item.Text));
                yield return Choose(Texts.Difficulty1);
                Assert.Same(Globals.MenuCategory, MenuManager.CurrentMenu);
                // In the trial the selection stays on the one enabled category, and X offers the
                // full game.
                yield return Press(Keys.Down, Keys.Right, Keys.Tab);
                // Tab is the virtual controller's X button, so the message box's title in the
                // console shows that X offered the full game.
                Assert.Contains(Texts.CantBuyMessageBox_Title, console.ToString());
                yield return Press(Keys.Enter);
                Assert.Null(MenuManager.CurrentMenu);
                // The menu is gone as soon as the 3-frame press ends, but the word has not started
                // yet.
                Assert.Equal(EGameplayState.GameplayGraphicsIn, Gameplay.GameplayState);
                Assert.Equal(EDifficulty.Medium, Gameplay.Difficulty);
                Assert.Equal("Countries", Gameplay.GameCategory);
                yield return Until(() => Gameplay.GameplayState == EGameplayState.WordIn, "the word");
                // No letters are drawn when the word first appears; by Playing, all Word.Count of
                // them have been drawn.
                Assert.Equal(0, Gameplay.WordLettersToDraw);
                yield return Until(() => Gameplay.GameplayState == EGameplayState.Playing, "play");
                Assert.Equal(Gameplay.Word.Count, Gameplay.WordLettersToDraw);
                string word = Word();
                Assert.Contains(word, Globals.OriginalWordsCategories[2].Words);
                // Storage started empty, so the only used word recorded for Countries is the one
                // just dealt.
                Assert.Equal(new[] { word }, Gameplay.GetCategory(Globals.UsedWordsCategories, "Countries").Words);
            }
        }

        [Fact]
        public void GuessingMovesOverTheGridAndScoresRightWrongAndUsedLetters()
        {
            NewStorage();
            Play(game => Script());

            // SelectedButtonPoint is a private static field, so the instance argument to Private
            // stays null.
            Point Selected() => Private<Point>(typeof(Gameplay), "SelectedButtonPoint");

            IEnumerable Script()
            {
                yield return Start();
                yield return NewGame(EDifficulty.Medium);
                Assert.Equal(new Point(4, 1), Selected());
                // The grid has three rows, and Up wraps: from row 1, Up goes to row 0 and then to
                // row 2.
                yield return Press(Keys.Up, Keys.Up);
                Assert.Equal(new Point(4, 2), Selected());
                yield return Press(Keys.Right, Keys.Right, Keys.Right, Keys.Right);
                // Row 2 holds the eight letters S to Z in columns 0 to 7, so four Rights from
                // column 4 go 5, 6, 7 and then wrap to 0.
                Assert.Equal(new Point(0, 2), Selected());
                yield return Press(Keys.Left);
                Assert.Equal(new Point(7, 2), Selected());

                char right = Gameplay.Word.First(letter => !letter.Guessed).Character;
                yield return PressLetter(right);
                // Score starts at 0, and one right letter gives 100, however many times it appears
                // in the word.
                Assert.Equal(100, Gameplay.Score);
                Assert.All(Gameplay.Word.Where(letter => letter.Character == right), letter => Assert.True(letter.Guessed));

                char wrong = "ABCDEFGHIJKLMNOPQRSTUVWXYZ".First(c => Gameplay.Word.All(letter => letter.Character != c));
                // Press is used rather than PressLetter so the stroke and its rumble can be
                // checked while they are still running.
                yield return Press(Keys.A + (wrong - 'A'));
                Assert.True(HangmanDrawing.DrawingNext);
                Assert.True(Rumble() > 15);
                Assert.Equal(0, HangmanDrawing.Step);
                yield return Until(() => !HangmanDrawing.DrawingNext, "the end of the stroke");
                // The wrong letter takes 50 off the 100.
                Assert.Equal(50, Gameplay.Score);
                Assert.Equal(9, Gameplay.WrongLettersLeft);
                // Typing a letter moves the selection onto that letter's key: for example, M is
                // index 12, which is (12 % 9, 12 / 9) = (3, 1).
                Assert.Equal(new Point((wrong - 'A') % 9, (wrong - 'A') / 9), Selected());

                // A presses the selected key, which is used now: the error sound and its rumble.
                yield return Until(() => Rumble() < 0, "the end of the rumble");
                yield return Press(Keys.Enter);
                // A used key's rumble is at most 15 frames, which is shorter than a stroke's
                // rumble of more than 15.
                Assert.InRange(Rumble(), 0, 15);
                Assert.Equal(50, Gameplay.Score);
                Assert.Equal(9, Gameplay.WrongLettersLeft);
                Assert.Equal(0, HangmanDrawing.Step);
            }
        }

        [Fact]
        public void WordEndsInGameOverOrCongratulationsAndWordsDoNotRepeat()
        {
            string storage = NewStorage();
            Play(game => Script());

            IEnumerable Script()
            {
                yield return Start();
                yield return NewGame(EDifficulty.Medium);
                string first = Word();
                yield return LoseWord();
                Assert.Equal(EGameplayState.GameOver, Gameplay.GameplayState);
                Assert.Contains(Gameplay.Word, letter => !letter.Guessed);
                // Losing uses up every wrong letter left, so the drawing ends on step 9.
                Assert.Equal(9, HangmanDrawing.Step);
                Assert.False(Gameplay.GotHighScore);
                // The game-over rumble outlasts a stroke's.
                Assert.InRange(Rumble(), 42, 82);
                // Escape is B, which leaves Game Over for the main menu. This takes several
                // frames, so the script waits with Until.
                yield return Press(Keys.Escape);
                yield return Until(() => MenuManager.CurrentMenu == Globals.MenuMain, "the main menu");
                Assert.Equal(EGameplayState.NoGame, Gameplay.GameplayState);

                yield return NewGame(EDifficulty.Medium);
                string second = Word();
                yield return LoseWord();
                // Enter is A on Game Over, which starts a new game from a score of 0.
                yield return Press(Keys.Enter);
                yield return Until(() => Gameplay.GameplayState == EGameplayState.Playing, "play again");
                Assert.Equal(0, Gameplay.Score);
                string third = Word();
                // The count excludes spaces and repeats. For example, TOGO has the letters T, O
                // and G, so a clean guess scores 100 × 3 + 1000 = 1300.
                int letters = Gameplay.Word.Select(letter => letter.Character).Where(c => c != ' ').Distinct().Count();
                yield return GuessWord();
                Assert.Equal(EGameplayState.Congratulations, Gameplay.GameplayState);
                Assert.Equal(100 * letters + 1000, Gameplay.Score);
                Assert.Equal(1, Gameplay.WordsGuessed);
                yield return Press(Keys.Enter);
                yield return Until(() => Gameplay.GameplayState == EGameplayState.Playing, "the next word");
                // Going on to the next word keeps the count of words guessed.
                Assert.Equal(1, Gameplay.WordsGuessed);
                string fourth = Word();

                // The lost word, the word after a fresh game and the next word all differ, so the
                // used list survives both losing and a new game.
                Assert.Equal(4, new[] { first, second, third, fourth }.Distinct().Count());
                string usedWords = File.ReadAllText(Path.Combine(storage, "UsedWords.dat"));
                Assert.All(new[] { first, second, third, fourth }, word => Assert.Contains(word, usedWords));
            }
        }

        [Fact]
        public void AfterTheCategorysLastWordOnlyReturnToMainMenuIsOffered()
        {
            NewStorage();
            Play(game => Script());

            IEnumerable Script()
            {
                // This runs on the first frame, before the menus are built, so the whole play is
                // the full game.
                Guide.IsTrialMode = false;
                yield return Start();
                // Ten scores of 1000000 at Medium keep eight guessed words out of the table, as
                // the check after the loop shows.
                Globals.HighScores[(int)EDifficulty.Medium].AddRange(Enumerable.Range(0, 10).Select(i => new CHighScore(50, "Animals", 1000000, "Best")));
                yield return Choose(Texts.MenuMain_NewGame);
                yield return Choose(Texts.Difficulty1);
                // The full game starts on Random Category; below it is the first category.
                yield return Press(Keys.Down, Keys.Enter);
                Assert.Equal("Animals", Gameplay.GameCategory);
                yield return Until(() => Gameplay.GameplayState == EGameplayState.Playing, "play");
                List<string> words = new List<string>();
                for (int word = 1; word <= 8; word++)
                {
                    words.Add(Word());
                    yield return GuessWord();
                    // Animals holds eight words: only the eighth guess exhausts the category.
                    Assert.Equal(word == 8, Gameplay.AllWordsInTheCategoryGuessed());
                    if (word < 8)
                    {
                        yield return Press(Keys.Enter);
                        yield return Until(() => Gameplay.GameplayState == EGameplayState.Playing, "the next word");
                    }
                }
                Assert.Equal(8, words.Distinct().Count());
                Assert.False(Gameplay.GotHighScore);
                // Escape (B) does nothing here; only A is accepted.
                yield return Press(Keys.Escape);
                Assert.Equal(EGameplayState.Congratulations, Gameplay.GameplayState);
                yield return Press(Keys.Enter);
                yield return Until(() => MenuManager.CurrentMenu == Globals.MenuMain, "the main menu");
                Assert.Equal(EGameplayState.NoGame, Gameplay.GameplayState);
            }
        }

        /// <summary>
        /// FramesRemaining is a private static counter; it falls below zero once the rumble is
        /// over.
        /// </summary>
        private static int Rumble()
        {
            return Private<int>(typeof(Vibration), "FramesRemaining");
        }

        /// <summary>
        /// Spaces in the word are kept, so multi-word entries compare whole.
        /// </summary>
        private static string Word()
        {
            return new string(Gameplay.Word.Select(letter => letter.Character).ToArray());
        }
    }
}
