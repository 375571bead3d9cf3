/*
 * Enumerations for game states and choices. The integer value of EDifficulty indexes the
 * per-difficulty high-score lists.
 */
namespace VelvoVik
{
	enum EActionAfterGameplayGraphicsOut
	{
		NewWord,
		PlayAgain,
		ReturnToMainMenu
	}

	public enum EDifficulty
	{
		Easy,
		Medium,
		Hard
	}

	enum EDrawingDirection
	{
		Up,
		Down,
		Left,
		Right
	}

	enum EGameplayState
	{
		NoGame,
		Playing,
		GameplayGraphicsIn,
		GameplayGraphicsOut,
		WordIn,
		GameOver,
		Congratulations
	}
}
