/*
 * Checks game rules in two ways. Five tests call Globals, Gameplay or HangmanDrawing directly,
 * first setting the static lists they read where needed, so their results do not depend on what a
 * running game loaded. The other two run Play scripts like the menu tests, covering held-key
 * repeat, a thumbstick axis set through SDL, and the category grid.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Input;
using VelvoVik;
using Xunit;
using static Hangman.Tests.GameRun;

namespace Hangman.Tests
{
    public class RuleTests
    {
        /// <summary>
        /// A null expectation means the word is refused. The refused samples have two letters, 21
        /// letters, digits, an accented letter, or only vowels, while a kept word is trimmed and
        /// upper-cased with its inner space left in place.
        /// </summary>
        [Theory]
        [InlineData(" new Zealand ", "NEW ZEALAND")]
        [InlineData("OX", null)]
        [InlineData("ABCDEFGHIJKLMNOPQRSTU", null)]
        [InlineData("R2D2", null)]
        [InlineData("CAFÉ", null)]
        [InlineData("AIOU", null)]
        public void WordsAreNormalizedOrRejected(string read, string expected)
        {
            Assert.Equal(expected, Globals.VerifyAndNormalizeWord(read));
        }

        /// <summary>
        /// The Spanish messages say that the start of the file is wrong, that a line has to be
        /// followed by a line of asterisks, and that the end of the file is wrong.
        /// </summary>
        [Theory]
        [InlineData("APPLE\n", "El inicio del archivo no es correcto")]
        [InlineData("***\nFruits\nAPPLE\n", "tiene que ir seguido de una línea de asteriscos")]
        [InlineData("***\nFruits\n***\nAPPLE\n", "El final del archivo no es correcto")]
        public void BadWordFilesAreRefused(string file, string error)
        {
            // LoadWords reads Hangman.wds from the current directory, so each case gets a fresh
            // temporary one.
            Directory.SetCurrentDirectory(Directory.CreateTempSubdirectory().FullName);
            File.WriteAllText("Hangman.wds", file);
            Assert.Contains(error, Assert.ThrowsAny<Exception>(Globals.LoadWords).Message);

            File.WriteAllText("Hangman.wds", "***\nFruits\n***\nAPPLE\nX1\n***\nEND OF FILE\n***\n");
            Globals.LoadWords();
            // A valid file frames each category name with *** lines and ends with an END OF FILE
            // block that adds no category. The bad word X1 is dropped without failing the load.
            Assert.Equal(new[] { "APPLE" }, Globals.OriginalWordsCategories.Single().Words);
        }

        [Fact]
        public void ChooseWordStartsTheCategoryOverOnceItsWordsAreUsed()
        {
            CCategory fruits = new CCategory("Fruits");
            fruits.Words.AddRange(new[] { "APPLE", "PEAR" });
            Globals.OriginalWordsCategories = new List<CCategory> { fruits };
            Globals.UsedWordsCategories = new List<CCategory>();
            Gameplay.GameCategory = "fruits";

            // Two picks from two words give both words, in either order, and the used list records
            // them in the order picked. The category is matched as fruits although it is named
            // Fruits.
            string[] picked = { Gameplay.ChooseWord(), Gameplay.ChooseWord() };
            Assert.Equal(new[] { "APPLE", "PEAR" }, picked.OrderBy(word => word));
            Assert.Equal(picked, Globals.UsedWordsCategories.Single().Words);
            string third = Gameplay.ChooseWord();
            // Once every word is used, the third pick starts the used list over with just that
            // word.
            Assert.Equal(new[] { third }, Globals.UsedWordsCategories.Single().Words);

            Gameplay.GameCategory = Texts.RandomCategory;
            Gameplay.ChooseWord();
            // The random category still draws from the only category and reports its real name.
            Assert.Equal("Fruits", Gameplay.CurrentWordCategory);
        }

        [Theory]
        [InlineData(EDifficulty.Easy, 10, -1)]
        [InlineData(EDifficulty.Medium, 10, -1)]
        [InlineData(EDifficulty.Hard, 6, 3)]
        public void DifficultySetsWrongLettersStrokesAndUncoveredVowels(EDifficulty difficulty, int wrongLetters, int step)
        {
            CCategory animals = new CCategory("Animals");
            animals.Words.Add("ELEPHANT");
            Globals.OriginalWordsCategories = new List<CCategory> { animals };
            Globals.UsedWordsCategories = new List<CCategory>();

            Gameplay.StartNewGame(difficulty, "Animals");
            // Easy and Medium allow 10 wrong letters from step -1, while Hard allows 6 and starts
            // at step 3. Only Easy uncovers the E and A letters of ELEPHANT.
            Assert.Equal(wrongLetters, Gameplay.WrongLettersLeft);
            Assert.Equal(step, HangmanDrawing.Step);
            bool easy = difficulty == EDifficulty.Easy;
            Assert.Equal(easy ? "E E  A  " : "        ", new string(Gameplay.Word.Select(letter => letter.Guessed ? letter.Character : ' ').ToArray()));
            CButton[,] buttons = Private<CButton[,]>(typeof(Gameplay), "Buttons");
            Assert.Equal(easy, buttons[0, 0].Used);
            Assert.False(buttons[1, 0].Used);

            // Strokes run up to step 9, giving ten from -1 and six from 3, one per allowed wrong
            // letter. Each DrawNext animates for 41 Update calls, and a DrawNext at step 9 changes
            // nothing.
            for (int stroke = step + 1; stroke <= 9; stroke++)
            {
                HangmanDrawing.DrawNext();
                Assert.Equal(stroke, HangmanDrawing.Step);
                for (int frame = 0; frame < 41; frame++)
                {
                    Assert.True(HangmanDrawing.DrawingNext);
                    HangmanDrawing.Update();
                }
                Assert.False(HangmanDrawing.DrawingNext);
            }
            HangmanDrawing.DrawNext();
            Assert.Equal(9, HangmanDrawing.Step);
            Assert.False(HangmanDrawing.DrawingNext);
        }

        [Fact]
        public void HighScoresInsertInOrderAndKeepTen()
        {
            Globals.HighScores = new List<List<CHighScore>> { new List<CHighScore>(), new List<CHighScore>(), new List<CHighScore>() };
            List<CHighScore> table = Globals.HighScores[(int)EDifficulty.Hard];
            // A score of 0, or a zero in the third argument, does not qualify. With false as the
            // first argument, a qualifying score returns true but is not stored.
            Assert.False(Globals.CheckHighScore(true, EDifficulty.Hard, 1, "Animals", 0, "A"));
            Assert.False(Globals.CheckHighScore(true, EDifficulty.Hard, 0, "Animals", 500, "A"));
            Assert.True(Globals.CheckHighScore(false, EDifficulty.Hard, 1, "Animals", 500, "A"));
            Assert.Empty(table);

            foreach (int score in new[] { 500, 300, 400 })
                Assert.True(Globals.CheckHighScore(true, EDifficulty.Hard, 1, "Animals", score, null));
            // Entries stay sorted from the highest down, and LastHighScoreIndex is where the last
            // one went: 400 at index 1. A null name is stored as an empty name.
            Assert.Equal(new long[] { 500, 400, 300 }, table.Select(highScore => highScore.Score));
            Assert.Equal(1, Globals.LastHighScoreIndex);
            Assert.Equal("", table[1].Name);

            // Seven scores, 290 down to 230, fill the table to ten.
            for (int score = 290; score > 220; score -= 10)
                Globals.CheckHighScore(true, EDifficulty.Hard, 1, "Animals", score, "B");
            Assert.Equal(10, table.Count);
            // Once the table is full, 200 is refused because it is below the lowest entry. 450
            // goes in at index 1 and pushes 230 out, leaving 240 last, and the Easy table stays
            // empty.
            Assert.False(Globals.CheckHighScore(true, EDifficulty.Hard, 1, "Animals", 200, "C"));
            Assert.True(Globals.CheckHighScore(true, EDifficulty.Hard, 2, "Fruits", 450, "D"));
            Assert.Equal(10, table.Count);
            Assert.Equal(1, Globals.LastHighScoreIndex);
            Assert.Equal("D", table[1].Name);
            Assert.Equal(240, table.Last().Score);
            Assert.Empty(Globals.HighScores[(int)EDifficulty.Easy]);
        }

        [Fact]
        public void AHeldDirectionRepeatsEveryFifteenFramesAndEveryPadsSticksAddUp()
        {
            NewStorage();
            Play(game => Script());

            IEnumerable Script()
            {
                yield return Start();
                yield return Hold(Keys.Down, 15);
                // A held direction steps at once and then every 15 frames. So 15 frames give one
                // step, 16 give two (index 3), and 31 give three, reaching index 6, the last of
                // the seven trial menu items, without wrapping.
                Assert.Equal(1, Globals.MenuMain.SelectedIndex);
                yield return Hold(Keys.Down, 16);
                Assert.Equal(3, Globals.MenuMain.SelectedIndex);
                yield return Hold(Keys.Down, 31);
                Assert.Equal(6, Globals.MenuMain.SelectedIndex);

                // The controller stand-in is pad one; pads two to four are not connected.
                SDL_JoystickSetVirtualAxis(SDL_JoystickOpen(0), 0, 24576);
                // The axis value 24576 is 0.75 of full scale, and the two frames let the input
                // code read it.
                yield return Frames(2);
                Assert.InRange(Input.GetPressedState().ThumbSticksCombinedX, 0.5f, 1f);
            }
        }

        [DllImport("libSDL2-2.0.so.0")]
        private static extern IntPtr SDL_JoystickOpen(int deviceIndex);

        [DllImport("libSDL2-2.0.so.0")]
        private static extern int SDL_JoystickSetVirtualAxis(IntPtr joystick, int axis, short value);

        [Fact]
        public void TheFullCategoryGridWrapsAndSkipsEmptyCells()
        {
            NewStorage();
            Play(game => Script());

            Point Selected() => Private<Point>(typeof(CMenuCategory), "SelectedCategoryMenuItem", Globals.MenuCategory);

            IEnumerable Script()
            {
                // Trial mode is turned off before Start, and the grid walked below is the full
                // one. Points are (column, row), and row 3 ends at column 1, so Left wraps there
                // and Up from column 2 skips to row 2.
                Guide.IsTrialMode = false;
                yield return Start();
                yield return Choose(Texts.MenuMain_NewGame);
                yield return Choose(Texts.Difficulty1);
                Assert.Equal(new Point(0, 0), Selected());
                yield return Press(Keys.Up);
                Assert.Equal(new Point(0, 3), Selected());
                yield return Press(Keys.Left);
                Assert.Equal(new Point(1, 3), Selected());
                yield return Press(Keys.Right);
                Assert.Equal(new Point(0, 3), Selected());
                yield return Press(Keys.Down, Keys.Left);
                Assert.Equal(new Point(2, 0), Selected());
                yield return Press(Keys.Up);
                Assert.Equal(new Point(2, 2), Selected());
                yield return Press(Keys.Down);
                Assert.Equal(new Point(2, 0), Selected());
                yield return Press(Keys.Left, Keys.Enter);
                Assert.Equal("Sports", Gameplay.GameCategory);
            }
        }
    }
}
