/*
 * Gamepad input for menus and play. Update copies the last snapshot into PreviousPressedState and
 * reads a new one, so every "just pressed" test compares those two. GetPressedState merges pads
 * One to Four, or only the locked pad, into one SInputState; it treats a stick past half
 * deflection like the D-pad and records which pad last pressed a button. Two repeat countdowns are
 * decremented by Update and reloaded by UpdateRepeatCounters: the Intermitent one with a fixed
 * pause, the Accelerated one with a shrinking pause.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;

namespace VelvoVik
{
    /// <summary>
    /// One frame's merged pad snapshot. The default value has every flag false and a combined X of
    /// 0.
    /// </summary>
    public struct SInputState
    {
        public Boolean Up;
        public Boolean Down;
        public Boolean Left;
        public Boolean Right;
        public Boolean ButtonStart;
        public Boolean ButtonBack;
        public Boolean ButtonA;
        public Boolean ButtonB;
        public Boolean ButtonX;
        public Boolean ButtonY;
        public Boolean ButtonLB;
        public Boolean ButtonRB;
        /// <summary>
        /// The left and right stick X values of every pad read, added together and clamped to -1..1.
        /// </summary>
        public Single ThumbSticksCombinedX;

        /// <summary>
        /// Paddle flags are set from D-pad left/right or the shoulder buttons, and are cleared
        /// together when both sides are held.
        /// </summary>
        public Boolean PaddleLeftButton;
        public Boolean PaddleRightButton;

        /// <summary>
        /// The Menu* properties return the matching raw field unchanged; each one reads exactly one
        /// field.
        /// </summary>
        public Boolean MenuUp
        {
            get
            {
                return this.Up; 
            }
        }

        public Boolean MenuDown
        {
            get
            {
                return this.Down;
            }
        }

        public Boolean MenuLeft
        {
            get
            {
                return this.Left;
            }
        }

        public Boolean MenuRight
        {
            get
            {
                return this.Right;
            }
        }

        public Boolean MenuA
        {
            get
            {
                return this.ButtonA;
            }
        }

        public Boolean MenuB
        {
            get
            {
                return this.ButtonB;
            }
        }

        public Boolean MenuX
        {
            get
            {
                return this.ButtonX;
            }
        }

        public Boolean MenuY
        {
            get
            {
                return this.ButtonY;
            }
        }

        public Boolean MenuStart
        {
            get
            {
                return this.ButtonStart;
            }
        }

        public Boolean MenuBack
        {
            get
            {
                return this.ButtonBack;
            }
        }

        /// <summary>
        /// True while A or Start is held. This is level state, so callers compare with
        /// PreviousPressedState to detect a new press.
        /// </summary>
        public Boolean MenuAOrStart
        {
            get
            {
                if (this.MenuA || this.MenuStart)
                    return true;
                else
                    return false;
            }
        }

        public Boolean MenuBOrBack
        {
            get
            {
                if (this.MenuB || this.MenuBack)
                    return true;
                else
                    return false;
            }
        }

        /// <summary>
        /// True if any of the ten menu buttons is held. LB, RB, the paddle flags and the stick X
        /// are not included.
        /// </summary>
        public Boolean AnyMenuPressed
        {
            get
            {
                if (this.MenuUp || this.MenuDown || this.MenuLeft || this.MenuRight || this.MenuA || this.MenuB || this.MenuX || this.MenuY || this.MenuStart || this.MenuBack)
                    return true;
                else
                    return false;
            }
        }

        /// <summary>
        /// Returns the same field as MenuA.
        /// </summary>
        public Boolean Action
        {
            get
            {
                return this.ButtonA;
            }
        }
    }

    class Input
    {
        /// <summary>
        /// Timings are counted in calls to Update. The first repeat comes 15 updates after a press.
        /// The accelerated pause then drops by 2 per repeat and never goes below 5.
        /// </summary>
        public const Int32 WaitToRepeatKeyPause = 15;
        public const Int32 WaitToRepeatKeyPauseAcceleration = 2;
        public const Int32 WaitToRepeatKeyPauseMinimum = 5;
        
        /// <summary>
        /// This is the pad that most recently pressed a face, shoulder, Start or Back button.
        /// Directions alone never change it.
        /// </summary>
        public static PlayerIndex LastUsedPlayerIndex = PlayerIndex.One;
        /// <summary>
        /// Refreshed only when that pad is polled, so while a different pad is locked it keeps its
        /// old value.
        /// </summary>
        public static Boolean LastUsedPlayerIndexIsConnected = true;

        /// <summary>
        /// When one of these counters is at 0 while a direction is held, a repeat fires in the
        /// matching properties.
        /// </summary>
        public static Int32 IntermitentWaitToRepeatCounter = 0;
        public static Int32 AcceleratedWaitToRepeatCounter = 0;

        /// <summary>
        /// PressedState is rewritten by Update. PreviousPressedState holds the snapshot from the
        /// call before.
        /// </summary>
        public static SInputState PressedState;
        public static SInputState PreviousPressedState;
        /// <summary>
        /// The current accelerated interval. It starts at 0 and is set to 15 by a press made from a
        /// neutral direction state.
        /// </summary>
        public static Int32 AcceleratedWaitToRepeatPause;

        /// <summary>
        /// When set, GetPressedState reads only this pad. When null, all four pads are merged.
        /// </summary>
        public static Nullable<PlayerIndex> LockedPlayerIndex = null;

        /// <summary>
        /// True on the frame Left is first pressed, and again whenever the shared repeat counter is
        /// 0 while Left stays held. All four Intermitent directions share one counter, so two held
        /// directions (for example Up and Left) repeat together.
        /// </summary>
        public static Boolean IntermitentLeft
        {
            get
            {
                if ((PressedState.Left && !PreviousPressedState.Left) || (PressedState.Left && IntermitentWaitToRepeatCounter == 0))
                    return true;
                else
                    return false;
            }
        }

        public static Boolean IntermitentRight
        {
            get
            {
                if ((PressedState.Right && !PreviousPressedState.Right) || (PressedState.Right && IntermitentWaitToRepeatCounter == 0))
                    return true;
                else
                    return false;
            }
        }

        public static Boolean IntermitentUp
        {
            get
            {
                if ((PressedState.Up && !PreviousPressedState.Up) || (PressedState.Up && IntermitentWaitToRepeatCounter == 0))
                    return true;
                else
                    return false;
            }
        }

        public static Boolean IntermitentDown
        {
            get
            {
                if ((PressedState.Down && !PreviousPressedState.Down) || (PressedState.Down && IntermitentWaitToRepeatCounter == 0))
                    return true;
                else
                    return false;
            }
        }

        /// <summary>
        /// Menu-named aliases that return the Intermitent directions unchanged.
        /// </summary>
        public static Boolean IntermitentMenuLeft
        {
            get
            {
                return IntermitentLeft;
            }
        }

        public static Boolean IntermitentMenuRight
        {
            get
            {
                return IntermitentRight;
            }
        }

        public static Boolean IntermitentMenuUp
        {
            get
            {
                return IntermitentUp;
            }
        }

        public static Boolean IntermitentMenuDown
        {
            get
            {
                return IntermitentDown;
            }
        }

        /// <summary>
        /// Same rule as IntermitentLeft, but tested against the accelerated counter, so repeats
        /// come faster the longer a direction is held.
        /// </summary>
        public static Boolean AcceleratedLeft
        {
            get
            {
                if ((PressedState.Left && !PreviousPressedState.Left) || (PressedState.Left && AcceleratedWaitToRepeatCounter == 0))
                    return true;
                else
                    return false;
            }
        }

        public static Boolean AcceleratedRight
        {
            get
            {
                if ((PressedState.Right && !PreviousPressedState.Right) || (PressedState.Right && AcceleratedWaitToRepeatCounter == 0))
                    return true;
                else
                    return false;
            }
        }

        public static Boolean AcceleratedUp
        {
            get
            {
                if ((PressedState.Up && !PreviousPressedState.Up) || (PressedState.Up && AcceleratedWaitToRepeatCounter == 0))
                    return true;
                else
                    return false;
            }
        }

        public static Boolean AcceleratedDown
        {
            get
            {
                if ((PressedState.Down && !PreviousPressedState.Down) || (PressedState.Down && AcceleratedWaitToRepeatCounter == 0))
                    return true;
                else
                    return false;
            }
        }

        /// <summary>
        /// Must run once per frame before any edge or repeat test. The copy into
        /// PreviousPressedState is what makes "pressed now and not before" mean a new press.
        /// </summary>
        public static void Update()
        {
            PreviousPressedState = PressedState;
            PressedState = GetPressedState();

            // Counters only count down here and stop at 0. A repeat property sees that 0 only if
            // it is read after this call and before UpdateRepeatCounters, which reloads a zero
            // counter while a direction is held.
            if (IntermitentWaitToRepeatCounter > 0)
                IntermitentWaitToRepeatCounter -= 1;

            if (AcceleratedWaitToRepeatCounter > 0)
                AcceleratedWaitToRepeatCounter -= 1;
        }

        public static void UpdateRepeatCounters()
        {
            //Intermitent pause
            if (IntermitentWaitToRepeatCounter == 0)
            {
                // A zero counter with any direction held means a repeat has just fired, so the
                // wait is reloaded with the full 15.
                if (PressedState.Left || PressedState.Right || PressedState.Up || PressedState.Down)
                    IntermitentWaitToRepeatCounter = Input.WaitToRepeatKeyPause;
            }

            // Any newly pressed direction restarts the 15-update wait, even if the counter was
            // partway down.
            if ((PressedState.Left && !PreviousPressedState.Left) || (PressedState.Right && !PreviousPressedState.Right) || (PressedState.Up && !PreviousPressedState.Up) || (PressedState.Down && !PreviousPressedState.Down))
                IntermitentWaitToRepeatCounter = Input.WaitToRepeatKeyPause;

            //Accelerated pause
            if (AcceleratedWaitToRepeatCounter == 0)
            {
                if (PressedState.Left || PressedState.Right || PressedState.Up || PressedState.Down)
                {
                    // When the pause starts at 0, this clamps it to 5. The reset below then overrides it
                    // with the full 15 on that same first press.
                    AcceleratedWaitToRepeatPause -= Input.WaitToRepeatKeyPauseAcceleration;
                    if (AcceleratedWaitToRepeatPause < Input.WaitToRepeatKeyPauseMinimum)
                        AcceleratedWaitToRepeatPause = Input.WaitToRepeatKeyPauseMinimum;

                    // Worked example while holding a direction: the first wait is 15, then the
                    // pauses run 13, 11, 9, 7, 5, and stay at 5 after that.
                    AcceleratedWaitToRepeatCounter = AcceleratedWaitToRepeatPause;
                }
            }

            // A newly pressed direction reloads the counter with the current pause. That pause may
            // already be short if another direction was still held; the block below then decides
            // whether to reset it.
            if ((PressedState.Left && !PreviousPressedState.Left) || (PressedState.Right && !PreviousPressedState.Right) || (PressedState.Up && !PreviousPressedState.Up) || (PressedState.Down && !PreviousPressedState.Down))
                AcceleratedWaitToRepeatCounter = AcceleratedWaitToRepeatPause;

            // Only a press made when no direction was held the frame before restarts acceleration
            // at 15. Adding or switching direction while one is still held keeps the faster pause.
            if ((PressedState.Left && !PreviousPressedState.Left && !PreviousPressedState.Right && !PreviousPressedState.Up && !PreviousPressedState.Down) ||
                (PressedState.Right && !PreviousPressedState.Left && !PreviousPressedState.Right && !PreviousPressedState.Up && !PreviousPressedState.Down) ||
                (PressedState.Up && !PreviousPressedState.Left && !PreviousPressedState.Right && !PreviousPressedState.Up && !PreviousPressedState.Down) ||
                (PressedState.Down && !PreviousPressedState.Left && !PreviousPressedState.Right && !PreviousPressedState.Up && !PreviousPressedState.Down))
            {
                AcceleratedWaitToRepeatPause = Input.WaitToRepeatKeyPause;
                AcceleratedWaitToRepeatCounter = AcceleratedWaitToRepeatPause;                
            }
        }

        /// <summary>
        /// Marks all ten menu buttons, directions included, as held in the previous snapshot. Any
        /// button still down then reads as not newly pressed for the rest of this frame. The next
        /// Update overwrites the effect, and LB, RB and the paddle flags are not touched.
        /// </summary>
        public static void SetAllPreviousMenuPressed()
        {
            Input.PreviousPressedState.Up = true;
            Input.PreviousPressedState.Down = true;
            Input.PreviousPressedState.Left = true;
            Input.PreviousPressedState.Right = true;
            Input.PreviousPressedState.ButtonA = true;
            Input.PreviousPressedState.ButtonB = true;
            Input.PreviousPressedState.ButtonX = true;
            Input.PreviousPressedState.ButtonY = true;
            Input.PreviousPressedState.ButtonStart = true;
            Input.PreviousPressedState.ButtonBack = true;
        }

        /// <summary>
        /// Locks input to the last pad that pressed a button, but only if that pad was connected
        /// when last polled. Otherwise any existing lock is kept.
        /// </summary>
        public static void LockPlayerIndexToLastIfConnected()
        {
            if (Input.LastUsedPlayerIndexIsConnected)
                Input.LockedPlayerIndex = Input.LastUsedPlayerIndex;
        }

        public static void UnLockPlayerIndex()
        {
            Input.LockedPlayerIndex = null;
        }

        /// <summary>
        /// Builds a new state on every call, so a released or missing pad contributes nothing. Each
        /// flag is the OR of that flag across the polled pads.
        /// </summary>
        public static SInputState GetPressedState()
        {
            SInputState myInputState = new SInputState();

            //XBox Devices
            for (PlayerIndex myPlayerIndex = PlayerIndex.One; myPlayerIndex <= PlayerIndex.Four; myPlayerIndex++)
            {
                // With a lock, the other pads are skipped entirely, including the connection and
                // last-used updates.
                if (LockedPlayerIndex.HasValue)
                    if (LockedPlayerIndex.Value != myPlayerIndex)
                        continue;

                GamePadState myGamePadState = GamePad.GetState(myPlayerIndex);
                if (myPlayerIndex == Input.LastUsedPlayerIndex)
                    Input.LastUsedPlayerIndexIsConnected = myGamePadState.IsConnected;

                // The stick and D-pad map to the same flag. 0.5 is the threshold per axis, so a
                // diagonal past 0.5 on both axes sets two directions.
                if (myGamePadState.ThumbSticks.Left.X > 0.5f || myGamePadState.DPad.Right == ButtonState.Pressed)
                    myInputState.Right = true;

                if (myGamePadState.ThumbSticks.Left.X < -0.5f || myGamePadState.DPad.Left == ButtonState.Pressed)
                    myInputState.Left = true;

                if (myGamePadState.ThumbSticks.Left.Y > 0.5f || myGamePadState.DPad.Up == ButtonState.Pressed)
                    myInputState.Up = true;

                if (myGamePadState.ThumbSticks.Left.Y < -0.5f || myGamePadState.DPad.Down == ButtonState.Pressed)
                    myInputState.Down = true;

                // Both sticks of each pad are added and the sum is clamped after each pad. For
                // example, pad One at 0.8 plus 0.6 gives 1.4, clamped to 1; a second pad at -0.3
                // then leaves 0.7.
                myInputState.ThumbSticksCombinedX += myGamePadState.ThumbSticks.Left.X + myGamePadState.ThumbSticks.Right.X;

                if (myInputState.ThumbSticksCombinedX > 1f)
                    myInputState.ThumbSticksCombinedX = 1f;
                if (myInputState.ThumbSticksCombinedX < -1f)
                    myInputState.ThumbSticksCombinedX = -1f;

                // Each button also records this pad as last used. If several pads press in the
                // same frame, the highest-numbered pad wins, because the loop runs One to Four.
                if (myGamePadState.Buttons.A == ButtonState.Pressed)
                {
                    myInputState.ButtonA = true;
                    Input.LastUsedPlayerIndex = myPlayerIndex;
                }

                if (myGamePadState.Buttons.B == ButtonState.Pressed)
                {
                    myInputState.ButtonB = true;
                    Input.LastUsedPlayerIndex = myPlayerIndex;
                }

                if (myGamePadState.Buttons.X == ButtonState.Pressed)
                {
                    myInputState.ButtonX = true;
                    Input.LastUsedPlayerIndex = myPlayerIndex;
                }

                if (myGamePadState.Buttons.Y == ButtonState.Pressed)
                {
                    myInputState.ButtonY = true;
                    Input.LastUsedPlayerIndex = myPlayerIndex;
                }

                if (myGamePadState.Buttons.LeftShoulder == ButtonState.Pressed)
                {
                    myInputState.ButtonLB = true;
                    Input.LastUsedPlayerIndex = myPlayerIndex;
                }

                if (myGamePadState.Buttons.RightShoulder == ButtonState.Pressed)
                {
                    myInputState.ButtonRB = true;
                    Input.LastUsedPlayerIndex = myPlayerIndex;
                }

                if (myGamePadState.Buttons.Start == ButtonState.Pressed)
                {
                    myInputState.ButtonStart = true;
                    Input.LastUsedPlayerIndex = myPlayerIndex;
                }

                if (myGamePadState.Buttons.Back == ButtonState.Pressed)
                {
                    myInputState.ButtonBack = true;
                    Input.LastUsedPlayerIndex = myPlayerIndex;
                }

                // The paddle flags use the D-pad and shoulders, not the stick.
                if (myGamePadState.DPad.Left == ButtonState.Pressed || myGamePadState.Buttons.LeftShoulder == ButtonState.Pressed)
                    myInputState.PaddleLeftButton = true;

                if (myGamePadState.DPad.Right == ButtonState.Pressed || myGamePadState.Buttons.RightShoulder == ButtonState.Pressed)
                    myInputState.PaddleRightButton = true;
            }

            //Check for two opposite directions pressed
            if (myInputState.Left && myInputState.Right)
            {
                // Opposite directions cancel to none rather than choosing one, for example left on
                // one pad and right on another.
                myInputState.Left = false;
                myInputState.Right = false;
            }
            if (myInputState.Up && myInputState.Down)
            {
                myInputState.Up = false;
                myInputState.Down = false;
            }

            //Check for two opposite paddle buttons pressed
            if (myInputState.PaddleLeftButton && myInputState.PaddleRightButton)
            {
                // Both paddle sides held, from one pad or several, cancel in the same way.
                myInputState.PaddleLeftButton = false;
                myInputState.PaddleRightButton = false;
            }

            return myInputState;
        }

    }
}
