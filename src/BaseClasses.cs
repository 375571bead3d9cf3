using System;
using System.Collections.Generic;
using System.Linq;
#if !WINDOWS_PHONE && !DEBUG
using System.Reflection;
#endif
using System.IO;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;
using Microsoft.Xna.Framework.Storage;
using System.Xml.Serialization;

namespace VelvoVik
{
#if !WINDOWS_PHONE && !DEBUG
    [Obfuscation(Feature = "Apply to type * when public: rename", Exclude = false)]
#endif
    public static class Globals
    {
        public static MyGame GameInstance;
        public static COptions Options;
        public static List<List<CHighScore>> HighScores;
        public static List<CCategory> OriginalWordsCategories;
        public static List<CCategory> UsedWordsCategories;
        public static int LastHighScoreIndex = 0;
        public static Random RandomGenerator = new Random();
        public static IAsyncResult ShowKeyboardInputIAsyncResult;

        public static CMenuMain MenuMain = new CMenuMain();
        public static CMenuOptions MenuOptions = new CMenuOptions();
        public static CMenuDifficulty MenuDifficulty = new CMenuDifficulty();
        public static CMenuCategory MenuCategory = new CMenuCategory();

        private static object SerializeToFileLock = new Object();


        public static bool IsTrial
        {
            get { return Guide.IsTrialMode; }
        }

        public static void SerializeToFile(string fileName, object objectToSerialize)
        {
            lock (SerializeToFileLock)
            {
                GameInstance.ResetElapsedTime();
                if (MyStorageDevice.Device == null)
                    return;
                IAsyncResult result = MyStorageDevice.Device.BeginOpenContainer(Texts.GameName, null, null);
                result.AsyncWaitHandle.WaitOne();
                using (StorageContainer container = MyStorageDevice.Device.EndOpenContainer(result))
                {
                    using (Stream stream = container.CreateFile(fileName))
                    {
                        XmlSerializer serializer = new XmlSerializer(objectToSerialize.GetType());
                        serializer.Serialize(stream, objectToSerialize);
                    }
                }
                result.AsyncWaitHandle.Close();
            }
        }

        public static void DeserializeFromFile<t>(string fileName, out t objectToDeserialize)
        {
            GameInstance.ResetElapsedTime();
            if (MyStorageDevice.Device == null)
                throw new Exception();
            IAsyncResult result = MyStorageDevice.Device.BeginOpenContainer(Texts.GameName, null, null);
            result.AsyncWaitHandle.WaitOne();
            using (StorageContainer container = MyStorageDevice.Device.EndOpenContainer(result))
            {
                using (Stream stream = container.OpenFile(fileName, FileMode.Open, FileAccess.Read))
                {
                    XmlSerializer serializer = new XmlSerializer(typeof(t));
                    objectToDeserialize = (t)serializer.Deserialize(stream);
                }
            }
            result.AsyncWaitHandle.Close();
        }

#if !WINDOWS_PHONE && !DEBUG
        [Obfuscation(Exclude = false, Feature = "symbol renaming with prefix az")]
#endif
        public static void SaveOptions()
        {
            try
            {
                SerializeToFile(Constants.OptionsFileName, Options);
            }
            catch
            {
            }
        }

#if !WINDOWS_PHONE && !DEBUG
        [Obfuscation(Exclude = false, Feature = "symbol renaming with prefix az")]
#endif
        public static void SaveHighScores()
        {
            try
            {
                SerializeToFile(Constants.HighScoresFileName, HighScores);
            }
            catch
            {
            }
        }

#if !WINDOWS_PHONE && !DEBUG
        [Obfuscation(Exclude = false, Feature = "symbol renaming with prefix az")]
#endif
        public static void SaveUsedWords()
        {
            try
            {
                SerializeToFile(Constants.UsedWordsFileName, UsedWordsCategories);
            }
            catch
            {
            }
        }

#if !WINDOWS_PHONE && !DEBUG
        [Obfuscation(Exclude = false, Feature = "symbol renaming with prefix az")]
#endif
        public static void LoadOptions()
        {
            try
            {
                DeserializeFromFile(Constants.OptionsFileName, out Options);
            }
            catch (Exception)
            {
                Options = new COptions();
            }

            Options.BackgroundTexture = Textures.GetBackgroundByFileNumber(Options.BackgroundFileNumber);
            SoundEffect.MasterVolume = Options.SoundVolumeFactor;
            MediaPlayer.Volume = Options.MusicVolumeFactor;
        }

#if !WINDOWS_PHONE && !DEBUG
        [Obfuscation(Exclude = false, Feature = "symbol renaming with prefix az")]
#endif
        public static void LoadHighScores()
        {
            try
            {
                DeserializeFromFile(Constants.HighScoresFileName, out HighScores);
            }
            catch (Exception)
            {
                int numberOfDifficulties = typeof(EDifficulty).GetFields(System.Reflection.BindingFlags.Static | System.Reflection.BindingFlags.Public).Count();
                HighScores = new List<List<CHighScore>>();
                for (int difficultyIndex = 0; difficultyIndex < numberOfDifficulties; difficultyIndex++)
                {
                    HighScores.Add(new List<CHighScore>());
                }
            }
        }

#if !WINDOWS_PHONE && !DEBUG
        [Obfuscation(Exclude = false, Feature = "symbol renaming with prefix az")]
#endif
        public static void LoadUsedWords()
        {
            try
            {
                DeserializeFromFile(Constants.UsedWordsFileName, out UsedWordsCategories);
            }
            catch (Exception)
            {
                UsedWordsCategories = new List<CCategory>();
            }
        }

#if !WINDOWS_PHONE && !DEBUG
        [Obfuscation(Exclude = false, Feature = "symbol renaming with prefix az")]
#endif
        public static bool CheckHighScore(bool addAndSave, EDifficulty difficulty, int wordsGuessed, string gameCategory, long score, string name)
        {
            if (score <= 0 || wordsGuessed <= 0)
                return false;
            if (name == null)
                name = "";

            List<CHighScore> highScores = Globals.HighScores[(int)difficulty];
            CHighScore newHighScore = new CHighScore(wordsGuessed, gameCategory, score, name);

            int insertAtIndex;
            for (insertAtIndex = 0; insertAtIndex < highScores.Count; insertAtIndex++)
            {
                CHighScore highScore = highScores[insertAtIndex];
                if (newHighScore.Score > highScore.Score)
                {
                    if (addAndSave)
                    {
                        highScores.Insert(insertAtIndex, newHighScore);
                        LastHighScoreIndex = insertAtIndex;
                        if (highScores.Count > Constants.MaxHighScoresCount)
                        {
                            highScores.RemoveAt(highScores.Count - 1);
                        }
                        SaveHighScores();
                    }
                    return true;
                }
            }

            if (highScores.Count < Constants.MaxHighScoresCount)
            {
                if (addAndSave)
                {
                    highScores.Add(newHighScore);
                    LastHighScoreIndex = highScores.Count - 1;
                    SaveHighScores();
                }
                return true;
            }
            return false;
        }

#if !WINDOWS_PHONE && !DEBUG
        [Obfuscation(Exclude = false, Feature = "symbol renaming with prefix az")]
#endif
        public static string GetPlayerGamertag()
        {
            try
            {
                return Gamer.SignedInGamers[Input.LastUsedPlayerIndex].Gamertag;
            }
            catch
            {
                return Texts.Player + " " + Input.LastUsedPlayerIndex;
            }
        }

#if !WINDOWS_PHONE && !DEBUG
        [Obfuscation(Exclude = false, Feature = "symbol renaming with prefix az")]
#endif
        public static void ShowHighScoreKeyboardInput()
        {
            Gameplay.PauseGameplay = true;
            ShowKeyboardInputIAsyncResult = Guide.BeginShowKeyboardInput(
                Input.LastUsedPlayerIndex,
                Texts.KeyboardDialog_Title,
                Texts.KeyboardDialog_Description,
                GetPlayerGamertag(),
                ShowKeyboardInputCallBack,
                null
                );
        }

#if !WINDOWS_PHONE && !DEBUG
        [Obfuscation(Exclude = false, Feature = "symbol renaming with prefix az")]
#endif
        public static void ShowKeyboardInputCallBack(IAsyncResult ar)
        {
            string newEntry = Guide.EndShowKeyboardInput(Globals.ShowKeyboardInputIAsyncResult);
            if (newEntry == null)
                newEntry = Globals.GetPlayerGamertag();
            
            bool charactersAreFine;
            do
            {
                charactersAreFine = true;
                for (int index = 0; index < newEntry.Length; index++)
                {
                    if (!Textures.MenuSpriteFont.Characters.Contains(newEntry[index]))
                    {
                        newEntry = newEntry.Remove(index, 1);
                        if (newEntry == null)
                            newEntry = "";
                        charactersAreFine = false;
                        break;
                    }
                }
            } while (!charactersAreFine);

            Globals.CheckHighScore(true, Gameplay.Difficulty, Gameplay.WordsGuessed, Gameplay.GameCategory, Gameplay.Score, newEntry);
            Gameplay.EnteredHighScore = true;
            CMenuHighScores highScoresMenu = new CMenuHighScores();
            highScoresMenu.Show(Gameplay.Difficulty, true);
            Gameplay.PauseGameplay = false;
        }

#if !WINDOWS_PHONE && !DEBUG
        [Obfuscation(Exclude = false, Feature = "symbol renaming with prefix az")]
#endif
        public static bool CharIsVowel(Char character)
        {
            character = Char.ToUpperInvariant(character);
            switch (character)
            {
                case 'A':
                case 'E':
                case 'I':
                case 'O':
                case 'U':
                    return true;
                default:
                    return false;
            }
        }

#if !WINDOWS_PHONE && !DEBUG
        [Obfuscation(Exclude = false, Feature = "symbol renaming with prefix az")]
#endif
        public static string VerifyAndNormalizeWord(string readWord)
        {
            string normalizedWord = readWord.ToUpperInvariant().Trim();
            if (normalizedWord.Length < 3 || normalizedWord.Length > 20)
            {
                return null;
            }

            bool wordHasNonVowel = false;
            foreach (char readCharacter in normalizedWord)
            {
                bool characterIsValid = false;
                if (Char.IsWhiteSpace(readCharacter))
                {
                    characterIsValid = true;
                }
                else
                {
                    for (char c = 'A'; c <= 'Z'; c++)
                    {
                        if (readCharacter == c)
                        {
                            characterIsValid = true;
                            break;
                        }
                    }
                }

                if (!characterIsValid)
                {
                    return null;
                }

                if (!wordHasNonVowel && !CharIsVowel(readCharacter))
                    wordHasNonVowel = true;
            }

            if (!wordHasNonVowel)
                return null;

            return normalizedWord;
        }

#if !WINDOWS_PHONE && !DEBUG
        [Obfuscation(Exclude = false, Feature = "symbol renaming with prefix az")]
#endif
        public static void LoadWords()
        {
            OriginalWordsCategories = new List<CCategory>();
            CCategory currentCategory = null;
            string readLine;
            using (StreamReader wordFile = File.OpenText(Constants.WordsFileName))
            {
                while (!wordFile.EndOfStream)
                {
                    readLine = wordFile.ReadLine();
                    if (readLine.StartsWith("*", StringComparison.InvariantCultureIgnoreCase))
                    {
                        string readCategory = wordFile.ReadLine().Trim();
                        if (string.Equals(readCategory, "END OF FILE", StringComparison.InvariantCultureIgnoreCase))
                        {
                            wordFile.Close();
                            return;
                        }
                        currentCategory = new CCategory(readCategory);
                        OriginalWordsCategories.Add(currentCategory);
                        readLine = wordFile.ReadLine();
                        if (!readLine.StartsWith("*", StringComparison.InvariantCultureIgnoreCase))
                            throw new Exception("AZERROR: El nombre de la categoría tiene que ir seguido de una línea de asteriscos");
                        continue;
                    }

                    if (currentCategory == null)
                        throw new Exception("AZERROR: El inicio del archivo no es correcto");
                    string normalizedWord = VerifyAndNormalizeWord(readLine);
                    if (normalizedWord != null)
                        currentCategory.Words.Add(normalizedWord);
                }
                throw new Exception("AZERROR: El final del archivo no es correcto");
            }
        }
    }

#if !WINDOWS_PHONE && !DEBUG
    [Obfuscation(Feature = "Apply to type * when public: rename", Exclude = false)]
#endif
    public class COptions
    {
        public float SoundVolumeFactor { get { return Constants.SoundEffectBaseVolume * ((float)this.SoundVolumeBars / Constants.TotalVolumeBars); } }
        public float MusicVolumeFactor { get { return Constants.MediaPlayerBaseVolume * this.MusicVolumeBars / Constants.TotalVolumeBars; } }
        [XmlIgnore]
        public Texture2D BackgroundTexture;

        public bool VibrationEnabled = true;
        public int BackgroundFileNumber = 8;
        public int SoundVolumeBars = Constants.TotalVolumeBars;
        public int MusicVolumeBars = Constants.TotalVolumeBars;
    }

#if !WINDOWS_PHONE && !DEBUG
    [Obfuscation(Feature = "Apply to type * when public: rename", Exclude = false)]
#endif
    public class CHighScore
    {
        public CHighScore()
        {}

        public CHighScore(int wordsGuessed, string gameCategory, long score, string name)
        {
            this.WordsGuessed = wordsGuessed;
            this.GameCategory = gameCategory;
            this.Score = score;
            this.Name = name;
        }

        public string Name;
        public int WordsGuessed;
        public string GameCategory;
        public long Score;
    }

#if !WINDOWS_PHONE && !DEBUG
    [Obfuscation(Feature = "Apply to type * when public: rename", Exclude = false)]
#endif
    public class MyGame : Game
    {
        public GraphicsDeviceManager MyGraphicsDeviceManager;
        public SpriteBatch MySpriteBatch;
        private bool PreviousMediaPlayerGameHasControl;
        private bool IsFirstUpdate = true;
        private bool MediaPlayerGameHasControl = true;

        public MyGame()
        {
            Globals.GameInstance = this;

            this.MyGraphicsDeviceManager = new GraphicsDeviceManager(this);
            Content.RootDirectory = "Content";

            MyGraphicsDeviceManager.PreferredBackBufferWidth = Constants.ScreenWidth;
            MyGraphicsDeviceManager.PreferredBackBufferHeight = Constants.ScreenHeight;
            MyGraphicsDeviceManager.SynchronizeWithVerticalRetrace = true ;

            IsFixedTimeStep = false ;
            this.Components.Add(new GamerServicesComponent(this));
        }

        protected override void Initialize()
        {
            base.Initialize();
            Texts.LoadEnglish();
            Globals.LoadWords();
            Gameplay.Initialize();
            Globals.MenuMain.Show();
        }

        protected override void LoadContent()
        {
            MySpriteBatch = new SpriteBatch(GraphicsDevice);
            Sounds.LoadContent(Content);
            Songs.LoadContent(Content);
            Textures.LoadContent(Content);
        }

        protected override void UnloadContent()
        {

        }

        protected override void Update(GameTime gameTime)
        {
            base.Update(gameTime);
            PreviousMediaPlayerGameHasControl = MediaPlayerGameHasControl;
            MediaPlayerGameHasControl = MediaPlayer.GameHasControl;
            
            if (!IsFirstUpdate)
            {
                if (MediaPlayerGameHasControl && !PreviousMediaPlayerGameHasControl)
                {
                    try
                    {
                        MediaPlayer.Play(Songs.Playlist[Songs.CurrentSongIndex]);
                    }
                    catch
                    { }
                }
            }
            
            if (Guide.IsVisible || !this.IsActive)
            {
                Vibration.Update();
                return;
            }

            MyStorageDevice.Update();
            if (MyStorageDevice.Device == null)
                return;

            if (IsFirstUpdate)
            {
                this.GraphicsDevice.Clear(Color.Black);
                MySpriteBatch.Begin();
                Vector2 messagePoint = new Vector2(640, 360 - Textures.MenuSpriteFont.MeasureString("H").Y / 2);
                Gameplay.DrawStringWithShadowCenteredInPoint(MySpriteBatch, Textures.MenuSpriteFont, Texts.Loading, messagePoint, 5, Color.White, new Color(50, 50, 50));
                MySpriteBatch.End();
                this.GraphicsDevice.Present();
                Globals.LoadOptions();
                Globals.LoadHighScores();
                Globals.LoadUsedWords();
                MediaPlayer.IsRepeating = false;
                MediaPlayer.Play(Songs.Playlist[Songs.CurrentSongIndex]);
                MediaPlayer.MediaStateChanged+=new EventHandler<EventArgs>(MediaStateChangedEventHandler);
                IsFirstUpdate = false;
            }

            Input.Update();
            Gameplay.Update();
            MenuManager.Update();
            Input.UpdateRepeatCounters();
            Vibration.Update();
            UpdateWindowsAndDebugSpecific();
            if (MenuManager.CurrentMenu == null)
            {
                Input.LockPlayerIndexToLastIfConnected();
            }
            else
            {
                Input.UnLockPlayerIndex();
            }
        }

        private void MediaStateChangedEventHandler(object sender, EventArgs e)
        {
            if (MediaPlayer.State == MediaState.Stopped && MediaPlayer.GameHasControl)
            {
                Songs.CurrentSongIndex++;
                if (Songs.CurrentSongIndex > Songs.Playlist.Count - 1)
                {
                    Songs.CurrentSongIndex = 0;
                }
                MediaPlayer.Play(Songs.Playlist[Songs.CurrentSongIndex]);
            }
        }

        public void UpdateWindowsAndDebugSpecific()
        {
        }

        protected override void Draw(GameTime gameTime)
        {
            if (MyStorageDevice.Device == null)
            {
                this.GraphicsDevice.Clear(Color.Black);
                return;
            }

            MySpriteBatch.Begin(SpriteSortMode.Immediate, BlendState.AlphaBlend);
            MySpriteBatch.Draw(Globals.Options.BackgroundTexture, new Vector2(0, 0), Color.White);
            Gameplay.Draw(MySpriteBatch, false);
            MenuManager.Draw(MySpriteBatch);
            MySpriteBatch.End();

            base.Draw(gameTime);
        }
    }
}
