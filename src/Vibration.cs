/*
 * Runs one timed controller rumble at a time on the pad last used for input. CreateVibration
 * starts the motors and sets a frame count. Each Update call counts it down and stops the motors
 * when it reaches zero. A count of -1 means no rumble is running.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;

namespace VelvoVik
{
	static class Vibration
	{
		static PlayerIndex UsedPlayerIndex;

		public static void CreateVibration(float LowFrequencyMotor, float HighFrequencyMotor, int FramesLength)
		{
			// When vibration is off, nothing changes here, so a rumble that is already running
			// still runs out.
			if (Globals.Options.VibrationEnabled)
			{
				// A rumble still running on another pad is stopped before the new one replaces it.
				if (FramesRemaining >= 0 && UsedPlayerIndex != Input.LastUsedPlayerIndex)
					GamePad.SetVibration(UsedPlayerIndex, 0.0f, 0.0f);
				FramesRemaining = FramesLength;
				UsedPlayerIndex = Input.LastUsedPlayerIndex;
				GamePad.SetVibration(UsedPlayerIndex, LowFrequencyMotor, HighFrequencyMotor);
			}
		}

		static int FramesRemaining = -1;

		/// <summary>
		/// A length of 15 stops the motors on the 16th call, which leaves the counter at -1; later
		/// calls then do nothing.
		/// </summary>
		public static void Update()
		{
			if (FramesRemaining == 0)
			{
				GamePad.SetVibration(UsedPlayerIndex, 0.0f, 0.0f);
			}

			if (FramesRemaining >= 0)
			{
				FramesRemaining--;
			}
		}

		public static void CreateKillVibration()
		{
			CreateVibration(1, 0.5f, 60);
		}

		public static void CreateDamageVibration()
		{
			CreateVibration(1, 0.0f, 15);
		}

		public static void CreatePaddleHitVibration()
		{
			CreateVibration(1, 0.0f, 10);
		}

		public static void CreateHangmanDrawingVibration()
		{
			CreateVibration(1, 0.0f, Constants.HangmanDrawingFramesPerStep);
		}

		public static void CreateHangmanGameOverVibration()
		{
			CreateVibration(1, 1.0f, 82);
		}
	}
}
