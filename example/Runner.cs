using UnityEngine;

/// <summary>
/// The runner scene: "GameManager" with the game state and the level generator and its prefabs,
/// the hero, the following camera "MainCamGO", the first platform piece and the two hills
/// "Mountain1" and "Mountain2". The hero runs along +x on the ground at y 0.
/// </summary>
public class Runner
{
	public const float PieceLength = 30f;
	public const float GapLength = 4f;

	public readonly MainsScript mains;
	public readonly GenerateScript generate;
	public readonly ControllerScript hero;
	public readonly Camera camera;
	public readonly GameObject firstPiece;
	public readonly GameObject[] hills = new GameObject[2];

	public Runner()
	{
		GameObject fruit = Build.Prefab("Fruit").Tagged("Fruit");
		Build.Box(fruit, 0.6f, 0.6f, 0.6f);
		fruit.AddComponent<MeshRenderer>();
		fruit.AddComponent<FruitScript>();
		GameObject obstacle = Build.Prefab("Obstacle").Tagged("Obstacle");
		Build.Box(obstacle, 1f, 1.5f, 1f, 0.75f);
		obstacle.AddComponent<ObstacleSpawned>();

		GameObject managerGO = Build.Object("GameManager");
		mains = Build.Script<MainsScript>(managerGO);
		generate = Build.Script<GenerateScript>(managerGO, g =>
		{
			g.platformPrefabs = new[] { Piece("Platform0", true, false, false), Piece("Platform1", true, false, true),
				Piece("Platform2", true, false, false), Piece("BossIsland", false, false, true) };
			g.bridgePrefab = Piece("Bridge", true, true, false);
			g.fruitPrefab = fruit;
			g.enemyPrefab = Enemy();
			g.obstaclePrefab = obstacle;
		});

		GameObject heroGO = Build.Object("Hero");
		heroGO.AddComponent<CharacterController>();
		Animation character = Build.Object("Character", heroGO.transform).AddComponent<Animation>();
		GameObject stars = Build.Object("Stars", heroGO.transform);
		stars.SetActive(false);
		hero = Build.Script<ControllerScript>(heroGO, c =>
		{
			c.character = character;
			c.starsGO = stars;
		});

		GameObject cameraGO = Build.Object("MainCamGO").At(5f, 0f, -10f).Tagged("MainCamera");
		camera = cameraGO.AddComponent<Camera>();
		Build.Script<CameraFollow>(cameraGO, f => f.player = heroGO.transform);
		Play.viewer = cameraGO.transform;

		firstPiece = Object.Instantiate(generate.platformPrefabs[0], new Vector3(-10f, 0f, 0f), Quaternion.identity);
		for (int i = 0; i < 2; i++)
		{
			// Each hill stands where the next mountain starts, so the one seen sends the other on.
			hills[i] = Build.Object("Mountain" + (i + 1)).At(60f * i, 0f, 50f);
			GameObject hill = Build.Object("Hill", hills[i].transform).At(60f, 0f, 0f);
			hill.AddComponent<MeshRenderer>();
			Build.Script<HillsScript>(hill);
		}
	}

	/// <summary>
	/// A piece of level PieceLength long from its origin: solid "Ground", a mesh that removes the
	/// piece once it is out of sight, the next piece's start after a gap (with a "Dead" zone in the
	/// gap) and without one.
	/// </summary>
	static GameObject Piece(string name, bool isLoopable, bool isBridge, bool isObstacle)
	{
		GameObject piece = Build.Prefab(name);
		piece.AddComponent<MeshRenderer>();
		Build.Box(Build.Object("Ground", piece.transform).At(PieceLength / 2f, -0.5f, 0f), PieceLength, 1f, 4f, 0f, false);
		GameObject mesh = Build.Object("Mesh", piece.transform).At(PieceLength / 2f, 0f, 0f);
		mesh.AddComponent<MeshRenderer>();
		mesh.AddComponent<EnvironmentDestroyer>();
		GameObject gap = Build.Object("Gap", piece.transform).At(PieceLength + GapLength, 0f, 0f);
		Build.Box(Build.Object("DeadZone", gap.transform).At(-GapLength / 2f, 0.5f, 0f).Tagged("Dead"), GapLength, 1f, 4f);
		gap.SetActive(false);
		GameObject noGap = Build.Object("NoGap", piece.transform).At(PieceLength, 0f, 0f);
		NextEnvironmentPicker picker = piece.AddComponent<NextEnvironmentPicker>();
		picker.gapGO = gap;
		picker.noGapGO = noGap;
		picker.isLoopable = isLoopable;
		picker.isbridge = isBridge;
		picker.isObstacle = isObstacle;
		return piece;
	}

	/// <summary>
	/// The enemy's "Enemy" body and "EnemyTop" head are children, so the hero finds the script on
	/// their parent; its clips are walk, laugh, death and the laugh after it.
	/// </summary>
	static GameObject Enemy()
	{
		GameObject enemy = Build.Prefab("Enemy");
		enemy.AddComponent<CharacterController>();
		enemy.AddComponent<MeshRenderer>();
		Build.Box(Build.Object("Body", enemy.transform).Tagged("Enemy"), 0.8f, 1.5f, 0.8f, 0.75f, false);
		Build.Box(Build.Object("Top", enemy.transform).At(0f, 2.4f, 0f).Tagged("EnemyTop"), 0.8f, 0.4f, 0.8f, 0f, false);
		Animation character = Build.Object("Character", enemy.transform).AddComponent<Animation>();
		AnimationClip[] clips = { new AnimationClip("Walk", 1f), new AnimationClip("Laugh", 1.5f), new AnimationClip("Death", 1f), new AnimationClip("LaughLoop", 1f) };
		foreach (AnimationClip clip in clips)
			character.AddClip(clip, clip.name);
		character.clip = clips[0];
		EnemyBehaviourScript script = enemy.AddComponent<EnemyBehaviourScript>();
		script.character = character;
		script.animationClipArr = clips;
		return enemy;
	}

	/// <summary>
	/// Where a world point shows on the screen, for the host to tap it.
	/// </summary>
	public Vector2 ScreenPoint(Vector3 world)
	{
		Vector3 toPoint = Quaternion.Inverse(camera.transform.rotation) * (world - camera.transform.position);
		float tan = Mathf.Sin(camera.fieldOfView * 0.5f * Mathf.Deg2Rad) / Mathf.Cos(camera.fieldOfView * 0.5f * Mathf.Deg2Rad);
		float aspect = Screen.width / (float)Screen.height;
		return new Vector2((toPoint.x / (toPoint.z * tan * aspect) + 1f) * 0.5f * Screen.width, (toPoint.y / (toPoint.z * tan) + 1f) * 0.5f * Screen.height);
	}
}
