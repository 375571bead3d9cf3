/*
 * Collects the fixed numbers and file names the game reads. These cover save and word file names,
 * the 1280x720 screen with safe-area margins, the volume scale, menu animation, key-repeat pauses,
 * trial limits, the on-screen keyboard layout, hangman guesses and scoring.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace VelvoVik
{
	public class Constants
	{
        public const int GameVersionMajor = 1;
        public const int GameVersionMinor = 0;

        public const string LevelBackgroundsExtension = ".jpg";

        public const string OptionsFileName = "Options.dat";
        public const string HighScoresFileName = "HighScores.dat";
        public const string WordsFileName = "Hangman.wds";
        public const string UsedWordsFileName = "UsedWords.dat";
        public const int StandardFramesPerSecond = 60;
        public const int ScreenWidth = 1280;
        public const int ScreenHeight = 720;
        public const int HorizontalSafeArea = 100;
        public const int VerticalSafeArea = 65;

        /// <summary>
        /// Sound and music volume each run from 0 to this many bars.
        /// </summary>
        public const int TotalVolumeBars = 30;
        public const float SoundEffectBaseVolume = 0.35f;
        public const float MediaPlayerBaseVolume = 0.35f;

        public const int NumberOfSongs = 7;
        public const int MaxHighScoresCount = 10;

        public const double MenuAnimationAngleVelocity = Math.PI / 20.0f;
        /// <summary>
        /// Pixel amplitude of the sideways wobble that CMenuCategory applies to the selected item,
        /// computed as Math.Sin(AnimationAngle) times this value.
        /// </summary>
        public const double MenuAnimationRadius = 2.0f;

        public const int WaitToRepeatKeyShortPause = 15; // Subjective time.
        /// <summary>
        /// Counted in Update frames by CMenuOptions. The first repeat of a held key comes after 25
        /// frames and later repeats every 5 frames, about 0.42 s and 0.08 s at 60 updates per
        /// second.
        /// </summary>
        public const int MenuWaitToRepeatKeyLongPause = 25; // Subjective time.
        public const int MenuWaitToRepeatKeyShortPause = 5; // Subjective time.

        public const int TrialWordsLimit = 5;
        public const int TrialEnabledCategoryNumber = 3; // Starts at 1 and goes left to right, one column at a time.

        public const int KeyboardButtonsSeparation = 15;
        public const int KeyboardLines = 3;
        public const int KeyboardButtonsPerLine = 9;
        public const int WordUnderscoresSeparation = 13;
        public const int MaxGuessesCount = 10;
        public const int HardDifficultyGuessesPenalty = 4;
        public const int HangmanDrawingFramesPerStep = 41;
        public const int GameplayGraphicsInOutTotalFrames = 60;
        public const int KeyboardFadeOutTotalFrames = 60; // 1 second.
        public const int FramesPerLetterToDraw = 10;

        /// <summary>
        /// Score values per event; each failed letter subtracts 50.
        /// </summary>
        public const int PointsPerWordGuessed = 1000;
        public const int PointsPerLetterGuessed = 100;
        public const int PointsPerLetterFailed = -50;
	}
}
