/*
 * Checks what Start leaves on fresh storage: a connected storage device, ten word categories with
 * the third named Countries (ignoring case) and holding eight words, background file 8 shown as
 * Backgrounds[2, 1], three high-score tables, no used words, the seven trial main menu items in
 * order, and song 0 playing. The last step waits, within Until's limit of 100000, for the music to
 * go on to song 1.
 */
using System.Collections;
using System.Linq;
using Microsoft.Xna.Framework.Media;
using VelvoVik;
using Xunit;
using static Hangman.Tests.GameRun;

namespace Hangman.Tests
{
    public class StartTests
    {
        [Fact]
        public void StartLoadsWordsOptionsAndHighScoresThenShowsTheTrialMainMenuWithMusic()
        {
            NewStorage();
            Play(game => Script());

            IEnumerable Script()
            {
                yield return Start();
                Assert.True(MyStorageDevice.Device.IsConnected);
                Assert.Equal(10, Globals.OriginalWordsCategories.Count);
                Assert.Equal("COUNTRIES", Globals.OriginalWordsCategories[2].Name.ToUpperInvariant());
                Assert.Equal(8, Globals.OriginalWordsCategories[2].Words.Count);
                Assert.Equal(8, Globals.Options.BackgroundFileNumber);
                Assert.Same(Textures.Backgrounds[2, 1].Texture, Globals.Options.BackgroundTexture);
                Assert.Equal(3, Globals.HighScores.Count);
                Assert.Empty(Globals.UsedWordsCategories);
                Assert.Equal(new[] { Texts.MenuMain_NewGame, Texts.MenuMain_UnlockFullGame, Texts.MenuMain_HighScores, Texts.MenuMain_Options, Texts.MenuMain_MoreGames, Texts.MenuMain_Credits, Texts.MainMenu_Exit },
                    Globals.MenuMain.MenuItems.Select(item => item.Text));
                Assert.Equal(MediaState.Playing, MediaPlayer.State);
                Assert.Equal(0, Songs.CurrentSongIndex);
                yield return Until(() => Songs.CurrentSongIndex == 1 && MediaPlayer.State == MediaState.Playing, "the second song", 100000);
            }
        }
    }
}
