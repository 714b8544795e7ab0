using UnityEngine;

/// <summary>
/// Sits on "GameManager" in the runner and builds the endless level as each piece's
/// NextEnvironmentPicker asks: the next platform, a bridge, and the objects along a piece.
/// </summary>
public class GenerateScript : MonoBehaviour {

	// Platform pieces in order; the terrain up to index 2 loops, the last ones end a stretch (the
	// Boss island), and after the last piece the order starts again.
	public GameObject[] platformPrefabs;
	public GameObject bridgePrefab;
	public GameObject fruitPrefab;
	public GameObject enemyPrefab;
	public GameObject obstaclePrefab;

	// Index of the last platform piece placed; the scene starts on piece 0.
	public int lastPFIdx;

	public float objectSpacing = 3f;
	public float fruitHeight = 2f;

	public void PlatformGenerate(Vector3 pos, bool isGap)
	{
		lastPFIdx++;
		if (lastPFIdx >= platformPrefabs.Length) {
			lastPFIdx = 0;
		}
		Instantiate(platformPrefabs[lastPFIdx], pos, platformPrefabs[lastPFIdx].transform.rotation);
	}

	public void GenerateBridge(Vector3 pos)
	{
		Instantiate(bridgePrefab, pos, bridgePrefab.transform.rotation);
	}

	/// <summary>
	/// Places count objects one objectSpacing apart from the start of the piece: fruit in the air,
	/// and an enemy on the ground in the last place unless the piece is a bridge. An obstacle piece
	/// gets an obstacle after them.
	/// </summary>
	public void GenerateObjectsinWorld(Vector3 pos, float count, bool isBridge, bool isGap, bool isLoopable, bool isObstacle)
	{
		for (int i = 0; i < count; i++) {
			Vector3 objectPos = new Vector3(pos.x + i * objectSpacing, pos.y, pos.z);
			if (i == (int)count - 1 && !isBridge) {
				Instantiate(enemyPrefab, objectPos, enemyPrefab.transform.rotation);
			} else {
				Instantiate(fruitPrefab, objectPos + Vector3.up * fruitHeight, fruitPrefab.transform.rotation);
			}
		}
		if (isObstacle) {
			Instantiate(obstaclePrefab, new Vector3(pos.x + count * objectSpacing, pos.y, pos.z), obstaclePrefab.transform.rotation);
		}
	}
}
