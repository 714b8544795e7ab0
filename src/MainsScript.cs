using UnityEngine;

/// <summary>
/// Sits on "GameManager" in the runner and holds the game state that the hero, the enemies and the
/// obstacles read; the hero sets GameOver.
/// </summary>
public class MainsScript : MonoBehaviour {

	public GameState gameState = GameState.GameRunning;
}
