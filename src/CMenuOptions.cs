/*
 * Runs the options screen: sound and music volume meters, a vibration toggle, a background chooser
 * and a Back item that saves. Update changes the two volumes with Left and Right using a
 * hold-to-repeat counter, and applies them at once to SoundEffect.MasterVolume and
 * MediaPlayer.Volume. It toggles vibration with Left, Right or A, and saves through
 * Globals.SaveOptions when leaving by the Back item or B. Draw places a row of meter bars, or the
 * vibration state, to the right of the labels, using the label width measured in Show.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Graphics;
using System;
using System.Xml.Serialization;
using Microsoft.Xna.Framework.Media;

namespace VelvoVik
{
	public class CMenuOptions : CMenu
	{
        int NumberWidth = 0;
        /// <summary>
        /// Width of the longest label, set in Show; Draw starts the values this far to the right.
        /// </summary>
        public int LongestOptionWithValueStringWidth = 0;
        /// <summary>
        /// Frames left before a held Left or Right repeats. It counts down once per Update, but
        /// only on frames where no A or B press is handled.
        /// </summary>
        public int MenuWaitToRepeatKeyCounter = 0;
        /// <summary>
        /// Holds MenuManager.CurrentMenu as read in Show after base.Show().
        /// </summary>
        public CMenu MenuBeforeOptions = null;
        
        public override bool ShowGameTitleAndDrawMenuBelow
        {
            get
            {
                return Gameplay.GameplayState == EGameplayState.NoGame;
            }
        }

        public void Show(bool resetSelectedIndex)
        {
            base.Show();

            // Save the calling menu.
            MenuBeforeOptions = MenuManager.CurrentMenu;

            MenuItems.Clear();
            // Item order matters: Update and Draw treat index 0 as sound, 1 as music and 2 as
            // vibration. Items 0 to 2 pass true for BlockUpAndDownWhenLeftOrRightPressed.
            MenuItems.Add(SMenuItem.CreateNew(Texts.MenuOptions_SoundVolume, null, false, true));
            MenuItems.Add(SMenuItem.CreateNew(Texts.MenuOptions_MusicVolume, null, false, true));
            MenuItems.Add(SMenuItem.CreateNew(Texts.MenuOptions_Vibration, OptionsMenu_VibrationEventHandler, false, true));
            MenuItems.Add(SMenuItem.CreateNew(Texts.MenuOptions_SelectBackground, OptionsMenu_SelectBackgroundEventHandler, false));
            MenuItems.Add(SMenuItem.CreateNew(Texts.MenuOptions_Back, OptionsMenu_BackAndSaveEventHandler, false));

            this.PanelContentGridHeight = this.MenuItems.Count;
            this.MenuItemsGridY = 0;

            if (resetSelectedIndex)
            {
                SelectedIndex = 0;
            }

            LongestOptionWithValueStringWidth = GetLongestMenuItemStringWidth();
            NumberWidth = (int) Textures.MenuSpriteFont.MeasureString("0").X;
            // Panel width is 40 pixels of padding, plus the longest label, plus one "I" glyph
            // width for each of the 30 bars.
            PanelContentWidth = 40 + LongestOptionWithValueStringWidth + Constants.TotalVolumeBars * Convert.ToInt32(Textures.MenuSpriteFont.MeasureString("I").X);
        }

        public override bool MenuItemsCentered
        {
            get
            {
                return false;
            }
        }

        public override void Draw(SpriteBatch mySpriteBatch)
        {
            // Draw above menu-related stuff.
            base.Draw(mySpriteBatch);

            // Values start 80 pixels to the right of the panel edge, past the longest label.
            int myMeterBarsStartX = this.PanelRectangle.X + 80 + this.LongestOptionWithValueStringWidth;
            for (int myCounter = 0; myCounter < MenuItems.Count; myCounter++)
            {
                int myGridY = this.MenuItemsGridY + myCounter;

                if (myCounter == 0 || myCounter == 1)
                {
                    int myPulseWidth = Convert.ToInt32(Textures.MenuSpriteFont.MeasureString("I").X);

                    // Bar i is lit when i is at most the stored count. For example, with 12 sound
                    // bars, bars 1-12 are light green and bars 13-30 use the disabled color.
                    for (int i = 1; i <= Constants.TotalVolumeBars; i++)
                    {
                        Color myPulseColor;
                        if (myCounter == 0)
                        {
                            if (i <= Globals.Options.SoundVolumeBars)
                            {
                                myPulseColor = Color.LightGreen;
                            }
                            else
                            {
                                myPulseColor = this.TextColorDisabled;
                            }
                        }
                        else
                        {
                            if (i <= Globals.Options.MusicVolumeBars)
                            {
                                myPulseColor = Color.LightGreen;
                            }
                            else
                            {
                                myPulseColor = this.TextColorDisabled;
                            }
                        }

                        // Each bar is one bold "I", placed one glyph width after the previous bar.
                        this.DrawStringWithShadowBold(mySpriteBatch, "I", new Vector2(myMeterBarsStartX + (i - 1) * myPulseWidth, Grid2PixelY(myGridY)), myPulseColor);
                    }
                }
                else if (myCounter == 2)
                {
                    this.DrawStringWithShadow(mySpriteBatch, Globals.Options.VibrationEnabled ? Texts.MenuOptions_Enabled : Texts.MenuOptions_Disabled, new Vector2(myMeterBarsStartX, Grid2PixelY(myGridY)), Color.White);
                }
            }
        }

        public override void Update()
        {
            base.Update();
            
            // Implement here the behavior specific to this menu: Buttons that can be pressed, etc.
            if (Input.PressedState.MenuA && !Input.PreviousPressedState.MenuA)
            {
                // On the volume items A does nothing, since they have no handler; on Vibration it
                // toggles the setting.
                MenuItems[SelectedIndex].Execute();
            }
            else if (Input.PressedState.MenuBOrBack && !Input.PreviousPressedState.MenuBOrBack)
            {
                // B plays the select sound here because it bypasses Execute, which plays the sound
                // for A.
                Sounds.MenuSelect.Play();
                // Go back to the main menu saving options if any.
                OptionsMenu_BackAndSaveEventHandler();
            }
            else
            {
                if (MenuWaitToRepeatKeyCounter > 0)
                {
                    MenuWaitToRepeatKeyCounter--;
                }
                switch (SelectedIndex)
                {
                    case 0:
                    case 1:
                        if (Input.PressedState.MenuLeft)
                        {
                            // Acts on a fresh press, or on a held key once the counter reaches 0.
                            // A fresh press sets the long pause (25) before the first repeat, and
                            // each repeat then sets the short pause (5). So holding Left steps
                            // once immediately, again 25 frames later, then every 5 frames.
                            if (!Input.PreviousPressedState.MenuLeft || (Input.PreviousPressedState.MenuLeft && MenuWaitToRepeatKeyCounter == 0))
                            {
                                if (Input.PreviousPressedState.MenuLeft)
                                {
                                    MenuWaitToRepeatKeyCounter = Constants.MenuWaitToRepeatKeyShortPause;
                                }
                                else
                                {
                                    MenuWaitToRepeatKeyCounter = Constants.MenuWaitToRepeatKeyLongPause;
                                }
                                // Volumes are clamped to 0..TotalVolumeBars, and the move sound
                                // plays only when a value actually changes.
                                if (SelectedIndex == 0 && Globals.Options.SoundVolumeBars > 0)
                                {
                                    Globals.Options.SoundVolumeBars--;
                                    Sounds.MenuMove.Play();
                                }
                                if (SelectedIndex == 1 && Globals.Options.MusicVolumeBars > 0)
                                {
                                    Globals.Options.MusicVolumeBars--;
                                    Sounds.MenuMove.Play();
                                }
                                // Applied immediately so the player hears the new level; the
                                // factors come from Globals.Options.
                                SoundEffect.MasterVolume = Globals.Options.SoundVolumeFactor;
                                MediaPlayer.Volume = Globals.Options.MusicVolumeFactor;
                                // Leaving the switch here means Left wins when both keys are held
                                // and a left step was taken.
                                break;
                            }
                        }
                        if (Input.PressedState.MenuRight)
                        {
                            if (!Input.PreviousPressedState.MenuRight || (Input.PreviousPressedState.MenuRight && MenuWaitToRepeatKeyCounter == 0))
                            {
                                if (Input.PreviousPressedState.MenuRight)
                                {
                                    MenuWaitToRepeatKeyCounter = Constants.MenuWaitToRepeatKeyShortPause;
                                }
                                else
                                {
                                    MenuWaitToRepeatKeyCounter = Constants.MenuWaitToRepeatKeyLongPause;
                                }
                                if (SelectedIndex == 0 && Globals.Options.SoundVolumeBars < Constants.TotalVolumeBars)
                                {
                                    Globals.Options.SoundVolumeBars++;
                                    Sounds.MenuMove.Play();
                                }
                                if (SelectedIndex == 1 && Globals.Options.MusicVolumeBars < Constants.TotalVolumeBars)
                                {
                                    Globals.Options.MusicVolumeBars++;
                                    Sounds.MenuMove.Play();
                                }
                                SoundEffect.MasterVolume = Globals.Options.SoundVolumeFactor;
                                MediaPlayer.Volume = Globals.Options.MusicVolumeFactor;
                            }
                        }

                        break;
                    case 2:
                        // Any fresh Left or Right press flips vibration; this item has no key
                        // repeat.
                        if (Input.PressedState.MenuLeft && !Input.PreviousPressedState.MenuLeft || Input.PressedState.MenuRight && !Input.PreviousPressedState.MenuRight)
                        {
                            Sounds.MenuSelect.Play();
                            Globals.Options.VibrationEnabled = !Globals.Options.VibrationEnabled;
                        }

                        break;
                }
            }
        }

        void OptionsMenu_VibrationEventHandler()
        {
            Globals.Options.VibrationEnabled = !Globals.Options.VibrationEnabled;
        }

        void OptionsMenu_SelectBackgroundEventHandler()
        {
            CMenuBackground myMenu = new CMenuBackground();
            myMenu.Show();
        }

        /// <summary>
        /// Saves before leaving, whether reached by the Back item or by B. The main menu keeps its
        /// previous selection.
        /// </summary>
        void OptionsMenu_BackAndSaveEventHandler()
        {
            // Save options file.
            Globals.SaveOptions();

            // Go back to the main menu.
            Globals.MenuMain.Show(false);
        }
	}
}
