/*
 * Holds player-facing strings as public static fields, so menus read labels, prompts, message box
 * text and credits from one place. The fields are writable rather than constants. LoadEnglish has
 * an empty body, so the values come only from the initializers. The static constructor fills the
 * two-dimensional AdTexts table read by the advert screen.
 */
using System;
using System.Xml.Serialization;
using Microsoft.Xna.Framework.Storage;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework;

namespace VelvoVik
{
    public static class Texts
    {
        public static String Copyright = "©2011  Alex Sample";

        public static String GameName = "Hangman 360";
        /// <summary>
        /// Built when the class first loads, from the version numbers in Constants.
        /// </summary>
        public static String Version = String.Format("Version {0}.{1}", Constants.GameVersionMajor, Constants.GameVersionMinor);

        /// <summary>
        /// Main menu item labels.
        /// </summary>
        public static String MenuMain_ContinueGame = "Continue Game";
        public static String MenuMain_NewGame = "New Game";
        public static String MenuMain_UnlockFullGame = "Unlock Full Game";
        public static String MenuMain_HighScores = "High Scores";
        public static String MenuMain_Options = "Options";
        public static String MenuMain_MoreGames = "More Games";
        public static String MenuMain_Credits = "Credits";
        
        public static String MainMenu_Exit = "Exit";
        
        /// <summary>
        /// Options menu labels. The volume and vibration labels end in a colon, with the value
        /// drawn after them.
        /// </summary>
        public static String MenuOptions_SoundVolume = "Sound Volume:";
        public static String MenuOptions_MusicVolume = "Music Volume:";
        public static String MenuOptions_Vibration = "Vibration:";
        public static String MenuOptions_SelectBackground = "Select Background";
        public static String MenuOptions_Back = "Back";
        public static String MenuOptions_Enabled = "Enabled";
        public static String MenuOptions_Disabled = "Disabled";
        
        public static String MenuDifficulty_Title = "Select difficulty:";
        public static String MenuCategory_Title = "Select word category:";
        public static String MenuCategory_TrialNotice = "Unlock the full game to access to all categories";
        /// <summary>
        /// Part1 and Part2 wrap a value placed between them, for example "High Scores (" + value +
        /// ")".
        /// </summary>
        public static String MenuHighScores_Part1 = "High Scores (";
        public static String MenuHighScores_Part2 = ")";
        public static String MenuHighScores_Guessed = "Guessed";
        public static String MenuHighScores_Category = "Category";
        public static String Difficulty0 = "Easy";
        public static String Difficulty1 = "Normal";
        public static String Difficulty2 = "Hard";

        public static String RandomCategory = "Random Category";

        public static String EnterHighScore = "Enter High Score";
        public static String PlayAgain = "Play Again";
        public static String NextWord = "Next Word";
        public static String QuitGame = "Quit Game";

        /// <summary>
        /// Scoreboard labels end in a space so a number can be appended directly.
        /// </summary>
        public static String Scoreboard_Score = "Score: ";
        public static String Scoreboard_WordsGuessed = "Words Guessed: ";
        public static String Scoreboard_WrongLettersLeft = "Wrong Letters Left: ";

        /// <summary>
        /// The new game confirmation menu also measures this string to set its panel width.
        /// </summary>
        public static String QuitGameQuestion = "Are you sure you want to quit the current game?";
        public static String KeyboardDialog_Title = "New High Score";
        public static String KeyboardDialog_Description = "You have a new high score! Enter your name:";
        public static String Yes = "Yes";
        public static String No = "No";
        public static String Continue = "Continue";
        public static String Play = "Play";
        public static String Select = "Select";
        public static String ResetSelected = "Reset Selected";
        public static String Back = "Back";
        public static String MainMenu = "Main Menu";
        public static String ReturnToMainMenu = "Return to Main Menu";
        public static String NextPage = "Next Page";
        public static String PreviousPage = "Previous Page";
        public static String NextGame = "Next Game";
        public static String PreviousGame = "Previous Game";
        public static String Name = "Name";
        public static String Level = "Level";
        public static String Lives = "Lives";
        public static String Score = "Score";
        public static String Seconds = "Seconds";
        public static String SaveSlot = "Save Slot";
        public static String Loading = "Loading...";
        public static String Player = "Player";
        /// <summary>
        /// TrialNotice1 and TrialNotice2 are measured together on the trial-limit screen, and the
        /// wider one sets the panel width.
        /// </summary>
        public static String TrialNotice1 = "This is a trial version.";
        public static String TrialNotice2 = "You need to unlock the full game to continue playing.";
        public static String UnlockFullGame = "Unlock Full Game";
        public static String HighScoresTrialNotice1 = "Feature not available on the trial version.";

        /// <summary>
        /// Title and body pairs for the Guide message boxes shown by the storage device code, plus
        /// their single OK button label.
        /// </summary>
        public static String DeviceMessageBox_Title = "Device selection";
        public static String DeviceRemovedMessageBox_Title = "Device removed";
        public static String DeviceMessageBox_Text = "Select a device for options and high scores to continue.";
        public static String DeviceRemovedMessageBox_Text = "Please, insert the device again. If only one device is connected and you continue, that device will be used and its options and high scores will be overwritten with the current ones.";
        public static String CantBuyMessageBox_Title = "Marketplace";
        public static String CantBuyMessageBox_Text = "Please, use a controller signed in with an account that can buy games in order to unlock the full game.";
        public static String OKMessageBox_Button = "OK";

        /// <summary>
        /// Static initializers run in textual order, so this field must stay above the fields that
        /// copy it. Those copies take the value once, and later changes to this field do not reach
        /// them.
        /// </summary>
        public static String Credits_CreditTALSATOR = "Alex Sample";
        public static String Credits_TitleGeneral = "Game Programming and Design:";
        public static String Credits_CreditGeneral1 = Credits_CreditTALSATOR;
        public static String Credits_TitleGraphics = "Graphics:";
        public static String Credits_CreditGraphics1 = Credits_CreditTALSATOR;
        public static String Credits_CreditGraphics2 = "Jordan Example";
        public static String Credits_TitleSounds = "Music:";
        public static String Credits_CreditSounds1 = "www.pacdv.com/sounds/";

        /// <summary>
        /// Indexed as [game, line]: 3 games by 4 lines, matching totalGames and totalLines in the
        /// advert menu, which draws the last line of each row bold.
        /// </summary>
        public static String[,] AdTexts;       

        /// <summary>
        /// Empty, so every string keeps its initializer value whether or not this is called.
        /// </summary>
        public static void LoadEnglish()
        {
        }


        /// <summary>
        /// Runs after all static field initializers and before the class is first used, so AdTexts
        /// is filled before any menu reads it.
        /// </summary>
        static Texts()
        {
            CreateAdTexts();
        }

        private static void CreateAdTexts()
        {
            const Int32 totalLines = 4;

            // One row per advertised game. The row count must match the image cases in the advert
            // menu's Draw.
            AdTexts = new String[3, totalLines];

            #region GAME 0 = BLOCK DESTRUCTION

            Int32 currentGame = 0;
            // Each entry is drawn as its own line at a fixed position, so long text is wrapped by
            // hand across entries.
            AdTexts[currentGame, 0] = "Destroy thousands of blocks through fifty levels of increasing difficulty with this retro ";
            AdTexts[currentGame, 1] = "style game! Includes many items and bonuses such as multiball, expand paddle, laser ";
            AdTexts[currentGame, 2] = "and much more!";
            AdTexts[currentGame, 3] = "Download Block Destruction Now on Xbox Live Indie Games! (Classics genre)";

            #endregion

            #region GAME 1 = SOLITAIRE

            currentGame = 1;
            AdTexts[currentGame, 0] = "The most widely known solitaire card game, now for your Xbox 360! ";
            AdTexts[currentGame, 1] = "Includes many backgrounds and card backs to customize the game.";
            // An empty entry is still drawn, and shows as a blank row.
            AdTexts[currentGame, 2] = "";
            AdTexts[currentGame, 3] = "Download Classic Solitaire Now on Xbox Live Indie Games! (Card & Board genre)";

            #endregion

            #region GAME 2 = LINES

            currentGame = 2;
            AdTexts[currentGame, 0] = "Avoid filling the board by forming lines of five or more balls of the same color in this ";
            AdTexts[currentGame, 1] = "addictive game! Try to get the highest score with combo bonus! It can also be played with ";
            AdTexts[currentGame, 2] = "shapes instead of colored balls. Includes many backgrounds to customize the game.";
            AdTexts[currentGame, 3] = "Download 360 Lines Now on Xbox Live Indie Games! (Card & Board genre)";

            #endregion
        }
    }
}
