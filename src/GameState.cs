/// <summary>
/// State of the runner game, held by MainsScript on "GameManager".
/// </summary>
public enum GameState
{
	GameRunning, GamePaused, GameOver
}
