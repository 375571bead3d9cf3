/*
 * Changes options in one Play session and then checks a second session on the same storage folder.
 * Each change must take effect at once and, once Options.dat has been written, come back at the
 * next start. Volumes are bars out of 30 and are applied as 0.35 times the bar fraction, so 29
 * bars give 0.35 * 29 / 30, about 0.338.
 */
using System.Collections;
using System.IO;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;
using VelvoVik;
using Xunit;
using static Hangman.Tests.GameRun;

namespace Hangman.Tests
{
    public class OptionsTests
    {
        [Fact]
        public void VolumesVibrationAndBackgroundChangeAtOnceAndAreLoadedAtTheNextStart()
        {
            string storage = NewStorage();
            Play(game => Change());
            Assert.True(File.Exists(Path.Combine(storage, "Options.dat")));
            Play(game => Reload());

            IEnumerable Change()
            {
                yield return Start();
                yield return Choose(Texts.MenuMain_Options);
                yield return Press(Keys.Left);
                Assert.Equal(29, Globals.Options.SoundVolumeBars);
                Assert.Equal(0.35f * 29 / 30, SoundEffect.MasterVolume, 0.0001f);
                // A held key steps at once, after 25 frames, then every 5.
                yield return Hold(Keys.Left, 31);
                // Of the 31 held frames, steps fall at the first, after 25 and after 30, so three
                // more steps take 29 bars down to 26.
                Assert.Equal(26, Globals.Options.SoundVolumeBars);
                yield return Press(Keys.Down, Keys.Right, Keys.Left);
                Assert.Equal(29, Globals.Options.MusicVolumeBars);
                Assert.Equal(0.35f * 29 / 30, MediaPlayer.Volume, 0.0001f);
                // Down then Right on the vibration row switches vibration off.
                yield return Press(Keys.Down, Keys.Right);
                Assert.False(Globals.Options.VibrationEnabled);
                yield return Choose(Texts.MenuOptions_SelectBackground);
                Assert.IsType<CMenuBackground>(MenuManager.CurrentMenu);
                // These moves in the background grid end on file number 16, and Enter applies its
                // texture and returns to the options menu.
                yield return Press(Keys.Right, Keys.Up, Keys.Up, Keys.Right, Keys.Right, Keys.Enter);
                Assert.Same(Globals.MenuOptions, MenuManager.CurrentMenu);
                Assert.Equal(16, Globals.Options.BackgroundFileNumber);
                Assert.Same(Textures.Backgrounds[0, 3].Texture, Globals.Options.BackgroundTexture);
                yield return Press(Keys.Escape);
                Assert.Same(Globals.MenuMain, MenuManager.CurrentMenu);
            }

            IEnumerable Reload()
            {
                yield return Start();
                Assert.Equal(26, Globals.Options.SoundVolumeBars);
                Assert.Equal(29, Globals.Options.MusicVolumeBars);
                Assert.False(Globals.Options.VibrationEnabled);
                Assert.Same(Textures.Backgrounds[0, 3].Texture, Globals.Options.BackgroundTexture);
                // The restored bars are applied to the audio at start, without the options menu
                // being opened.
                Assert.Equal(0.35f * 26 / 30, SoundEffect.MasterVolume, 0.0001f);
                Assert.Equal(0.35f * 29 / 30, MediaPlayer.Volume, 0.0001f);
            }
        }
    }
}
