#if !WINDOWS_PHONE && !DEBUG
using System.Reflection;
#endif
using System.IO;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Storage;

namespace VelvoVik
{
    static class Textures
    {
        public static Texture2D Black;
        public static Texture2D White;
        public static Texture2D Title;
        public static Texture2D Congratulations;
        public static Texture2D GameOver;
        public static Texture2D KeyboardButtonEnabled;
        public static Texture2D KeyboardButtonEnabledSelected;
        public static Texture2D KeyboardButtonDisabled;
        public static Texture2D KeyboardButtonDisabledSelected;
        public static Texture2D Page;
        public static Texture2D[] Hangman;
        public static Texture2D ButtonA;
        public static Texture2D ButtonB;
        public static Texture2D ButtonX;
        public static Texture2D ButtonY;
        public static Texture2D ButtonA_BN;
        public static Texture2D Controller_Back;
        public static Texture2D Controller_Start;
        public static Texture2D Controller_DPad;
        public static Texture2D Controller_LeftShoulder;
        public static Texture2D Controller_RightShoulder;
        public static Texture2D Controller_LeftThumbstick;
        public static Texture2D SelectedBackground;
        public static Texture2D BulletSmall;
        public static Texture2D BulletNormal;
        public static Texture2D Ad0;
        public static Texture2D Ad1;
        public static Texture2D Ad2;

        public static SpriteFont CategorySpriteFont;
        public static SpriteFont WordSpriteFont;
        public static SpriteFont ButtonsTextSpriteFont;
        public static SpriteFont MenuSpriteFont;
        public static SpriteFont MenuBoldSpriteFont;
        public static SpriteFont MenuSmallSpriteFont;
        public static SpriteFont MenuSmallBoldSpriteFont;
        public static SpriteFont ScoreboardSpriteFont;
        public static SBackground[,] Backgrounds;

        public static void LoadContent(ContentManager contentManager)
        {
            Black = contentManager.Load<Texture2D>("Black");
            White = contentManager.Load<Texture2D>("White");
            Title = contentManager.Load<Texture2D>("Title");
            Congratulations = contentManager.Load<Texture2D>("Congratulations");
            GameOver = contentManager.Load<Texture2D>("GameOver");
            KeyboardButtonEnabled = contentManager.Load<Texture2D>("KeyboardButton");
            KeyboardButtonEnabledSelected = contentManager.Load<Texture2D>("KeyboardButtonSelected");
            KeyboardButtonDisabled = contentManager.Load<Texture2D>("KeyboardButtonDisabled");
            KeyboardButtonDisabledSelected = contentManager.Load<Texture2D>("KeyboardButtonDisabledSelected");
            Page = contentManager.Load<Texture2D>("Page");
            CategorySpriteFont = contentManager.Load<SpriteFont>("CategorySpriteFont");
            WordSpriteFont = contentManager.Load<SpriteFont>("WordSpriteFont");
            ButtonsTextSpriteFont = contentManager.Load<SpriteFont>("ButtonsTextSpriteFont");
            MenuSpriteFont = contentManager.Load<SpriteFont>("MenuSpriteFont");
            MenuBoldSpriteFont = contentManager.Load<SpriteFont>("MenuBoldSpriteFont");
            MenuSmallSpriteFont = contentManager.Load<SpriteFont>("MenuSmallSpriteFont");
            MenuSmallBoldSpriteFont = contentManager.Load<SpriteFont>("MenuSmallBoldSpriteFont");
            ScoreboardSpriteFont = contentManager.Load<SpriteFont>("ScoreboardSpriteFont");
            BulletSmall = contentManager.Load<Texture2D>("BulletSmall");
            BulletNormal = contentManager.Load<Texture2D>("BulletNormal");
            ButtonA = contentManager.Load<Texture2D>("Controller_A");
            ButtonB = contentManager.Load<Texture2D>("Controller_B");
            ButtonX = contentManager.Load<Texture2D>("Controller_X");
            ButtonY = contentManager.Load<Texture2D>("Controller_Y");
            ButtonA_BN = contentManager.Load<Texture2D>("Controller_A_BN");
            Controller_Back = contentManager.Load<Texture2D>("Controller_Back");
            Controller_Start = contentManager.Load<Texture2D>("Controller_Start");
            Controller_LeftThumbstick = contentManager.Load<Texture2D>("Controller_LeftThumbstick");
            Controller_DPad = contentManager.Load<Texture2D>("Controller_DPad");
            Controller_LeftShoulder = contentManager.Load<Texture2D>("Controller_LeftShoulder");
            Controller_RightShoulder = contentManager.Load<Texture2D>("Controller_RightShoulder");
            SelectedBackground = contentManager.Load<Texture2D>("SelectedBackground");
            Ad0 = contentManager.Load<Texture2D>("AdBlockDestruction");
            Ad1 = contentManager.Load<Texture2D>("AdClassicSolitaire");
            Ad2 = contentManager.Load<Texture2D>("Ad360Lines");

            Hangman = new Texture2D[10];
            for (int i = 0; i < 10; i++)
            {
                Hangman[i] = contentManager.Load<Texture2D>("Hangman" + i);
            }

            Backgrounds = new SBackground[5, 4];
            int fileNumber = 1;
            for (int y = 0; y <= Backgrounds.GetUpperBound(1); y++)
            {
                for (int x = 0; x <= Backgrounds.GetUpperBound(0); x++)
                {
                    Backgrounds[x, y].FileNumber = fileNumber;
                    using (Stream stream = TitleContainer.OpenStream("Backgrounds\\" + fileNumber + Constants.LevelBackgroundsExtension))
                        Backgrounds[x, y].Texture = Texture2D.FromStream(Globals.GameInstance.GraphicsDevice, stream);
                    using (Stream stream = TitleContainer.OpenStream("Backgrounds\\" + fileNumber + "_resize.png"))
                        Backgrounds[x, y].ThumbnailTexture = Texture2D.FromStream(Globals.GameInstance.GraphicsDevice, stream);
                    fileNumber++;
                }
            }
        }

#if !WINDOWS_PHONE && !DEBUG
        [Obfuscation(Exclude = false, Feature = "symbol renaming with prefix az")]
#endif
        public static Texture2D GetBackgroundByFileNumber(int fileNumber)
        {
            foreach (SBackground background in Textures.Backgrounds)
            {
                if (background.FileNumber == fileNumber)
                    return background.Texture;
            }

            return Textures.Backgrounds[0, 0].Texture;
        }
    }
}
