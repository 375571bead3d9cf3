/*
 * Lets the player pick a background from a two-dimensional grid of textures and saves the choice
 * to the options. Show sizes the panel from the grid's bounds and puts the cursor on the entry
 * whose texture matches the current option. Draw places each cell and the highlight using the same
 * spacing constants. Update moves the cursor with wraparound; on confirm it writes both the
 * texture and its file number, then returns to the options menu.
 */
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;

namespace VelvoVik
{
	public class CMenuBackground : CMenu
	{
		/// <summary>
		/// Cell size and gap in pixels. Show and Draw both derive the panel size and every position
		/// from these, so changing one moves the thumbnails, the highlight and the panel together.
		/// </summary>
		private const int BackgroundThumbnailWidth = 160;
		private const int BackgroundThumbnailHeight = 90;
		private const int ThumbnailSeparation = 40;

		private int BackgroundMenuSelectedX;
		private int BackgroundMenuSelectedY;

		public override void Show()
		{
			base.Show();

			MenuItems.Clear();

			// Takes the height of all rows plus the gaps between them, divides it by 40 with
			// integer division and adds 2. With three rows this gives (90*3 + 40*2)/40 + 2 =
			// 350/40 + 2 = 8 + 2 = 10.
			PanelContentGridHeight = (BackgroundThumbnailHeight * (Textures.Backgrounds.GetUpperBound(1) + 1) + ThumbnailSeparation * Textures.Backgrounds.GetUpperBound(1)) / 40 + 2;

			PanelContentWidth = BackgroundThumbnailWidth * (Textures.Backgrounds.GetUpperBound(0) + 1) + ThumbnailSeparation * Textures.Backgrounds.GetUpperBound(0);
			// If no entry matches the current option, the cursor keeps the position it had before,
			// because these fields are not reset here.
			for (var backgroundTextureIndexX = 0;backgroundTextureIndexX <= Textures.Backgrounds.GetUpperBound(0);backgroundTextureIndexX++)
			{
				for (var backgroundTextureIndexY = 0;backgroundTextureIndexY <= Textures.Backgrounds.GetUpperBound(1);backgroundTextureIndexY++)
				{
					if (Textures.Backgrounds[backgroundTextureIndexX,backgroundTextureIndexY].Texture == Globals.Options.BackgroundTexture)
					{
						BackgroundMenuSelectedX = backgroundTextureIndexX;
						BackgroundMenuSelectedY = backgroundTextureIndexY;
					}
				}
			}
		}

		public override void Draw(SpriteBatch mySpriteBatch)
		{
			base.Draw(mySpriteBatch);

			for (var backgroundTextureIndexY = 0;backgroundTextureIndexY <= Textures.Backgrounds.GetUpperBound(1);backgroundTextureIndexY++)
			{
				for (var backgroundTextureIndexX = 0;backgroundTextureIndexX <= Textures.Backgrounds.GetUpperBound(0);backgroundTextureIndexX++)
				{
					Texture2D myBackgroundTexture;
					// An entry without a thumbnail falls back to its full texture, scaled down
					// into the 160 by 90 cell.
					if (Textures.Backgrounds[backgroundTextureIndexX,backgroundTextureIndexY].ThumbnailTexture == null)
					{
						myBackgroundTexture = Textures.Backgrounds[backgroundTextureIndexX,backgroundTextureIndexY].Texture;
					}
					else
					{
						myBackgroundTexture = Textures.Backgrounds[backgroundTextureIndexX,backgroundTextureIndexY].ThumbnailTexture;
					}

					// For a panel at X = 100, column 2 starts at 100 + 40 + 2 * (160 + 40) = 540.
					mySpriteBatch.Draw(myBackgroundTexture, new Rectangle(PanelRectangle.X + ThumbnailSeparation + (backgroundTextureIndexX * (BackgroundThumbnailWidth + ThumbnailSeparation)), PanelRectangle.Y + ThumbnailSeparation + backgroundTextureIndexY * (BackgroundThumbnailHeight + ThumbnailSeparation), BackgroundThumbnailWidth, BackgroundThumbnailHeight), Color.White);
				}
			}

			// The highlight is centered on the selected cell by moving it left and up by half of
			// how much larger it is than the cell; a 180-pixel-wide highlight moves 10 pixels
			// left.
			mySpriteBatch.Draw(Textures.SelectedBackground, new Vector2((PanelRectangle.X + ThumbnailSeparation + (BackgroundMenuSelectedX * (BackgroundThumbnailWidth + ThumbnailSeparation))) - ((Textures.SelectedBackground.Width - BackgroundThumbnailWidth) / 2), (PanelRectangle.Y + ThumbnailSeparation + BackgroundMenuSelectedY * (BackgroundThumbnailHeight + ThumbnailSeparation)) - ((Textures.SelectedBackground.Height - BackgroundThumbnailHeight) / 2)), Color.White);

			DrawTwoButtonsWithOptionalMessage(mySpriteBatch, Texts.Select, Texts.Back, new string[] {});
		}

		public override void Update()
		{
			base.Update();

			// Only the frame in which the button goes down counts. Confirm takes priority over
			// back, and movement is checked only when neither is pressed.
			if (Input.PressedState.MenuA && !Input.PreviousPressedState.MenuA)
			{
				Sounds.MenuSelect.Play();
				Globals.Options.BackgroundTexture = Textures.Backgrounds[BackgroundMenuSelectedX,BackgroundMenuSelectedY].Texture;
				Globals.Options.BackgroundFileNumber = Textures.Backgrounds[BackgroundMenuSelectedX,BackgroundMenuSelectedY].FileNumber;
				Globals.MenuOptions.Show(false);
			}
			else if (Input.PressedState.MenuBOrBack && !Input.PreviousPressedState.MenuBOrBack)
			{
				Sounds.MenuSelect.Play();
				Globals.MenuOptions.Show(false);
			}
			else
			{
				var Move = false;
				// Each direction wraps around to the other end. Several directions can apply in
				// one call, but the move sound plays only once.
				if (Input.IntermitentMenuLeft)
				{
					Move = true;
					BackgroundMenuSelectedX--;
					if (BackgroundMenuSelectedX < 0)
					{
						BackgroundMenuSelectedX = Textures.Backgrounds.GetUpperBound(0);
					}
				}
				if (Input.IntermitentMenuRight)
				{
					Move = true;
					BackgroundMenuSelectedX++;
					if (BackgroundMenuSelectedX > Textures.Backgrounds.GetUpperBound(0))
					{
						BackgroundMenuSelectedX = 0;
					}
				}
				if (Input.IntermitentMenuUp)
				{
					Move = true;
					BackgroundMenuSelectedY--;
					if (BackgroundMenuSelectedY < 0)
					{
						BackgroundMenuSelectedY = Textures.Backgrounds.GetUpperBound(1);
					}
				}
				if (Input.IntermitentMenuDown)
				{
					Move = true;
					BackgroundMenuSelectedY++;
					if (BackgroundMenuSelectedY > Textures.Backgrounds.GetUpperBound(1))
					{
						BackgroundMenuSelectedY = 0;
					}
				}

				if (Move)
				{
					Sounds.MenuMove.Play();
				}
			}
		}
	}
}
