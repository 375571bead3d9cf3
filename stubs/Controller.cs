// Stand-in for the Xbox 360 controller (a device, not rebuilt): an SDL virtual game controller that
// MonoGame's own GamePad reads as player one. Its buttons follow the PC keyboard on every frame:
// arrow keys the D-pad, Enter A, Escape B, Tab X, Space Start and Backspace Back.
using System;
using System.Runtime.InteropServices;
using Microsoft.Xna.Framework.Input;

namespace Stubs
{
    internal sealed class VirtualController
    {
        private const string SdlLibrary = "libSDL2-2.0.so.0";
        private const int GameControllerType = 1;

        // SDL's game controller button numbers and the keys that press them.
        private static readonly int[] Buttons = { 0, 1, 2, 6, 4, 11, 12, 13, 14 };
        private static readonly Keys[] ButtonKeys = { Keys.Enter, Keys.Escape, Keys.Tab, Keys.Space, Keys.Back, Keys.Up, Keys.Down, Keys.Left, Keys.Right };

        private readonly IntPtr Joystick;
        /// <summary>
        /// Keys held while the Guide was open; each presses nothing until it is released.
        /// </summary>
        private readonly bool[] Blocked = new bool[ButtonKeys.Length];

        [DllImport(SdlLibrary)]
        private static extern int SDL_JoystickAttachVirtual(int type, int axes, int buttons, int hats);

        [DllImport(SdlLibrary)]
        private static extern IntPtr SDL_JoystickOpen(int deviceIndex);

        [DllImport(SdlLibrary)]
        private static extern int SDL_JoystickSetVirtualButton(IntPtr joystick, int button, byte value);

        /// <summary>
        /// Attaches the controller; MonoGame must have started SDL.
        /// </summary>
        public VirtualController()
        {
            Joystick = SDL_JoystickOpen(SDL_JoystickAttachVirtual(GameControllerType, 6, 15, 0));
        }

        public void Update(bool blockHeldKeys)
        {
            KeyboardState keyboard = Keyboard.GetState();
            for (int i = 0; i < ButtonKeys.Length; i++)
            {
                bool down = keyboard.IsKeyDown(ButtonKeys[i]);
                Blocked[i] = down && (Blocked[i] || blockHeldKeys);
                SDL_JoystickSetVirtualButton(Joystick, Buttons[i], (byte)(down && !Blocked[i] ? 1 : 0));
            }
        }
    }
}
