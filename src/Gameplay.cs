/*
 * Runs one hangman round as a frame-driven state machine. Update moves GameplayState from
 * GameplayGraphicsIn through WordIn and Playing to GameOver or Congratulations, then to
 * GameplayGraphicsOut, which starts the next word, starts a new game or returns to the main menu.
 * Draw reads the same static counters and state to slide the panels in and out, type the word in
 * letter by letter and fade the keyboard into a result panel. Initialize has to run after the
 * textures and fonts are loaded and before any other call, because it derives every layout
 * position from their sizes. StartNewGame and StartNewWord reset the round, and ChooseWord skips
 * words already used in a category until all of them have been used.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;
using Microsoft.Xna.Framework.Storage;

namespace VelvoVik
{
    /// <summary>
    /// All state is static, so only one game can be in progress at a time, and every method reads
    /// and writes the same fields.
    /// </summary>
    static class Gameplay
    {
        #region Variables
        // Gameplay will be drawn in 1280 x 720.

        public static bool PauseGameplay;
        
        #region Constants
        // Starting position of everything

        public static int StartingHangmanX;
        /// <summary>
        /// Starting* values are off-screen coordinates that the panels slide from while
        /// GameplayGraphicsInOutFrame rises from 0. Initialize fills them in; there are no field
        /// initializers.
        /// </summary>
        public static int StartingKeyboardX;

        public static int StartingCategoryY;
        public static int StartingWordY;
        public static int StartingScoreboardY;


        // Positions

        public static int NormalHangmanX;
        /// <summary>
        /// Resting positions, reached when GameplayGraphicsInOutFrame equals
        /// Constants.GameplayGraphicsInOutTotalFrames. The keyboard's resting X is right-aligned to
        /// the horizontal safe area, and the scoreboard and result panel are laid out from it too.
        /// </summary>
        public static int NormalKeyboardX;
        public static int NormalCategoryY;
        public static int NormalWordY;
        public static int NormalScoreboardY;
        
        /// <summary>
        /// Slide-in and slide-out progress shared by every Draw* method. Update counts it up from 0
        /// to Constants.GameplayGraphicsInOutTotalFrames in GameplayGraphicsIn and back down to 0
        /// in GameplayGraphicsOut. Each panel's position is SmoothStep(start, normal, frame /
        /// total).
        /// </summary>
        public static int GameplayGraphicsInOutFrame;

        /// <summary>
        /// Frames spent on the current letter during WordIn. It wraps to 0 every
        /// Constants.FramesPerLetterToDraw frames, and each wrap reveals one more letter.
        /// </summary>
        public static int WordInFrame;
        /// <summary>
        /// How many leading letters of Word DrawWord shows, from 0 up to Word.Count. Reaching
        /// Word.Count ends WordIn.
        /// </summary>
        public static int WordLettersToDraw;

        /// <summary>
        /// Counts from 0 up to Constants.KeyboardFadeOutTotalFrames after a word ends. Once it
        /// reaches the total, Draw swaps the keyboard for the result panel and DrawWord reveals the
        /// missed letters. It stays at the total through GameplayGraphicsOut, and only StartNewWord
        /// resets it.
        /// </summary>
        public static int KeyboardFadeOutFrame;

        /// <summary>
        /// Top of both the keyboard and the result panel; unlike the X position, it does not slide.
        /// </summary>
        public static int NormalKeyboardY;
        
        /// <summary>
        /// Pixel size of the keyboard area including padding (120 wide, 30 high), set in
        /// Initialize. The scoreboard and result panel are centred within this width.
        /// </summary>
        public static int KeyboardWidth;
        public static int KeyboardHeight;

        /// <summary>
        /// Shadow offsets in pixels: text and keys get 5, and the smaller scoreboard and
        /// result-panel text gets 3.
        /// </summary>
        public const int ShadowOffset = 5;
        public const int ShadowOffsetKeyboard = ShadowOffset;
        public const int ShadowOffsetSmall = 3;

        #endregion
        
        #region Properties

        /// <summary>
        /// Backing field; assign it only through GameplayState so that PreviousGameplayState stays
        /// in step.
        /// </summary>
        private static EGameplayState PGameplayState;

        public static EGameplayState GameplayState
        {
            get
            {
                return PGameplayState;
            }
            // Every assignment shifts the old value into PreviousGameplayState, even when the new
            // value equals the old one, in which case both end up the same.
            // DrawCongratulationsOrGameOver relies on this to keep showing the right panel during
            // GameplayGraphicsOut.
            set
            {
                PreviousGameplayState = PGameplayState;
                PGameplayState = value;
            }
        }

        #endregion
        #region Colors

        /// <summary>
        /// Black at 75% alpha; DrawStringWithShadow further scales it by the text's own alpha.
        /// </summary>
        public static Color TextShadowColor = new Color(0f, 0f, 0f, 0.75f);

        /// <summary>
        /// Key label colours, picked in DrawKeyboard by whether the key is used and whether the
        /// cursor is on it.
        /// </summary>
        private static Color ButtonEnabledTextColor = new Color(0, 30, 100);
        private static Color ButtonEnabledSelectedTextColor = new Color(0, 42, 0);
        private static Color ButtonDisabledTextColor = new Color(99, 99, 99);
        private static Color ButtonDisabledSelectedTextColor = new Color(42, 35, 0);

        #endregion
        #region Main Game Variables

        /// <summary>
        /// Indexed [column, row] and filled row by row from 'A' in StartNewWord. The bottom-right
        /// cell is always null, and the movement code never leaves the cursor on it.
        /// </summary>
        private static CButton[,] Buttons;
        private static Point SelectedButtonPoint;
        /// <summary>
        /// Letters of the current word with their Guessed flags; DrawWord, UncoverLetter and
        /// AllLettersGuessed all walk it in order.
        /// </summary>
        public static List<CWordLetter> Word;
        public static long Score;
        public static int WordsGuessed;
        /// <summary>
        /// Misses still allowed. UpdatePlaying decrements it on each wrong letter, and Update ends
        /// the word with GameOver once it is 0 and the hangman has finished drawing.
        /// </summary>
        public static int WrongLettersLeft;
        /// <summary>
        /// Words started since Initialize. StartNewGame does not reset it, so in trial mode the
        /// limit checked in Update spans games.
        /// </summary>
        public static int TrialWords;
        public static EDifficulty Difficulty;
        /// <summary>
        /// The category the player picked, which may be Texts.RandomCategory. CurrentWordCategory
        /// holds the real category of the current word and is what the screen shows.
        /// </summary>
        public static string GameCategory;
        public static string CurrentWordCategory;
        /// <summary>
        /// Set from Globals.CheckHighScore when a word ends. While GotHighScore is true and
        /// EnteredHighScore is false, A opens high-score entry instead of continuing; this class
        /// only ever resets EnteredHighScore to false.
        /// </summary>
        public static bool GotHighScore;
        public static bool EnteredHighScore;

        /// <summary>
        /// Chosen by the A/B handlers in Update when leaving the result panel, and acted on once
        /// GameplayGraphicsOut has counted down to 0.
        /// </summary>
        public static EActionAfterGameplayGraphicsOut ActionAfterGameplayGraphicsOut;

        #endregion
        #region Input

        // Keyboard
        private static KeyboardState CurrentKeyboardState;
        /// <summary>
        /// Last frame's keyboard, so IsAnyAZKeyPressed reports a letter only on the frame it goes
        /// down.
        /// </summary>
        private static KeyboardState PreviousKeyboardState;
        
        #endregion

        #endregion

        #region Main Game Loop

        #region Initialize

        /// <summary>
        /// Must run after Textures is loaded, since every size below is measured from its textures
        /// and fonts.
        /// </summary>
        public static void Initialize()
        {
            GameplayState = EGameplayState.NoGame;
            PauseGameplay = false;
            
            // For example, 9 keys of 60 px per line give 9 * 60 + 120 = 660 px.
            KeyboardWidth = Constants.KeyboardButtonsPerLine * Textures.KeyboardButtonEnabled.Width + 120;
            KeyboardHeight = Constants.KeyboardLines * Textures.KeyboardButtonEnabled.Height + 30;


            NormalHangmanX = Constants.HorizontalSafeArea; 
            NormalKeyboardX = Constants.ScreenWidth - Constants.HorizontalSafeArea - KeyboardWidth; 
            NormalKeyboardY = 280;
            NormalCategoryY = 53;
            NormalWordY = 130;
            // The (int) cast applies to the line height before the multiply. The scoreboard top
            // therefore sits three text lines above the bottom safe edge, pushed down 10 px.
            NormalScoreboardY = Constants.ScreenHeight - Constants.VerticalSafeArea - (int)Textures.ScoreboardSpriteFont.MeasureString("H").Y * 3 + 10;
            // Each start position lies just outside the screen: the hangman is left of it by the
            // page width and the keyboard is past the right edge. The category and the word are
            // above the top by their text height, plus the underscore gap for the word, and the
            // scoreboard is below the bottom.
            StartingHangmanX = -Textures.Page.Width;
            StartingKeyboardX = Constants.ScreenWidth;
            StartingCategoryY = -(int)Textures.CategorySpriteFont.MeasureString("H").Y;
            StartingWordY = -(int)Textures.WordSpriteFont.MeasureString("H").Y - Constants.WordUnderscoresSeparation;
            StartingScoreboardY = Constants.ScreenHeight;
            
            TrialWords = 0;
        }

        #endregion

        #region Start New Game / Word

        /// <summary>
        /// Difficulty and category are stored before StartNewWord runs, because StartNewWord reads
        /// both. TrialWords and the used-word history carry over.
        /// </summary>
        public static void StartNewGame(EDifficulty difficulty, string gameWordsCategory)
        {
            Difficulty = difficulty;
            GameCategory = gameWordsCategory;
            Score = 0;
            WordsGuessed = 0;

            StartNewWord();
        }

        /// <summary>
        /// Linear, case-insensitive search that returns the first category with that name, or null
        /// when none matches. ChooseWord and AllWordsInTheCategoryGuessed use the result from the
        /// original list without a null check, so the name must exist there.
        /// </summary>
        public static CCategory GetCategory(List<CCategory> categoryList, string categoryName)
        {
            foreach (CCategory c in categoryList)
                if (string.Equals(c.Name, categoryName, StringComparison.OrdinalIgnoreCase))
                    return c;
            return null;
        }

        /// <summary>
        /// Returns a word from the current category, preferring ones not yet taken in this
        /// category's cycle. For a 3-word category with 2 words already recorded, the copy shrinks
        /// to 1 word, which is picked and recorded. The next call finds 3 recorded, clears the
        /// history and draws from all 3 again, so the last word can come up twice in a row. The
        /// category's word list must not be empty.
        /// </summary>
        public static string ChooseWord()
        {
            // With the random category, a new category is drawn for every word, uniformly from the
            // original list.
            if (string.Equals(GameCategory, Texts.RandomCategory, StringComparison.OrdinalIgnoreCase)) // Choose a random category
                CurrentWordCategory = Globals.OriginalWordsCategories[Globals.RandomGenerator.Next(Globals.OriginalWordsCategories.Count)].Name;
            else // Choose the player's category
                CurrentWordCategory = GameCategory;

            CCategory categoryOriginal = GetCategory(Globals.OriginalWordsCategories, CurrentWordCategory);
            CCategory categoryUsed = GetCategory(Globals.UsedWordsCategories, CurrentWordCategory);

            // A category's used list is created the first time a word is taken from it, under the
            // original list's spelling of the name.
            if (categoryUsed == null)
            {
                Globals.UsedWordsCategories.Add(new CCategory(categoryOriginal.Name));
                categoryUsed = Globals.UsedWordsCategories.Last();
            }

            #region Copy Words So Words Not Guessed Can Be Deleted From The List
            // A copy, so removing used words never alters the original category.
            List<string> usableWords = new List<string>(categoryOriginal.Words);

            // When every word has been used, or more entries than words were recorded, the history
            // restarts and the full copy stays usable.
            if (categoryUsed.Words.Count >= usableWords.Count)
            {
                categoryUsed.Words.Clear();
            }
            else // Remove Words Guessed
            {
                // Only the first case-insensitive match of each recorded word is removed, so a
                // word listed twice in the original stays usable once.
                foreach (string s in categoryUsed.Words)
                    for (int i = 0; i < usableWords.Count; i++)
                        if (string.Equals(s, usableWords[i], StringComparison.OrdinalIgnoreCase))
                        {
                            usableWords.RemoveAt(i);
                            break;
                        }
            }
            #endregion

            string newWord = usableWords[Globals.RandomGenerator.Next(usableWords.Count)];
            categoryUsed.Words.Add(newWord);
            // The used-word history is saved after every pick, not only at the end of a game.
            Globals.SaveUsedWords();
            return newWord;
        }

        /// <summary>
        /// Builds the fresh state for one word: letters, keyboard, cursor, miss budget, hangman and
        /// animation counters, then enters GameplayGraphicsIn. It serves both a new game and the
        /// next word of the same game.
        /// </summary>
        public static void StartNewWord()
        {
            string word = ChooseWord();
            
            Word = new List<CWordLetter>();
            foreach (char c in word)
            {
                CWordLetter wordLetter = new CWordLetter(c);
                // On Easy every vowel starts uncovered, matching the vowel keys disabled below.
                if (Difficulty == EDifficulty.Easy && Globals.CharIsVowel(c)) wordLetter.Guessed = true;

                Word.Add(wordLetter);
            }

            // Keys are assigned row by row; for example, with 9 columns and 3 rows, the 26 cells
            // before the last one get 'A' to 'Z'. nextChar still advances past the null cell,
            // which has no effect because it is the final cell.
            Buttons = new CButton[Constants.KeyboardButtonsPerLine, Constants.KeyboardLines];
            char nextChar = 'A';
            for (int j = 0; j < Buttons.GetLength(1); j++)
                for (int i = 0; i < Buttons.GetLength(0); i++)
                {
                    // Only the bottom-right cell stays null, and DrawKeyboard and the cursor code
                    // both rely on that.
                    if (i == Buttons.GetUpperBound(0) && j == Buttons.GetUpperBound(1))
                        Buttons[i, j] = null;
                    else
                    {
                        Buttons[i, j] = new CButton(nextChar);
                        if (Difficulty == EDifficulty.Easy && Globals.CharIsVowel(nextChar))
                            Buttons[i, j].Used = true;
                    }

                    nextChar++;
                }

            // Starting cursor; the grid needs at least 5 columns and 2 rows for this cell to
            // exist.
            SelectedButtonPoint = new Point(4, 1);

            WrongLettersLeft = Constants.MaxGuessesCount;

            // Hard leaves Constants.MaxGuessesCount minus the penalty as the number of misses
            // allowed.
            if (Difficulty == EDifficulty.Hard)
                WrongLettersLeft = WrongLettersLeft - Constants.HardDifficultyGuessesPenalty;

            HangmanDrawing.Reset(Difficulty);

            // Zeroing these counters replays the slide-in and the typed word. It also hides the
            // result panel, since Draw shows it only when KeyboardFadeOutFrame reaches its total.
            GameplayGraphicsInOutFrame = 0;
            WordInFrame = 0;
            WordLettersToDraw = 0;
            KeyboardFadeOutFrame = 0;
            
            TrialWords++;
            
            // Set last; the setter records the state left behind, such as GameplayGraphicsOut, in
            // PreviousGameplayState.
            GameplayState = EGameplayState.GameplayGraphicsIn;
        }

        #endregion

        #region Draws

        /// <summary>
        /// Draws each character centred in a cell characterWidth wide, so digits and letters stay
        /// aligned as the text changes. With characterWidth 54 and a glyph 31 px wide, the offset
        /// is Convert.ToInt32(11.5) = 12, since it rounds half to even. The glyph at index 2 then
        /// starts at location.X + 108 + 12.
        /// </summary>
        public static void DrawStringMonospacedWithShadow(SpriteBatch mySpriteBatch, SpriteFont font, string text, Vector2 location, int? shadowOffset, Color color, Color shadowColor, int characterWidth)
        {
            for (int i = 0; i < text.Length; i++)
            {
                float width = font.MeasureString(text[i].ToString()).X;
                Vector2 charLocation = new Vector2(location.X + i * characterWidth + Convert.ToInt32((characterWidth - width) / 2), location.Y);
                DrawStringWithShadow(mySpriteBatch, font, text[i].ToString(), charLocation, shadowOffset, color, shadowColor);
            }
        }

        /// <summary>
        /// The shadow is drawn first so the text covers it. Multiplying the shadow colour by the
        /// text alpha makes the shadow fade together with the text, and a null shadowOffset draws
        /// the text alone.
        /// </summary>
        public static void DrawStringWithShadow(SpriteBatch mySpriteBatch, SpriteFont spriteFont, string text, Vector2 location, int? shadowOffset, Color textColor, Color shadowColor)
        {
            if (shadowOffset.HasValue)
                mySpriteBatch.DrawString(spriteFont, text, location + new Vector2(shadowOffset.Value, shadowOffset.Value), shadowColor * (textColor.A / 255f));
            mySpriteBatch.DrawString(spriteFont, text, location, textColor);
        }

        /// <summary>
        /// Centres horizontally only, on the truncated half width. Location is a struct passed by
        /// value, so the caller's vector is unchanged.
        /// </summary>
        public static void DrawStringWithShadowCenteredInPoint(SpriteBatch MySpriteBatch, SpriteFont spriteFont, string Text, Vector2 Location, int? shadowOffset, Color TextColor, Color shadowColor)
        {
            Location.X = Location.X - (int)(spriteFont.MeasureString(Text).X / 2f);
            DrawStringWithShadow(MySpriteBatch, spriteFont, Text, Location, shadowOffset, TextColor, shadowColor);
        }

        public static void DrawCategory(SpriteBatch mySpriteBatch)
        {
            // SmoothStep eases the slide, so the category moves slowest near its start and end. X
            // 640 is the centre of the 1280-wide layout.
            float normalYPos = MathHelper.SmoothStep(StartingCategoryY, NormalCategoryY, GameplayGraphicsInOutFrame / (float)Constants.GameplayGraphicsInOutTotalFrames);
            DrawStringWithShadowCenteredInPoint(mySpriteBatch, Textures.CategorySpriteFont, CurrentWordCategory, new Vector2(640, normalYPos), ShadowOffset, new Color(201, 245, 255), TextShadowColor);
        }
        
        /// <summary>
        /// Hidden during the slide-in, then typed in one letter at a time by WordIn through
        /// WordLettersToDraw.
        /// </summary>
        public static void DrawWord(SpriteBatch mySpriteBatch)
        {
            if (GameplayState == EGameplayState.GameplayGraphicsIn)
                return;

            float normalYPos = MathHelper.SmoothStep(StartingWordY, NormalWordY, GameplayGraphicsInOutFrame / (float)Constants.GameplayGraphicsInOutTotalFrames);

            // Three strings of equal length, one character per letter: letters holds the guessed
            // characters, wrongLetters the unguessed ones, and underscores a bar under every
            // non-space. Drawn at the same cells, letters and wrongLetters together spell the
            // whole word.
            string letters = "";
            string underscores = "";
            string wrongLetters = "";

            for (int i = 0; i < WordLettersToDraw; i++)
            {
                CWordLetter wordLetter = Word[i];
                
                letters = letters + (wordLetter.Guessed? wordLetter.Character : ' ');
                wrongLetters = wrongLetters + (wordLetter.Guessed ? ' ' : wordLetter.Character);
                underscores = underscores + (wordLetter.Character == ' ' ? ' ' : '_');
            }

            int letterSpacing = 54;

            // Centred on the full Word.Count rather than the letters drawn so far, so the word
            // does not shift while it types in. On a 1280-wide screen, a 10-letter word starts at
            // (1280 - 540) / 2 = 370.
            Vector2 wordLocation = new Vector2((Constants.ScreenWidth - Word.Count * letterSpacing) / 2, normalYPos);
            Vector2 wordUnderscoresLocation = new Vector2(wordLocation.X - 2, wordLocation.Y + Constants.WordUnderscoresSeparation);
            // Missed letters appear in red only once the keyboard has faded out after the word
            // ends.
            if (KeyboardFadeOutFrame >= Constants.KeyboardFadeOutTotalFrames)
                DrawStringMonospacedWithShadow(mySpriteBatch, Textures.WordSpriteFont, wrongLetters, wordLocation, ShadowOffset, new Color(255, 70, 70), TextShadowColor, letterSpacing);
            DrawStringMonospacedWithShadow(mySpriteBatch, Textures.WordSpriteFont, letters, wordLocation, ShadowOffset, Color.White, TextShadowColor, letterSpacing);
            DrawStringMonospacedWithShadow(mySpriteBatch, Textures.WordSpriteFont, underscores, wordUnderscoresLocation, ShadowOffset, Color.White, TextShadowColor, letterSpacing);
        }

        /// <summary>
        /// Keys slide in with the shared frame counter and fade from opaque to clear as
        /// KeyboardFadeOutFrame rises to its total.
        /// </summary>
        public static void DrawKeyboard(SpriteBatch mySpriteBatch)
        {
            float xPos = MathHelper.SmoothStep(StartingKeyboardX, NormalKeyboardX, GameplayGraphicsInOutFrame / (float)Constants.GameplayGraphicsInOutTotalFrames);
            float keyboardFade = KeyboardFadeOutFrame / (float)Constants.KeyboardFadeOutTotalFrames;
            keyboardFade = MathHelper.SmoothStep(1f, 0f, keyboardFade);

            for (int Y = 0; Y < Buttons.GetLength(1); Y++)
                for (int X = 0; X < Buttons.GetLength(0); X++)
                {
                    // The null cell is the last one, so leaving the inner loop here ends the
                    // drawing.
                    if (Buttons[X, Y] == null)
                        break;

                    Texture2D buttonTexture;
                    Color textColor;

                    Vector2 buttonLocation = new Vector2(xPos + X * (Textures.KeyboardButtonEnabled.Width + Constants.KeyboardButtonsSeparation), NormalKeyboardY + Y * (Textures.KeyboardButtonEnabled.Width + Constants.KeyboardButtonsSeparation));
                    Vector2 shadowLocation = new Vector2(buttonLocation.X + ShadowOffsetKeyboard, buttonLocation.Y + ShadowOffsetKeyboard);

                    // A used key is drawn at the shadow position with no shadow, so it looks
                    // pressed in; an unused key gets a shadow behind it.
                    if (Buttons[X, Y].Used)
                    {
                        // The used-and-selected look is held back while the hangman is drawing its
                        // next part; the enabled-selected look below is not.
                        if (GameplayState == EGameplayState.Playing && X == SelectedButtonPoint.X && Y == SelectedButtonPoint.Y  && !HangmanDrawing.DrawingNext)
                        {
                            buttonTexture = Textures.KeyboardButtonDisabledSelected;
                            textColor = ButtonDisabledSelectedTextColor;
                        }
                        else
                        {
                            buttonTexture = Textures.KeyboardButtonDisabled;
                            textColor = ButtonDisabledTextColor;
                        }
                        buttonLocation = shadowLocation;
                    }
                    else
                    {
                        if (GameplayState == EGameplayState.Playing && X == SelectedButtonPoint.X && Y == SelectedButtonPoint.Y)
                        {
                            buttonTexture = Textures.KeyboardButtonEnabledSelected;
                            textColor = ButtonEnabledSelectedTextColor;
                        }
                        else
                        {
                            buttonTexture = Textures.KeyboardButtonEnabled;
                            textColor = ButtonEnabledTextColor;
                        }

                        mySpriteBatch.Draw(Textures.KeyboardButtonEnabled, shadowLocation, TextShadowColor * keyboardFade);
                    }
                    mySpriteBatch.Draw(buttonTexture, buttonLocation, Color.White * keyboardFade);

                    #region Char

                    string buttonText = Buttons[X, Y].Character.ToString();
                    Vector2 textWidth = Textures.ButtonsTextSpriteFont.MeasureString(buttonText);
                    // Centres the label in the key and nudges it 2 px down.
                    Vector2 textLocation = new Vector2(buttonLocation.X + Convert.ToInt32((Textures.KeyboardButtonEnabled.Width - textWidth.X) / 2), 2 + buttonLocation.Y + Convert.ToInt32((Textures.KeyboardButtonEnabled.Height - textWidth.Y) / 2));
                    mySpriteBatch.DrawString(Textures.ButtonsTextSpriteFont, buttonText, textLocation, textColor * keyboardFade);
                    #endregion
                }
        }

        /// <summary>
        /// The three labels slide up from the bottom of the screen. Each value follows its label in
        /// monospaced cells, so the numbers do not jitter as they change.
        /// </summary>
        public static void DrawScoreboard(SpriteBatch mySpriteBatch)
        {
            float yPos = MathHelper.SmoothStep(StartingScoreboardY, NormalScoreboardY, GameplayGraphicsInOutFrame / (float)Constants.GameplayGraphicsInOutTotalFrames);

            SpriteFont spriteFont = Textures.ScoreboardSpriteFont;
            int characterWidth = (int)spriteFont.MeasureString("0").X;
            int spriteFontHeight = (int)spriteFont.MeasureString("H").Y;
            int lengthScoreLocation = (int)spriteFont.MeasureString(Texts.Scoreboard_Score).X;
            int lengthWordsLocation = (int)spriteFont.MeasureString(Texts.Scoreboard_WordsGuessed).X;
            int lengthErrorsLocation = (int)spriteFont.MeasureString(Texts.Scoreboard_WrongLettersLeft).X;

            // The block's left edge centres the wrong-letters label plus one digit under the
            // keyboard's resting X; it does not slide horizontally.
            Vector2 scoreLocation = new Vector2(NormalKeyboardX + (KeyboardWidth - lengthErrorsLocation - characterWidth) / 2, yPos);
            Vector2 wordsLocation = scoreLocation + new Vector2(0, spriteFontHeight);
            Vector2 errorsLocation = scoreLocation + new Vector2(0, spriteFontHeight * 2);

            #region Static Text

            DrawStringWithShadow(mySpriteBatch, spriteFont, Texts.Scoreboard_Score, scoreLocation, ShadowOffsetSmall, Color.White, TextShadowColor);
            DrawStringWithShadow(mySpriteBatch, spriteFont, Texts.Scoreboard_WordsGuessed, wordsLocation, ShadowOffsetSmall, Color.White, TextShadowColor);
            DrawStringWithShadow(mySpriteBatch, spriteFont, Texts.Scoreboard_WrongLettersLeft, errorsLocation, ShadowOffsetSmall, Color.White, TextShadowColor);
            #endregion

            DrawStringMonospacedWithShadow(mySpriteBatch, spriteFont, Score.ToString(), scoreLocation + new Vector2(lengthScoreLocation, 0), ShadowOffsetSmall, Color.White, TextShadowColor, characterWidth);
            DrawStringMonospacedWithShadow(mySpriteBatch, spriteFont, WordsGuessed.ToString(), wordsLocation + new Vector2(lengthWordsLocation, 0), ShadowOffsetSmall, Color.White, TextShadowColor, characterWidth);
            DrawStringMonospacedWithShadow(mySpriteBatch, spriteFont, WrongLettersLeft.ToString(), errorsLocation + new Vector2(lengthErrorsLocation, 0), ShadowOffsetSmall, Color.White, TextShadowColor, characterWidth);
        }
        #region DrawCongratulationsOrGameOver

        /// <summary>
        /// Draws the result panel in the keyboard area, plus the A/B prompts that mirror the
        /// choices handled in Update's GameOver and Congratulations case.
        /// </summary>
        public static void DrawCongratulationsOrGameOver(SpriteBatch mySpriteBatch)
        {
            float xPos = MathHelper.SmoothStep(StartingKeyboardX, NormalKeyboardX, GameplayGraphicsInOutFrame / (float)Constants.GameplayGraphicsInOutTotalFrames);

            bool drawGameOver;

            // During GameplayGraphicsOut the current state no longer says which result was
            // reached. The state before it, kept by the GameplayState setter, decides which panel
            // slides out.
            if (GameplayState == EGameplayState.GameOver || GameplayState == EGameplayState.Congratulations)
                drawGameOver = GameplayState == EGameplayState.GameOver;
            else
                drawGameOver = PreviousGameplayState == EGameplayState.GameOver;


            Texture2D textureToDraw = drawGameOver ? Textures.GameOver : Textures.Congratulations;


            string buttonAText = null;
            string buttonBText = null;

            // On game over, a pending high-score entry is the only choice; otherwise the player
            // can play again or return to the menu.
            if (drawGameOver)
            {
                if (GotHighScore)
                {
                    if (EnteredHighScore)
                    {
                        buttonAText = Texts.PlayAgain;
                        buttonBText = Texts.ReturnToMainMenu;
                    }
                    else
                        buttonAText = Texts.EnterHighScore;
                }
                else
                {
                    buttonAText = Texts.PlayAgain;
                    buttonBText = Texts.ReturnToMainMenu;
                }
            }
            else
            {
                // The first else belongs to if (GotHighScore) and the second to this if. A
                // finished category therefore offers a single button, and any other correct word
                // offers next word or quit.
                if (AllWordsInTheCategoryGuessed())
                    if (GotHighScore)
                    {
                        if (EnteredHighScore)
                            buttonAText = Texts.ReturnToMainMenu;
                        else
                            buttonAText = Texts.EnterHighScore;
                    }
                    else
                        buttonAText = Texts.ReturnToMainMenu;
                else
                {
                    buttonAText = Texts.NextWord;
                    buttonBText = Texts.QuitGame;
                }
            }



            int buttonWidth = Textures.ButtonA.Width;
            // Gap between the panel and the button row, derived from the button icon width.
            int verticalSeparation = buttonWidth / 2 - 5;


            #region Draw Background

            float textureToDrawXLocation = xPos + ((KeyboardWidth - textureToDraw.Width) / 2);
            // The panel and the button row below it are centred together within the keyboard
            // height.
            int textureToDrawYLocation = NormalKeyboardY + (KeyboardHeight - textureToDraw.Height - verticalSeparation - Textures.ButtonA.Height) / 2;
            mySpriteBatch.Draw(textureToDraw, new Vector2(textureToDrawXLocation, textureToDrawYLocation), Color.White);
            #endregion
            #region Draw Buttons

            SpriteFont spriteFont = Textures.ScoreboardSpriteFont;
            int yLocationButton = textureToDrawYLocation + textureToDraw.Height + verticalSeparation;


            // A null second label means one centred prompt. The leading space pads the text away
            // from the icon, and icons sit 2 px above their text.
            if (buttonBText == null)
            {
                buttonAText = ' ' + buttonAText;
                int lengthButtonA = (int)spriteFont.MeasureString(buttonAText).X;
                int textLength = lengthButtonA + Textures.ButtonA.Width;

                float xLocationButtonA = xPos + ((KeyboardWidth - textLength) / 2);
                Vector2 buttonATextLocation = new Vector2(xLocationButtonA + Textures.ButtonA.Width, yLocationButton);

                mySpriteBatch.Draw(Textures.ButtonA, new Vector2(xLocationButtonA, yLocationButton - 2), Color.White);
                DrawStringWithShadow(mySpriteBatch, spriteFont, buttonAText, buttonATextLocation, ShadowOffsetSmall, Color.White, TextShadowColor);
            }
            else
            {
                buttonAText = ' ' + buttonAText;
                buttonBText = ' ' + buttonBText;
                int lengthButtonA = (int)spriteFont.MeasureString(buttonAText).X;
                int lengthButtonB = (int)spriteFont.MeasureString(buttonBText).X;
                // The row is laid out as [A icon][text A][gap one icon wide][B icon][text B], and
                // its total width is used to centre it in the keyboard area.
                int textLength = lengthButtonA + lengthButtonB + buttonWidth + Textures.ButtonA.Width * 2;

                float xLocationButtonA = xPos + ((KeyboardWidth - textLength) / 2);
                Vector2 buttonATextLocation = new Vector2(xLocationButtonA + Textures.ButtonA.Width, yLocationButton);
                Vector2 buttonBTextLocation = new Vector2(xLocationButtonA + Textures.ButtonA.Width + lengthButtonA + buttonWidth + Textures.ButtonB.Width, yLocationButton);

                mySpriteBatch.Draw(Textures.ButtonA, new Vector2(xLocationButtonA, yLocationButton - 2), Color.White);
                mySpriteBatch.Draw(Textures.ButtonB, new Vector2(xLocationButtonA + Textures.ButtonA.Width + lengthButtonA + buttonWidth, yLocationButton - 2), Color.White);

                DrawStringWithShadow(mySpriteBatch, spriteFont, buttonAText, buttonATextLocation, ShadowOffsetSmall, Color.White, TextShadowColor);
                DrawStringWithShadow(mySpriteBatch, spriteFont, buttonBText, buttonBTextLocation, ShadowOffsetSmall, Color.White, TextShadowColor);
            }
            #endregion
        }
        #endregion

        /// <summary>
        /// Draw order sets the layering, with the hangman drawn last, on top of everything else.
        /// Nothing is drawn when there is no game.
        /// </summary>
        public static void Draw(SpriteBatch mySpriteBatch, bool takingScreenshot)
        {
            if (GameplayState == EGameplayState.NoGame)
                return;

            DrawCategory(mySpriteBatch);
            DrawWord(mySpriteBatch);
            DrawScoreboard(mySpriteBatch);
            // The keyboard and the result panel share the same area, so exactly one of them is
            // drawn. KeyboardFadeOutFrame stays at its total through the slide-out, so the panel
            // leaves along with everything else.
            if (KeyboardFadeOutFrame >= Constants.KeyboardFadeOutTotalFrames)
                DrawCongratulationsOrGameOver(mySpriteBatch);
            else
                DrawKeyboard(mySpriteBatch);
            HangmanDrawing.Draw(mySpriteBatch);
        }
        #endregion

        #region Gameplay Methods
        #region UncoverLetter

        /// <summary>
        /// Marks every occurrence of the character and reports whether there was one. The
        /// comparison is exact, so case must match the uppercase key characters. Pressing a letter
        /// twice is blocked by the key's Used flag, not here.
        /// </summary>
        public static bool UncoverLetter(char characterToUncover)
        {
            bool correctLetterPressed = false;
            foreach (CWordLetter wordLetter in Word)
            {
                if (wordLetter.Character == characterToUncover)
                {
                    wordLetter.Guessed = true;
                    correctLetterPressed = true;
                }
            }

            return correctLetterPressed;
        }
        #endregion

        #region AllLettersGuessed

        /// <summary>
        /// Also true for an empty Word.
        /// </summary>
        public static bool AllLettersGuessed()
        {
            foreach (CWordLetter wordLetter in Word)
                if (!wordLetter.Guessed)
                    return false;
            return true;
        }

        #endregion
        #region AllWordsInTheCategoryGuessed

        /// <summary>
        /// Only a fixed category can be finished. The check compares WordsGuessed, the words solved
        /// this game, with the category size. For a 5-word category it becomes true once the fifth
        /// correct word has been counted at the end of its fade.
        /// </summary>
        public static bool AllWordsInTheCategoryGuessed()
        {
            if (string.Equals(GameCategory, Texts.RandomCategory, StringComparison.OrdinalIgnoreCase))
                return false;

            CCategory originalCategory = GetCategory(Globals.OriginalWordsCategories, CurrentWordCategory);
            return WordsGuessed >= originalCategory.Words.Count();
        }
        #endregion
        #endregion

        #region IsAnyAZKeyPressed

        /// <summary>
        /// Returns the first letter, in GetPressedKeys order, that went down this frame, or null.
        /// The paired loop relies on Keys.A to Keys.Z being consecutive enum values, as they are in
        /// XNA.
        /// </summary>
        private static char? IsAnyAZKeyPressed()
        {
            Keys[] keysPressed = CurrentKeyboardState.GetPressedKeys();
            foreach (Keys k in keysPressed)
            {
                Keys zkey;
                char zChar;
                for (zkey = Keys.A, zChar = 'A'; zkey <= Keys.Z && zChar <= 'Z'; zkey++, zChar++)
                    if (k == zkey && !PreviousKeyboardState.IsKeyDown(k))
                        return zChar;
            }

            return null;
        }
        #endregion
        #region UpdatePlaying
        /// <summary>
        /// Handles one frame of cursor movement and letter selection while Playing.
        /// </summary>
        public static void UpdatePlaying()
        {
            #region Movement

            // Left from column 0 wraps to the last column, stepping one more left if that lands on
            // the null cell in the bottom row.
            if (Input.IntermitentLeft)
            {
                SelectedButtonPoint.X--;
                if (SelectedButtonPoint.X < 0)
                {
                    SelectedButtonPoint.X = Buttons.GetUpperBound(0);
                    if (Buttons[SelectedButtonPoint.X, SelectedButtonPoint.Y] == null)
                        SelectedButtonPoint.X--;
                }
            }
            // Right past the end, or into the null cell, wraps to column 0.
            if (Input.IntermitentRight)
            {
                SelectedButtonPoint.X++;
                if (SelectedButtonPoint.X > Buttons.GetUpperBound(0) || Buttons[SelectedButtonPoint.X, SelectedButtonPoint.Y] == null)
                    SelectedButtonPoint.X = 0;
            }
            // Up from row 0 wraps to the last row, one row higher if that lands on the null cell
            // in the last column. These wraps keep the cursor off the null cell.
            if (Input.IntermitentUp)
            {
                SelectedButtonPoint.Y--;
                if (SelectedButtonPoint.Y < 0)
                {
                    SelectedButtonPoint.Y = Buttons.GetUpperBound(1);
                    if (Buttons[SelectedButtonPoint.X, SelectedButtonPoint.Y] == null)
                        SelectedButtonPoint.Y--;
                }
            }
            if (Input.IntermitentDown)
            {
                SelectedButtonPoint.Y++;
                if (SelectedButtonPoint.Y > Buttons.GetUpperBound(1) || Buttons[SelectedButtonPoint.X, SelectedButtonPoint.Y] == null)
                    SelectedButtonPoint.Y = 0;
            }
            #endregion

            #region Check For A-Z Keys Pressed

            // A typed letter moves the cursor onto its key and also counts as a press in the same
            // frame.
            char? charIfAnyKeyIsPressed = IsAnyAZKeyPressed();
            if (charIfAnyKeyIsPressed.HasValue)
                for (int i = 0; i <= Buttons.GetUpperBound(1); i++)
                {
                    for (int j = 0; j <= Buttons.GetUpperBound(0); j++)
                        if (Buttons[j, i] != null)
                            if (Buttons[j, i].Character == charIfAnyKeyIsPressed)
                                SelectedButtonPoint = new Point(j, i);
                }
            #endregion

            #region Pressed PlayerButtons

            // Read after this frame's moves and typed-letter jump; the cursor never rests on the
            // null cell, so button is never null.
            CButton button = Buttons[SelectedButtonPoint.X, SelectedButtonPoint.Y];
            if (charIfAnyKeyIsPressed.HasValue || (Input.PressedState.ButtonA && !Input.PreviousPressedState.ButtonA))
            {
                // A used key gives an error sound and costs nothing.
                if (button.Used)
                {
                    Sounds.PlayError();
                    return;
                }

                Sounds.ButtonPressed.Play();
                button.Used = true;

                // A hit adds PointsPerLetterGuessed. A miss adds PointsPerLetterFailed, uses up
                // one wrong letter and starts the next hangman part, which blocks input until it
                // finishes.
                if (UncoverLetter(button.Character))
                    Score += Constants.PointsPerLetterGuessed;
                else
                {
                    Score += Constants.PointsPerLetterFailed;
                    WrongLettersLeft--;

                    HangmanDrawing.DrawNext();
                    Sounds.PlayDrawing();
                }
            }


            #endregion
        }
        #endregion
        #region Update

        /// <summary>
        /// Runs once per frame. Nothing advances while the game is paused or a menu is open, which
        /// freezes every counter.
        /// </summary>
        public static void Update()
        {
            #region Back To Menu

            if (PauseGameplay || MenuManager.CurrentMenu != null)
                return;

            // Leaving for the menu is allowed only in Playing, and not while a hangman part is
            // being drawn. A disconnected last-used controller also opens the menu.
            if (GameplayState == EGameplayState.Playing && !HangmanDrawing.DrawingNext)
            {
                if (((Input.PressedState.MenuStart && !Input.PreviousPressedState.MenuStart)) || !Input.LastUsedPlayerIndexIsConnected)
                {
                    Input.SetAllPreviousMenuPressed();
                    Globals.MenuMain.Show();
                    Sounds.MenuSelect.Play();
                    return;
                }
            }
            #endregion

            #region Keyboard State

            // The state is shifted first so that IsAnyAZKeyPressed can detect new presses. If
            // reading throws, CurrentKeyboardState keeps last frame's value, which equals
            // PreviousKeyboardState, so no letter counts as newly pressed.
            PreviousKeyboardState = CurrentKeyboardState;
            try
            {
                CurrentKeyboardState = Keyboard.GetState(Input.LastUsedPlayerIndex);
                // If the last-used player's keyboard shows nothing pressed, the unindexed keyboard
                // state is used instead.
                if (CurrentKeyboardState.GetPressedKeys().Count() == 0)
                    CurrentKeyboardState = Keyboard.GetState();
            }
            catch
            {
            }
            #endregion
            
            switch (GameplayState)
            {
                #region Playing
                case EGameplayState.Playing:
                    #region Trial Limitation

                    // In trial mode, the sixth word started since Initialize opens the trial ad
                    // menu instead of being played.
                    if (Globals.IsTrial && TrialWords > 5)
                    {
                        Input.SetAllPreviousMenuPressed();
                        new CMenuDemoAdForTrialGameplayLimit().Show();
                        break;
                    }
                    #endregion
                    HangmanDrawing.Update();

                    // Input and end checks wait until the hangman's current part is drawn, so the
                    // final part finishes before GameOver. A correct letter can end the word in
                    // the same frame it is pressed.
                    if (!HangmanDrawing.DrawingNext)
                    {
                        if (WrongLettersLeft == 0)
                        {
                            GameplayState = EGameplayState.GameOver;
                            break;
                        }

                        UpdatePlaying();

                        if (AllLettersGuessed())
                        {
                            GameplayState = EGameplayState.Congratulations;
                            break;
                        }
                    }
                    break;
                #endregion

                #region GameplayGraphicsIn
                case EGameplayState.GameplayGraphicsIn:
                    #region Play Transition Sound
                    // Frame 0 marks the first update of the slide-in, so the sound plays once.
                    if (GameplayGraphicsInOutFrame == 0)
                        Sounds.TransitionIn.Play();
                    #endregion

                    GameplayGraphicsInOutFrame++;
                    // After Constants.GameplayGraphicsInOutTotalFrames updates, the panels are at
                    // rest and typing of the word starts.
                    if (GameplayGraphicsInOutFrame >= Constants.GameplayGraphicsInOutTotalFrames)
                        GameplayState = EGameplayState.WordIn;
                    break;
                #endregion
                #region GameplayGraphicsOut
                case EGameplayState.GameplayGraphicsOut:
                    #region Play Transition Sound
                    // The counter still holds its total from the slide-in, so this matches only
                    // the first frame of the slide-out.
                    if (GameplayGraphicsInOutFrame == Constants.GameplayGraphicsInOutTotalFrames)
                        Sounds.TransitionOut.Play();
                    #endregion

                    GameplayGraphicsInOutFrame--;
                    // NewWord and PlayAgain both restart through StartNewWord, which sets
                    // GameplayGraphicsIn; any other action ends the game and shows the main menu.
                    if (GameplayGraphicsInOutFrame <= 0)
                        switch (ActionAfterGameplayGraphicsOut)
                        {
                            case EActionAfterGameplayGraphicsOut.NewWord:
                                StartNewWord();
                                break;
                            case EActionAfterGameplayGraphicsOut.PlayAgain:
                                // Replays with the same difficulty and the player's chosen
                                // category, so a random game stays random.
                                StartNewGame(Difficulty, GameCategory);
                                break;
                            case EActionAfterGameplayGraphicsOut.ReturnToMainMenu:
                            default:
                                GameplayState = EGameplayState.NoGame;
                                Globals.MenuMain.Show(true);
                                break;
                        }
                    break;
                #endregion
                #region WordIn
                case EGameplayState.WordIn:
                    WordInFrame++;
                    // Every Constants.FramesPerLetterToDraw frames one more letter appears, with a
                    // typewriter sound unless it is whitespace. Play begins after the last letter.
                    if (WordInFrame >= Constants.FramesPerLetterToDraw)
                    {
                        WordInFrame = 0;
                        WordLettersToDraw++;
                        if (!Char.IsWhiteSpace(Word[WordLettersToDraw - 1].Character))
                            Sounds.Typewriter.Play();
                        if (WordLettersToDraw == Word.Count)
                            GameplayState = EGameplayState.Playing;
                    }
                    break;
                #endregion
                #region GameOver and Congratulations
                case EGameplayState.GameOver:
                case EGameplayState.Congratulations:
                    #region Add Points

                    // On the last fade frame, once per word, the word bonus and count are applied
                    // before the high-score check, so the score checked includes them. The fade
                    // increment right after keeps this from running again.
                    if (KeyboardFadeOutFrame == Constants.KeyboardFadeOutTotalFrames - 1)
                    {
                        if (GameplayState == EGameplayState.Congratulations)
                        {
                            Score += Constants.PointsPerWordGuessed;
                            WordsGuessed++;
                            Sounds.Congratulations.Play();
                        }
                        else
                            Sounds.PlayGameOver();

                        GotHighScore = Globals.CheckHighScore(false, Difficulty, WordsGuessed, GameCategory, Score, null);
                        EnteredHighScore = false;
                    }
                    #endregion
                    #region Fade Out Keyboard
                    // The result buttons stay inactive until the fade is complete.
                    if (KeyboardFadeOutFrame < Constants.KeyboardFadeOutTotalFrames)
                    {
                        KeyboardFadeOutFrame++;
                        break;
                    }
                    #endregion
                    #region Buttons

                    // Presses count only on the frame the button goes down.
                    bool APressed = Input.PressedState.ButtonA && !Input.PreviousPressedState.ButtonA;
                    bool BPressed = Input.PressedState.ButtonB && !Input.PreviousPressedState.ButtonB;

                    if (GameplayState == EGameplayState.GameOver)
                    {
                        // An unentered high score replaces the game-over choices with high-score
                        // entry.
                        if (GotHighScore && !EnteredHighScore)
                        {
                            if (APressed)
                            {
                                Sounds.MenuSelect.Play();
                                Globals.ShowHighScoreKeyboardInput();
                            }
                        }
                        else
                        {
                            if (APressed)
                            {
                                Sounds.MenuSelect.Play();
                                GameplayState = EGameplayState.GameplayGraphicsOut;
                                ActionAfterGameplayGraphicsOut = EActionAfterGameplayGraphicsOut.PlayAgain;
                            }
                            else if (BPressed)
                            {
                                Sounds.MenuSelect.Play();
                                GameplayState = EGameplayState.GameplayGraphicsOut;
                                ActionAfterGameplayGraphicsOut = EActionAfterGameplayGraphicsOut.ReturnToMainMenu;
                            }
                        }
                    }
                    else // It's congratulations
                    {
                        // A finished category offers high-score entry first if one was earned,
                        // then only a return to the menu.
                        if (AllWordsInTheCategoryGuessed())
                        {
                            if (GotHighScore && !EnteredHighScore)
                            {
                                if (APressed)
                                {
                                    Sounds.MenuSelect.Play();
                                    Globals.ShowHighScoreKeyboardInput();
                                }
                            }
                            else
                            {
                                if (APressed)
                                {
                                    Sounds.MenuSelect.Play();
                                    GameplayState = EGameplayState.GameplayGraphicsOut;
                                    ActionAfterGameplayGraphicsOut = EActionAfterGameplayGraphicsOut.ReturnToMainMenu;
                                }
                            }
                        }
                        else
                        {
                            if (APressed)
                            {
                                Sounds.MenuSelect.Play();
                                GameplayState = EGameplayState.GameplayGraphicsOut;
                                ActionAfterGameplayGraphicsOut = EActionAfterGameplayGraphicsOut.NewWord;
                            }
                            else if (BPressed)
                            {
                                Sounds.MenuSelect.Play();
                                GameplayState = EGameplayState.GameplayGraphicsOut;
                                ActionAfterGameplayGraphicsOut = EActionAfterGameplayGraphicsOut.ReturnToMainMenu;

                                // Quitting mid-category with a high score starts the slide-out and
                                // opens high-score entry in the same frame.
                                if (GotHighScore)
                                    Globals.ShowHighScoreKeyboardInput();
                            }
                        }
                    }
                    #endregion
                    break;
                #endregion
            }
        }
        #endregion
        #endregion
        /// <summary>
        /// Starts as NoGame; the GameplayState setter writes it on every assignment.
        /// </summary>
        public static EGameplayState PreviousGameplayState = EGameplayState.NoGame;
    }
}
