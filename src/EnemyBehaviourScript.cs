/*
 * Moves an enemy along x with a CharacterController once a camera has seen it and the game is
 * running. Start picks one of three types at random: Towards faces forward and moves toward -x,
 * Away turns 180 degrees and moves toward +x, and PingPong turns around between two x limits. The
 * hero calls DeathAnimation and EnemyOverkillAnimation, which rely on animationClipArr holding at
 * least four clips.
 */
using UnityEngine;
using System.Collections;

public class EnemyBehaviourScript : MonoBehaviour
{
	public float speed = 6.0f;
	public float gravity = 9.8f;
	public enum EnemyType
	{
		Towards = 0, Away = 1, PingPong = 2
	};
	GameObject gameManager;
	MainsScript mainScript;

	public bool isvisible;
	public Animation character;
	public AnimationClip[] animationClipArr;
	CharacterController controller;

	private Vector3 moveDirection = Vector3.back;
	public EnemyType enemyType;

	int direction;
	public float maxPosX = 6.0f;
	public float minPosX = -8.0f;
	public float angularSpeed = 5f;
	Quaternion newRotation;
	Vector3 startPos;

	void Start()
	{
		gameManager = GameObject.Find("GameManager");
		controller = GetComponent<CharacterController>();
		mainScript = gameManager.GetComponent<MainsScript>();

		// The int form of Random.Range excludes 3, so each of the three EnemyType values can come
		// up.
		enemyType = (EnemyType)Random.Range(0, 3);
		newRotation = transform.rotation;
		startPos = transform.position;
		// The limits become absolute here: with defaults 6 and -8 and a start x of 10, the enemy
		// turns at 16 and at 2.
		maxPosX = maxPosX + startPos.x;
		minPosX = minPosX + startPos.x;

		if (TypeOfEnemy() == 0)
		{
			transform.rotation = Quaternion.identity;
			direction = -1;
		}
		else if (TypeOfEnemy() == 1)
		{
			transform.rotation = Quaternion.Euler(0, 180, 0);
			direction = 1;
		} else {
			// PingPong starts toward -x only when its y rotation is exactly 0; any other angle
			// sends it toward +x.
			direction = transform.eulerAngles.y == 0 ? -1 : 1;
		}
	}
	void Update()
	{
		if (isvisible && mainScript.gameState == GameState.GameRunning) {
			character.GetComponent<Animation>()[character.GetComponent<Animation>().clip.name].speed = 1f;

			if (controller.isGrounded)
			{
				// x velocity is rebuilt only while grounded, so in the air the last x velocity is
				// kept.
				moveDirection = new Vector3((direction * speed), moveDirection.y, 0);

				if (TypeOfEnemy() == 2)
				{
					if (transform.position.x <= minPosX)
					{
						newRotation = Quaternion.Euler(0, 180, 0);
						direction = 1;
					}
					if (transform.position.x >= maxPosX)
					{
						newRotation = Quaternion.Euler(0, 0, 0);
						direction = -1;
					}
					// direction flips at the limit at once, while Slerp turns the model toward
					// newRotation over several frames.
					transform.rotation = Quaternion.Slerp(transform.rotation, newRotation, angularSpeed * Time.deltaTime);
				}
				Vector3 newPos = transform.position;
				newPos.z = startPos.z;
				transform.position = newPos;
			}
			moveDirection.y -= gravity * Time.smoothDeltaTime;
			controller.Move(moveDirection * Time.smoothDeltaTime);
		} else if ((isvisible && mainScript.gameState == GameState.GamePaused) || mainScript.gameState == GameState.GameOver) {
			character.GetComponent<Animation>()[character.GetComponent<Animation>().clip.name].speed = 0f;
		}
	}

	void OnBecameVisible()
	{
		if (!isvisible)
		{
			PlayEnemyAnimations();
			isvisible = true;
		}
	}
	void OnBecameInvisible()
	{
		// PingPong enemies survive off screen; the other two types are destroyed once they leave
		// view after having been seen.
		if (isvisible && TypeOfEnemy() < 2)
		{
			Destroy(gameObject);
		}
	}

	void PlayEnemyAnimations()
	{
		character.GetComponent<Animation>().Play(animationClipArr[0].name);
	}

	public void DeathAnimation ()
	{
		character.GetComponent<Animation>().CrossFade(animationClipArr[2].name);
	}

	public void EnemyOverkillAnimation()
	{
		character.GetComponent<Animation>().CrossFade(animationClipArr[1].name);
		// After the overkill clip's length has passed, the fourth clip is crossfaded in.
		StartCoroutine (LaughAnimdelay (animationClipArr [1].length));
	}

	IEnumerator LaughAnimdelay(float delay)
	{
		yield return new WaitForSeconds (delay);
		character.GetComponent<Animation> ().CrossFade (animationClipArr [3].name);
	}

	public int TypeOfEnemy()
	{
		return ((int)enemyType);
	}

	void OnTriggerEnter(Collider _collider) {
		if (_collider.CompareTag ("Dead")) {
			Destroy (gameObject);
		}
	}
}
