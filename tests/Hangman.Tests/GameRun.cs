using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Runtime.ExceptionServices;
using System.Runtime.InteropServices;
using System.Threading.Tasks;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;
using VelvoVik;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Hangman.Tests
{
    /// <summary>
    /// Starts the game as Program.Main does, in its output folder with storage in a folder of the
    /// test's own, and plays a script once a frame, before the game's update: a script yields null
    /// to wait a frame, or another script to play it first. Keys are pressed through SDL's event
    /// queue as the keyboard would press them.
    /// </summary>
    internal sealed class GameRun : GameComponent
    {
        private readonly Stack<IEnumerator> Steps = new Stack<IEnumerator>();
        private Exception Failure;

        private GameRun(Game game, IEnumerable script) : base(game)
        {
            Steps.Push(script.GetEnumerator());
        }

        public override void Update(GameTime gameTime)
        {
            try
            {
                while (Steps.Count > 0)
                {
                    if (!Steps.Peek().MoveNext())
                        Steps.Pop();
                    else if (Steps.Peek().Current is IEnumerable nested)
                        Steps.Push(nested.GetEnumerator());
                    else
                        return;
                }
            }
            catch (Exception e)
            {
                Failure = e;
            }
            Game.Exit();
        }

        // MonoGame runs one game in a process, so each play of a test runs in a process of its own:
        // this assembly started again with the test's name and the number of the play.
        private static int Plays;
        private static int ChildPlay = -1;

        public static int Main(string[] args)
        {
            ChildPlay = int.Parse(args[1]);
            MethodInfo test = typeof(GameRun).Assembly.GetTypes().SelectMany(type => type.GetMethods()).Single(method => method.Name == args[0]);
            try
            {
                test.Invoke(Activator.CreateInstance(test.DeclaringType), null);
                return 0;
            }
            catch (TargetInvocationException e)
            {
                Console.Error.WriteLine(e.InnerException);
                return 1;
            }
        }

        /// <summary>
        /// A new, empty storage folder for the plays of this test.
        /// </summary>
        public static string NewStorage()
        {
            Plays = 0;
            if (ChildPlay < 0)
                Environment.SetEnvironmentVariable("XDG_DATA_HOME", Path.Combine(Path.GetTempPath(), "hangman-tests", Guid.NewGuid().ToString()));
            return Path.Combine(Environment.GetEnvironmentVariable("XDG_DATA_HOME"), "Hangman 360");
        }

        public static void Play(Func<MyGame, IEnumerable> script, [CallerMemberName] string test = null)
        {
            int play = Plays++;
            if (ChildPlay < 0)
            {
                ProcessStartInfo start = new ProcessStartInfo("dotnet") { RedirectStandardOutput = true, RedirectStandardError = true };
                start.ArgumentList.Add(typeof(GameRun).Assembly.Location);
                start.ArgumentList.Add(test);
                start.ArgumentList.Add(play.ToString());
                using (Process child = Process.Start(start))
                {
                    Task<string> output = child.StandardOutput.ReadToEndAsync();
                    Task<string> errors = child.StandardError.ReadToEndAsync();
                    if (!child.WaitForExit(TimeSpan.FromMinutes(10)))
                        child.Kill();
                    child.WaitForExit();
                    Assert.True(child.ExitCode == 0, errors.Result + output.Result);
                }
                return;
            }
            if (play != ChildPlay)
                return;

            Directory.SetCurrentDirectory(AppContext.BaseDirectory);
            using (MyGame game = new MyGame())
            {
                GameRun run = new GameRun(game, script(game));
                game.Components.Add(run);
                game.Run();
                if (run.Failure != null)
                    ExceptionDispatchInfo.Capture(run.Failure).Throw();
            }
        }

        /// <summary>
        /// Waits for the game to reach the main menu after its start.
        /// </summary>
        public static IEnumerable Start()
        {
            return Until(() => MenuManager.CurrentMenu == Globals.MenuMain && Globals.Options != null, "the main menu");
        }

        public static IEnumerable Until(Func<bool> condition, string what, int frames = 3000)
        {
            for (int frame = 0; !condition(); frame++)
            {
                if (frame == frames)
                    throw new TimeoutException("The game did not reach " + what + ".");
                yield return null;
            }
        }

        public static IEnumerable Frames(int count)
        {
            for (int frame = 0; frame < count; frame++)
                yield return null;
        }

        /// <summary>
        /// Presses and releases each key, leaving the game a few frames to see it.
        /// </summary>
        public static IEnumerable Press(params Keys[] keys)
        {
            foreach (Keys key in keys)
                yield return Hold(key, 3);
        }

        /// <summary>
        /// Holds the key down for the given number of the game's frames, then releases it and
        /// waits until the game has seen the release.
        /// </summary>
        public static IEnumerable Hold(Keys key, int frames)
        {
            PushKey(SdlKeyDown, key);
            yield return Frames(frames);
            PushKey(SdlKeyUp, key);
            yield return Frames(3);
        }

        /// <summary>
        /// Types text as the keyboard's text input gives it.
        /// </summary>
        public static IEnumerable Type(string text)
        {
            byte[] sdlEvent = new byte[SdlEventSize];
            BitConverter.GetBytes(SdlTextInput).CopyTo(sdlEvent, 0);
            System.Text.Encoding.UTF8.GetBytes(text).CopyTo(sdlEvent, 12);
            SDL_PushEvent(sdlEvent);
            return Frames(2);
        }

        /// <summary>
        /// Moves down the open menu to the item and presses A on it.
        /// </summary>
        public static IEnumerable Choose(string item)
        {
            CMenu menu = MenuManager.CurrentMenu;
            for (int moves = 0; menu.MenuItems[menu.SelectedIndex].Text != item; moves++)
            {
                Assert.True(moves < menu.MenuItems.Count, item + " is not in the menu.");
                yield return Press(Keys.Down);
            }
            yield return Press(Keys.Enter);
        }

        /// <summary>
        /// From the main menu with no game running: New Game, the difficulty and the category
        /// that is selected, then waits until the word is typed out.
        /// </summary>
        public static IEnumerable NewGame(EDifficulty difficulty)
        {
            yield return Choose(Texts.MenuMain_NewGame);
            yield return Choose(Globals.MenuDifficulty.MenuItems[(int)difficulty].Text);
            yield return Press(Keys.Enter);
            yield return Until(() => Gameplay.GameplayState == EGameplayState.Playing, "play");
        }

        public static T Private<T>(Type type, string field, object instance = null)
        {
            return (T)type.GetField(field, BindingFlags.NonPublic | BindingFlags.Static | BindingFlags.Instance).GetValue(instance);
        }

        /// <summary>
        /// Collects what the game writes to the console, such as the Guide's message boxes.
        /// </summary>
        public static StringWriter CaptureConsole()
        {
            StringWriter console = new StringWriter();
            Console.SetOut(console);
            return console;
        }

        private static IEnumerable<char> MissingLetters()
        {
            return Gameplay.Word.Where(letter => !letter.Guessed).Select(letter => letter.Character).Distinct();
        }

        public static IEnumerable PressLetter(char letter)
        {
            yield return Press(Keys.A + (letter - 'A'));
            yield return Until(() => !HangmanDrawing.DrawingNext, "the end of the stroke");
        }

        /// <summary>
        /// Types the word's missing letters, then waits for the end-of-word panel.
        /// </summary>
        public static IEnumerable GuessWord()
        {
            foreach (char letter in MissingLetters().ToList())
                yield return PressLetter(letter);
            yield return Until(() => Gameplay.KeyboardFadeOutFrame >= 60, "the Congratulations panel");
        }

        /// <summary>
        /// Types letters the word lacks until none are left, then waits for the end-of-word panel.
        /// </summary>
        public static IEnumerable LoseWord()
        {
            foreach (char letter in "ABCDEFGHIJKLMNOPQRSTUVWXYZ".Where(c => Gameplay.Word.All(l => l.Character != c)).Take(Gameplay.WrongLettersLeft).ToList())
                yield return PressLetter(letter);
            yield return Until(() => Gameplay.KeyboardFadeOutFrame >= 60, "the Game Over panel");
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
