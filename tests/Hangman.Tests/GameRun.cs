using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;
using System.Runtime.ExceptionServices;
using System.Runtime.InteropServices;
using System.Threading;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;
using VelvoVik;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Hangman.Tests
{
    /// <summary>
    /// Starts the game as Program.Main does, in its output folder with storage in a folder of the
    /// test's own, and plays a script: each step runs once a frame, before the game's update, and
    /// presses keys through SDL's event queue as the keyboard would.
    /// </summary>
    internal sealed class GameRun : GameComponent
    {
        private readonly IEnumerator<int> Steps;
        private Exception Failure;

        private GameRun(Game game, IEnumerable<int> steps) : base(game)
        {
            Steps = steps.GetEnumerator();
        }

        public override void Update(GameTime gameTime)
        {
            try
            {
                if (!Steps.MoveNext())
                    Game.Exit();
            }
            catch (Exception e)
            {
                Failure = e;
                Game.Exit();
            }
        }

        // MonoGame keeps to the thread that first used it, so every game runs on this one.
        private static readonly BlockingCollection<Action> GameThreadJobs = new BlockingCollection<Action>();
        static GameRun()
        {
            new Thread(() => { foreach (Action job in GameThreadJobs.GetConsumingEnumerable()) job(); }) { IsBackground = true }.Start();
        }

        /// <summary>
        /// A new, empty storage folder; Play keeps using it until the next call.
        /// </summary>
        public static string NewStorage()
        {
            string folder = Path.Combine(Path.GetTempPath(), "hangman-tests", Guid.NewGuid().ToString());
            Environment.SetEnvironmentVariable("XDG_DATA_HOME", folder);
            return Path.Combine(folder, "Hangman 360");
        }

        public static void Play(Func<MyGame, IEnumerable<int>> script)
        {
            Exception failure = null;
            using (ManualResetEventSlim done = new ManualResetEventSlim())
            {
                GameThreadJobs.Add(() =>
                {
                    try
                    {
                        Directory.SetCurrentDirectory(AppContext.BaseDirectory);
                        MenuManager.WaitingSoundToExit = false;
                        using (MyGame game = new MyGame())
                        {
                            GameRun run = new GameRun(game, script(game));
                            game.Components.Add(run);
                            game.Run();
                            failure = run.Failure;
                        }
                    }
                    catch (Exception e)
                    {
                        failure = e;
                    }
                    done.Set();
                });
                done.Wait();
            }
            if (failure != null)
                ExceptionDispatchInfo.Capture(failure).Throw();
        }

        /// <summary>
        /// Waits for the game to reach the main menu after its start.
        /// </summary>
        public static IEnumerable<int> Start()
        {
            return Until(() => MenuManager.CurrentMenu == Globals.MenuMain && Globals.Options != null, "the main menu");
        }

        public static IEnumerable<int> Until(Func<bool> condition, string what, int frames = 3000)
        {
            for (int frame = 0; !condition(); frame++)
            {
                if (frame == frames)
                    throw new TimeoutException("The game did not reach " + what + ".");
                yield return frame;
            }
        }

        public static IEnumerable<int> Frames(int count)
        {
            for (int frame = 0; frame < count; frame++)
                yield return frame;
        }

        /// <summary>
        /// Presses and releases each key, leaving the game a few frames to see it.
        /// </summary>
        public static IEnumerable<int> Press(params Keys[] keys)
        {
            foreach (Keys key in keys)
            {
                PushKey(SdlKeyDown, key);
                foreach (int frame in Frames(3))
                    yield return frame;
                PushKey(SdlKeyUp, key);
                foreach (int frame in Frames(3))
                    yield return frame;
            }
        }

        /// <summary>
        /// Types text as the keyboard's text input gives it.
        /// </summary>
        public static IEnumerable<int> Type(string text)
        {
            byte[] sdlEvent = new byte[SdlEventSize];
            BitConverter.GetBytes(SdlTextInput).CopyTo(sdlEvent, 0);
            System.Text.Encoding.UTF8.GetBytes(text).CopyTo(sdlEvent, 12);
            SDL_PushEvent(sdlEvent);
            return Frames(3);
        }

        private const int SdlEventSize = 56;
        private const uint SdlKeyDown = 0x300;
        private const uint SdlKeyUp = 0x301;
        private const uint SdlTextInput = 0x303;

        [DllImport("libSDL2-2.0.so.0")]
        private static extern int SDL_PushEvent(byte[] sdlEvent);

        private static void PushKey(uint type, Keys key)
        {
            int sym;
            switch (key)
            {
                case Keys.Enter: sym = 13; break;
                case Keys.Escape: sym = 27; break;
                case Keys.Back: sym = 8; break;
                case Keys.Tab: sym = 9; break;
                case Keys.Space: sym = 32; break;
                case Keys.Right: sym = 0x4000004F; break;
                case Keys.Left: sym = 0x40000050; break;
                case Keys.Down: sym = 0x40000051; break;
                case Keys.Up: sym = 0x40000052; break;
                default: sym = 'a' + (key - Keys.A); break;
            }
            byte[] sdlEvent = new byte[SdlEventSize];
            BitConverter.GetBytes(type).CopyTo(sdlEvent, 0);
            sdlEvent[12] = (byte)(type == SdlKeyDown ? 1 : 0);
            BitConverter.GetBytes(sym).CopyTo(sdlEvent, 20);
            SDL_PushEvent(sdlEvent);
        }
    }
}
