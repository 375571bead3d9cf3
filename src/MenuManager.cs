/*
 * Holds the single active menu and forwards Update and Draw to it; a null CurrentMenu means no
 * menu is shown. It also handles the deferred exit: once WaitingSoundToExit is set, Update stops
 * passing input to the menu and closes the game when the last select sound has finished.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;

namespace VelvoVik
{
    static class MenuManager
    {
        public static CMenu CurrentMenu;
        public static bool WaitingSoundToExit = false;
        public static int TitleY
        {
            get
            {
                // Centers the title texture in a 155-pixel band starting at y 85; a title 95
                // pixels tall gives 85 + 30 = 115.
                return 85 + (155-Textures.Title.Height) / 2;
            }
        }

        public static SoundEffectInstance LastPlayingSound = null;

        //
        // Methods
        //

        public static void Update()
        {
            if(WaitingSoundToExit)
            {
                // Exits once there is no sound, or it was disposed, or it has stopped; the screen
                // is cleared to black and presented first.
                if(LastPlayingSound == null || LastPlayingSound.IsDisposed || LastPlayingSound.State == SoundState.Stopped)
                {
                    Globals.GameInstance.GraphicsDevice.Clear(Color.Black);
                    Globals.GameInstance.GraphicsDevice.Present();
                    Globals.GameInstance.Exit();
                }
                // Returns every frame while waiting, so no menu input is processed.
                return;
            }

            if (CurrentMenu != null)
            {
                CurrentMenu.Update();
            }
        }

        public static void Draw(SpriteBatch mySpriteBatch)
        {
            if (CurrentMenu != null)
            {
                CurrentMenu.Draw(mySpriteBatch);

                if (CurrentMenu.ShowGameTitleAndDrawMenuBelow)
                {
                    mySpriteBatch.Draw(Textures.Title, new Vector2((Constants.ScreenWidth - Textures.Title.Width)/2, TitleY), Color.White);
                }
            }
        }

        public static void DisableMenu()
        {
            CurrentMenu = null;
        }
    }
}
