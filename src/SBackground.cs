/*
 * Holds one selectable background: its full texture, an optional thumbnail and a file number.
 */
using Microsoft.Xna.Framework.Graphics;

namespace VelvoVik
{
	struct SBackground
	{
		public Texture2D Texture;
		public Texture2D ThumbnailTexture;
		public int FileNumber;
	}
}
