using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace VelvoVik
{
	class CButton
	{
		public readonly char Character;
		public bool Used;
		public CButton(char character)
		{
			Character = character;
			Used = false;
		}
	}
	class CWordLetter
	{
		public bool Guessed;
		public readonly char Character;
		public CWordLetter(char character)
		{
			// Stored upper-case so guesses can be compared without regard to case.
			Character = Char.ToUpperInvariant(character);
			// Spaces start already guessed, so they never count as hidden letters.
			Guessed = Char.IsWhiteSpace(character);
		}
	}

	static class HangmanDrawing
	{
		/// <summary>
		/// Index of the newest stroke, from -1 (none) to 9; strokes below Step are drawn in full.
		/// </summary>
		public static int Step;
		public static bool DrawingNext;
		private static EDrawingDirection DrawingDirection;
		private static int FromCoordinate;
		private static int ToCoordinate;
		private static int CurrentFrame;

		public static void Reset(EDifficulty difficulty)
		{
			// Hard starts at 3 with the four gallows strokes already drawn, leaving fewer wrong
			// guesses.
			Step = -1;
			DrawingNext = false;
			if (difficulty == EDifficulty.Hard)
				Step += Constants.HardDifficultyGuessesPenalty;
		}

		public static void Draw(SpriteBatch mySpriteBatch)
		{
			// Slides in from the start position over 60 in/out frames.
			float HangmanOffsetX = MathHelper.SmoothStep(Gameplay.StartingHangmanX, Gameplay.NormalHangmanX, Gameplay.GameplayGraphicsInOutFrame / (float)Constants.GameplayGraphicsInOutTotalFrames);
			Vector2 Location = new Vector2(HangmanOffsetX, Gameplay.NormalKeyboardY);

			// Dibujamos la página
			mySpriteBatch.Draw(Textures.Page, Location, Color.White);

			// Si no hay ni hecho ni para dibujar el siguiente es que no hay que dibujar nada de lo de la horca

			if (Step < 0)
				return;

			// Dibujamos todo hasta la step actual
			for (int i = 0; i <= Step - 1; i++)
			{
				mySpriteBatch.Draw(Textures.Hangman[i], Location, Color.White);
			}

			// Si la última step es que está en progreso, dibujamos la step actual
			if (DrawingNext)
			{
				// Reveals the stroke over 41 frames, e.g. a 100-pixel span shows 48 pixels at
				// frame 20.
				int CurrentOffset = Math.Abs(FromCoordinate - ToCoordinate) * CurrentFrame / Constants.HangmanDrawingFramesPerStep;
				Rectangle VariableRectangle = new Rectangle();
				if (DrawingDirection == EDrawingDirection.Left || DrawingDirection == EDrawingDirection.Right)
				{
					// Horizontal reveal covers the full texture height; vertical reveal covers the
					// full width.
					VariableRectangle.Y = 0;
					VariableRectangle.Height = Textures.Hangman[Step].Height;
					VariableRectangle.Width = CurrentOffset;
				}
				else
				{
					VariableRectangle.X = 0;
					VariableRectangle.Height = CurrentOffset;
					VariableRectangle.Width = Textures.Hangman[Step].Width;
				}

				if (DrawingDirection == EDrawingDirection.Left)
					VariableRectangle.X = FromCoordinate - CurrentOffset;
				if (DrawingDirection == EDrawingDirection.Right)
					VariableRectangle.X = FromCoordinate;
				if (DrawingDirection == EDrawingDirection.Up)
					VariableRectangle.Y = FromCoordinate - CurrentOffset;
				if (DrawingDirection == EDrawingDirection.Down)
					VariableRectangle.Y = FromCoordinate;

				mySpriteBatch.Draw(
					Textures.Hangman[Step],
					new Vector2(Location.X + VariableRectangle.X, Location.Y + VariableRectangle.Y),
					VariableRectangle,
					Color.White
					);
			}
			else
				// Si no está en progreso, simplemente dibujamos la step actual entera
				mySpriteBatch.Draw(Textures.Hangman[Step], Location, Color.White);
		}

		public static void Update()
		{
			if (DrawingNext)
			{
				CurrentFrame++;
				// Frame 41 ends the animation, after which the stroke is drawn whole.
				if (CurrentFrame >= Constants.HangmanDrawingFramesPerStep)
				{
					DrawingNext = false;
				}
			}
		}

		public static void DrawNext()
		{
			// Ten strokes, 0 to 9; further wrong guesses add nothing.
			if (Step >= 9)
				return;

			// Iniciamos la animación de dibujar lento en el nuevo step
			DrawingNext = true;
			CurrentFrame = 0;
			Step++;

			switch (Step)
			{
				case 0: // La barra de arriba a la izquierda
					DrawingDirection = EDrawingDirection.Left;
					// Coordinates are texture-space pixels within the stroke image, written as
					// differences.
					FromCoordinate = 1253 - 1002;
					ToCoordinate = 257 - 193;
					break;
				case 1: // La barra de arriba a la derecha
					DrawingDirection = EDrawingDirection.Up;
					FromCoordinate = 1295 - 971;
					ToCoordinate = 296 - 222;
					break;
				case 2: // La barra de arriba
					DrawingDirection = EDrawingDirection.Right;
					FromCoordinate = 332 - 249;
					ToCoordinate = 188;
					break;
				case 3: // La barra larga
					DrawingDirection = EDrawingDirection.Down;
					FromCoordinate = 74;
					ToCoordinate = 528 - 396;
					break;
				case 4: // Los brazos
					DrawingDirection = EDrawingDirection.Down;
					FromCoordinate = 125;
					ToCoordinate = 183;
					break;
				case 5: // El cuerpo
					DrawingDirection = EDrawingDirection.Down;
					FromCoordinate = 176;
					ToCoordinate = 247;
					break;
				case 6:	//La pierna izquierda
				case 8:	//El pie izquierdo
					DrawingDirection = EDrawingDirection.Left;
					FromCoordinate = 188;
					ToCoordinate = 549 - 412;
					break;
				case 7: // Pierna derecha
				case 9:	// Pie derecho
					DrawingDirection = EDrawingDirection.Right;
					FromCoordinate = 728 - 547;
					ToCoordinate = 232;
					break;

			}
		}
	}
}
