/*
 * Draws the high-score table for one difficulty, with rank, name, words guessed, category and
 * score columns, and handles leaving it. Show stores the difficulty to list and whether the table
 * follows a finished game. Draw reads Globals.HighScores at that difficulty's enum value and,
 * after a game, highlights the row at Globals.LastHighScoreIndex. Update accepts only confirm
 * after a game and only back otherwise; back returns to the main menu.
 */
using System;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using System.Globalization;

namespace VelvoVik
{
	public class CMenuHighScores : CMenu
	{
		/// <summary>
		/// Decides whether a row is highlighted, and which single button Draw shows and Update
		/// listens for.
		/// </summary>
		public bool FromGame;
		private EDifficulty DifficultyToShow;

		public override bool MenuItemsCentered
		{
			get
			{
				return false;
			}
		}

		public void Show(EDifficulty difficultyToShow, bool fromGame)
		{
			base.Show();

			FromGame = fromGame;
			DifficultyToShow = difficultyToShow;

			MenuItems.Clear();

			PanelContentWidth = 1000;
			PanelContentHeight = 564;
		}

		public override void Draw(SpriteBatch mySpriteBatch)
		{
			base.Draw(mySpriteBatch);

			var textColor = TextColor2;

			var countLength = (int)Textures.MenuSpriteFont.MeasureString("0").X;
			var scoreWidth = (int)Textures.MenuSpriteFont.MeasureString(Texts.Score).X;

			// The name column starts two digit widths plus 40 pixels to the right of x. The
			// guessed and category values are centered on points 381 and then 269 pixels further
			// right. The score header is right-aligned 40 pixels inside the panel's right edge.
			var x = PanelRectangle.X + 40 - countLength;
			var nameX = x + countLength * 2 + 40;
			var guessedX = nameX + 381;
			var categoryX = guessedX + 269;
			var scoreX = PanelRectangle.Right - 40 - scoreWidth;

			var difficulty = "";
			switch (DifficultyToShow)
			{
				case EDifficulty.Easy:
					difficulty = Texts.MenuHighScores_Part1 + Texts.Difficulty0 + Texts.MenuHighScores_Part2;
					break;
				case EDifficulty.Medium:
					difficulty = Texts.MenuHighScores_Part1 + Texts.Difficulty1 + Texts.MenuHighScores_Part2;
					break;
				case EDifficulty.Hard:
					difficulty = Texts.MenuHighScores_Part1 + Texts.Difficulty2 + Texts.MenuHighScores_Part2;
					break;
			}
			// Any value outside the three cases leaves the title empty.
			difficulty = difficulty.ToUpper(CultureInfo.InvariantCulture);

			DrawStringWithShadowBoldCentered(mySpriteBatch, difficulty, Grid2PixelY(0), textColor);

			DrawStringWithShadow(mySpriteBatch, Texts.Name, new Vector2(nameX, Grid2PixelY(1)), textColor);
			DrawStringWithShadowCenteredInPoint(mySpriteBatch, Texts.MenuHighScores_Guessed, new Vector2(guessedX, Grid2PixelY(1)), textColor);
			DrawStringWithShadowCenteredInPoint(mySpriteBatch, Texts.MenuHighScores_Category, new Vector2(categoryX, Grid2PixelY(1)), textColor);
			DrawStringWithShadow(mySpriteBatch, Texts.Score, new Vector2(scoreX, Grid2PixelY(1)), textColor);

			// Easy, Medium and Hard select slots 0, 1 and 2.
			var highScores = Globals.HighScores[(int)DifficultyToShow];

			// A rank number is drawn for every slot up to the maximum count, even when the list
			// has fewer entries; the other columns are drawn only for entries that exist.
			for (var lineIndex = 0;lineIndex < Constants.MaxHighScoresCount;lineIndex++)
			{
				var y = Grid2PixelY(2 + lineIndex);

				if (FromGame)
				{
					if (lineIndex == Globals.LastHighScoreIndex)
					{
						var color = Color.Blue;

						// The highlight box is inset 25 pixels on each side for the first nine
						// rows and 20 pixels after that. It is a half-transparent fill with a
						// one-pixel border.
						var h = lineIndex < 9 ? 25 : 20;
						var r = new Rectangle(PanelX + h, y, PanelWidth - (h * 2), 40);
						var TopR = new Rectangle(r.X, r.Y, r.Width, 1);
						var BottomR = new Rectangle(r.X, r.Bottom - 1, r.Width, 1);
						var LeftR = new Rectangle(r.X, r.Y, 1, r.Height);
						var RightR = new Rectangle(r.Right - 1, r.Y, 1, r.Height);

						mySpriteBatch.Draw(Textures.White, r, color * 0.5f);
						mySpriteBatch.Draw(Textures.White, TopR, color);
						mySpriteBatch.Draw(Textures.White, BottomR, color);
						mySpriteBatch.Draw(Textures.White, LeftR, color);
						mySpriteBatch.Draw(Textures.White, RightR, color);
					}
				}

				var countX = x + countLength * 3;
				// Ranks are right-aligned on countX using the digit width, so "1." starts one
				// digit width to the right of x and "10." starts at x.
				var countText = (lineIndex + 1) + ".";
				DrawStringWithShadowMonospaced(mySpriteBatch, countText, new Vector2(countX - (countLength * countText.Length), y), textColor, countLength);

				if (lineIndex < highScores.Count)
				{
					var name = highScores[lineIndex].Name;
					// Names longer than 15 characters are cut to their first 15.
					if (name.Length > 15)
					{
						name = name.Substring(0, 15);
					}

					var category = highScores[lineIndex].GameCategory;
					var wordsGuessed = highScores[lineIndex].WordsGuessed.ToString();
					var scoreValue = highScores[lineIndex].Score.ToString();

					DrawStringWithShadow(mySpriteBatch, name, new Vector2(nameX, y), TextColor);
					DrawStringWithShadowCenteredInPoint(mySpriteBatch, category, new Vector2(categoryX, y), TextColor);

					DrawStringWithShadowMonospacedCenteredInPoint(mySpriteBatch, wordsGuessed, new Vector2(guessedX, y), TextColor, countLength);
					// Scores are right-aligned by their length: a four-digit score starts 40
					// pixels plus four digit widths to the left of the panel's right edge.
					DrawStringWithShadowMonospaced(mySpriteBatch, scoreValue, new Vector2(PanelRectangle.Right - 40 - (scoreValue.Length * countLength), y), TextColor, countLength);
				}
			}

			var ButtonsY = Grid2PixelY(PanelContentGridHeight - 1) + 2;
			if (FromGame)
			{
				DrawButtonWithString(mySpriteBatch, Textures.ButtonA, Texts.Continue, false, new Vector2(PanelRectangle.Left + ((PanelRectangle.Width - GetButtonWithStringWidth(Texts.Continue)) / 2), ButtonsY));
			}
			else
			{
				DrawButtonWithString(mySpriteBatch, Textures.ButtonB, Texts.Back, false, new Vector2(PanelRectangle.Left + ((PanelRectangle.Width - GetButtonWithStringWidth(Texts.Back)) / 2), ButtonsY));
			}
		}

		public override void Update()
		{
			base.Update();

			if (FromGame)
			{
				if (Input.PressedState.MenuA && !Input.PreviousPressedState.MenuA)
				{
					DisableMenu();
					Sounds.MenuSelect.Play();
				}
			}
			else
			{
				if (Input.PressedState.MenuBOrBack && !Input.PreviousPressedState.MenuBOrBack)
				{
					Globals.MenuMain.Show(false);
					Sounds.MenuSelect.Play();
				}
			}
		}
	}
}
