// Stand-in for Microsoft.Xna.Framework.GamerServices (XNA 4.0 on the Xbox 360), which MonoGame does not have.
// The console's Guide, sign-in and marketplace are not rebuilt: this plain stand-in has only the members
// the game calls. The game runs as an unpaid trial, nobody is signed in, and a message box is written
// to the console. The console's on-screen keyboard is a text dialog in the window's title, and the
// component also runs the controller stand-in (Controller.cs).
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using System.Threading.Tasks;

namespace Microsoft.Xna.Framework.GamerServices
{
    public enum MessageBoxIcon
    {
        Error
    }

    public static class Guide
    {
        /// <summary>
        /// The game is not bought: only a test's own call sets this to false.
        /// </summary>
        public static bool IsTrialMode { get; internal set; } = true;

        /// <summary>
        /// The game's window, where the keyboard dialog reads typed characters and shows its text.
        /// </summary>
        internal static GameWindow Window;
        private static string WindowTitle;
        private static string KeyboardInputTitle;
        private static string KeyboardInputText;
        private static AsyncCallback KeyboardInputCallback;
        private static TaskCompletionSource<string> KeyboardInputResult;

        // MonoGame's Window.Title is null until the game sets it, so the title is read from SDL.
        [DllImport("libSDL2-2.0.so.0")]
        private static extern IntPtr SDL_GetWindowTitle(IntPtr window);

        /// <summary>
        /// True while the keyboard dialog is open, and until its callback has run.
        /// </summary>
        public static bool IsVisible
        {
            get { return KeyboardInputResult != null; }
        }

        /// <summary>
        /// Opens the keyboard dialog with the default text: typed characters add to it, Backspace
        /// removes the last one, Enter finishes and Escape cancels (the result is then null).
        /// </summary>
        public static IAsyncResult BeginShowKeyboardInput(PlayerIndex player, string title, string description, string defaultText, AsyncCallback callback, object state)
        {
            WindowTitle = Marshal.PtrToStringUTF8(SDL_GetWindowTitle(Window.Handle));
            KeyboardInputTitle = title;
            KeyboardInputText = defaultText ?? "";
            KeyboardInputCallback = callback;
            KeyboardInputResult = new TaskCompletionSource<string>(state);
            Window.TextInput += KeyboardInputTextInput;
            Window.Title = KeyboardInputTitle + ": " + KeyboardInputText;
            return KeyboardInputResult.Task;
        }

        public static string EndShowKeyboardInput(IAsyncResult result)
        {
            return ((Task<string>)result).Result;
        }

        private static void KeyboardInputTextInput(object sender, TextInputEventArgs e)
        {
            if (e.Character == '\r' || e.Character == (char)27)
            {
                Window.TextInput -= KeyboardInputTextInput;
                Window.Title = WindowTitle;
                KeyboardInputResult.SetResult(e.Character == '\r' ? KeyboardInputText : null);
                return;
            }
            if (e.Character == '\b' && KeyboardInputText.Length > 0)
                KeyboardInputText = KeyboardInputText.Substring(0, KeyboardInputText.Length - 1);
            else if (!char.IsControl(e.Character))
                KeyboardInputText += e.Character;
            Window.Title = KeyboardInputTitle + ": " + KeyboardInputText;
        }

        /// <summary>
        /// Runs the callback of a finished keyboard dialog, on the game's thread from the frame
        /// loop, and closes the dialog. Returns whether it did.
        /// </summary>
        internal static bool RunFinishedKeyboardInput()
        {
            if (KeyboardInputResult == null || !KeyboardInputResult.Task.IsCompleted)
                return false;
            Task<string> result = KeyboardInputResult.Task;
            KeyboardInputResult = null;
            if (KeyboardInputCallback != null)
                KeyboardInputCallback(result);
            return true;
        }

        public static void ShowMarketplace(PlayerIndex player)
        {
            Console.WriteLine("Marketplace for " + player);
        }

        public static IAsyncResult BeginShowMessageBox(string title, string text, IEnumerable<string> buttons, int focusButton, MessageBoxIcon icon, AsyncCallback callback, object state)
        {
            Console.WriteLine(title + ": " + text);
            return Task.FromResult<int?>(focusButton);
        }
    }

    public class Gamer
    {
        public static SignedInGamerCollection SignedInGamers { get; } = new SignedInGamerCollection();

        public string Gamertag { get; }

        public GamerPrivileges Privileges { get; }
    }

    /// <summary>
    /// Nobody is signed in: every player index gives null.
    /// </summary>
    public sealed class SignedInGamerCollection
    {
        public Gamer this[PlayerIndex index]
        {
            get { return null; }
        }
    }

    public sealed class GamerPrivileges
    {
        public bool AllowPurchaseContent { get; }
    }

    /// <summary>
    /// Added by the game: it runs the controller stand-in and finishes the keyboard dialog on
    /// every frame, before the game's own update.
    /// </summary>
    public class GamerServicesComponent : GameComponent
    {
        private Stubs.VirtualController Controller;

        public GamerServicesComponent(Game game) : base(game)
        {
            Guide.Window = game.Window;
        }

        public override void Initialize()
        {
            base.Initialize();
            Controller = new Stubs.VirtualController();
        }

        public override void Update(GameTime gameTime)
        {
            bool keyboardInputClosed = Guide.RunFinishedKeyboardInput();
            Controller.Update(Guide.IsVisible || keyboardInputClosed);
        }
    }
}
