/*
 * Loads the assets Song1 through Song followed by Constants.NumberOfSongs into an ordered playlist
 * and resets the current index to zero.
 */
using System.Collections.Generic;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Media;

namespace VelvoVik
{
	static class Songs
	{
		public static int CurrentSongIndex;

		public static List<Song> Playlist;

		public static void LoadContent(ContentManager contentManager)
		{
			CurrentSongIndex = 0;

			Playlist = new List<Song>();
			for (var songIndex = 1;songIndex <= Constants.NumberOfSongs;songIndex++)
			{
				Playlist.Add(contentManager.Load<Song>("Song" + songIndex));
			}
		}
	}
}
