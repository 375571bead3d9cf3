/*
 * Loads each sound effect from content by asset name into static fields, so LoadContent must run
 * before anything is played. The three private effects play only through PlayError, PlayDrawing
 * and PlayGameOver. Each of these pairs its sound with a matching controller rumble from
 * Vibration.
 */
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;

namespace VelvoVik
{
	static class Sounds
	{
		public static SoundEffect MenuSelect;
		public static SoundEffect MenuMove;
		public static SoundEffect Congratulations;
		public static SoundEffect TransitionIn;
		public static SoundEffect TransitionOut;
		public static SoundEffect Typewriter;
		public static SoundEffect ButtonPressed;
		private static SoundEffect Error;
		private static SoundEffect Drawing;
		private static SoundEffect GameOver;

		public static void LoadContent(ContentManager contentManager)
		{
			MenuMove = contentManager.Load<SoundEffect>("AZS_MenuMove");
			MenuSelect = contentManager.Load<SoundEffect>("AZS_MenuSelect");
			Congratulations = contentManager.Load<SoundEffect>("[M]big applause 2");
			GameOver = contentManager.Load<SoundEffect>("[M]disgusted");
			TransitionIn = contentManager.Load<SoundEffect>("[M]transition_in");
			TransitionOut = contentManager.Load<SoundEffect>("[M]transition_out");
			Typewriter = contentManager.Load<SoundEffect>("[M]typewriter");
			ButtonPressed = contentManager.Load<SoundEffect>("[M]UI_Clicks01");
			Error = contentManager.Load<SoundEffect>("Error");
			Drawing = contentManager.Load<SoundEffect>("[M]marker pen");
		}

		/// <summary>
		/// Starts the sound and then the rumble. The rumble is skipped when vibration is turned off
		/// in the options, but the sound still plays.
		/// </summary>
		public static void PlayError()
		{
			Error.Play();
			Vibration.CreateDamageVibration();
		}

		public static void PlayDrawing()
		{
			Drawing.Play();
			Vibration.CreateHangmanDrawingVibration();
		}

		public static void PlayGameOver()
		{
			GameOver.Play();
			Vibration.CreateHangmanGameOverVibration();
		}

		private enum ELongCounter
		{
			No,
			No2,
			No3,
			No4,
			Yes
		}

		private enum EShortCounter
		{
			No,
			No2,
			Yes
		}
	}
}
