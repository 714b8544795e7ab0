/*
 * Drives the runner hero. While the game is running, Update moves the CharacterController along x
 * at a constant speed, applies gravity and reads touches: a tap that begins in the left strip
 * while grounded queues a jump, and a tap in the right area raycasts from the camera and sends
 * CanFruitMove to objects tagged Fruit. Dead or Obstacle triggers and Enemy hits set MainsScript's
 * gameState to GameOver, after which Update eases the hero down to a point found by one downward
 * raycast. StopSpeed and ResumeSpeed freeze and restore both the movement speed and the jump and
 * run animation speeds.
 */
using UnityEngine;

public class ControllerScript : MonoBehaviour
{
	public float speed = 6.0f;
	public float jumpSpeed = 10.0f;
	public float gravity = 9.8f;

	//Stop Go Scripting
	float lastSpeed;
	float lastGravity;

	private Vector3 moveDirection = Vector3.zero;
	private CharacterController controller;
	private GameObject gameManager;
	private MainsScript mainScript;

	private int score;

	//fruit
	private Vector3 fruitPosition;

	//Character
	public Animation character;

	//Other variables
	private bool autoJump;

	//Controlls
	private Rect leftRect;
	private Rect rightRect;

	private Ray ray;
	private RaycastHit raycasthit;
	private RaycastHit rayHitGround;
	private Vector3 groundPoint;
	private bool fireRay;

	//Script & Other
	private GenerateScript generateScript;
	private Vector3 spawnpos;
	//Candy tutorial start the game with speed 0 and waiting for the right rect touch
	public bool candyTutorialStarted;

	//Estrellitas
	public GameObject starsGO;

	private bool isGrounded;

	void Start()
	{
		// Unity screen y starts at the bottom, so both rects cover the lower 80% of the height;
		// left is the first 20% of the width and right the next 70%, leaving the rightmost 10%
		// unused. On a 1000x500 screen: left is x 0–200, right x 200–900, both y 0–400.
		leftRect = new Rect(0f, 0f, Screen.width * 0.2f, Screen.height * 0.8f);
		rightRect = new Rect(Screen.width * 0.2f, 0f, Screen.width * 0.7f, Screen.height * 0.8f);

		controller = GetComponent<CharacterController>();
		gameManager = GameObject.Find ("GameManager");
		mainScript = gameManager.GetComponent<MainsScript>();

		//Character speed animations
		character.GetComponent<Animation>()["Jump01"].speed = 1.2f;
		character.GetComponent<Animation>()["Jump03"].speed = 1.4f;

		//Others
		autoJump = false;
		generateScript = gameManager.GetComponent<GenerateScript>();
	}

	void Update() {
		if (mainScript.gameState == GameState.GameRunning) {
			//Character moving
			moveDirection = new Vector3((1 * speed), moveDirection.y, 0);

			//Check the two touchs inside the Rect areas
			if (Input.touchCount < 3) { //May be less than 3
				foreach (Touch touch in Input.touches) {
					if (touch.phase == TouchPhase.Began) {
						if (leftRect.Contains (touch.position)) {
							// autoJump is set only while grounded, and Jump clears it, so one tap
							// gives one jump.
							if (controller.isGrounded) {
								autoJump = true;
							}
						}
						if (rightRect.Contains (touch.position)) {
							DestroyObjectOnTap(touch.position);
						}
					}
				}
			}

			if (autoJump) {
				Jump ();
			}

			// Gravity is subtracted every frame, grounded or not; after a jump sets y to
			// jumpSpeed, e.g. 10, it drops by about 0.16 per frame at 60 fps with gravity 9.8.
			moveDirection.y -= gravity * Time.smoothDeltaTime;
			controller.Move(moveDirection * Time.smoothDeltaTime);
		} else if (mainScript.gameState == GameState.GameOver) {
			// fireRay makes the downward raycast, reaching up to 30 units, run only once after the
			// game ends.
			if (!fireRay) {
				// With no ground in reach the hero stays where it is.
				groundPoint = transform.position;
				if (Physics.Raycast(transform.position, -Vector3.up, out rayHitGround, 30)) {
					groundPoint = rayHitGround.point;
				}
				fireRay = true;
			}
			// Each frame moves 7*deltaTime of the remaining gap, so the hero eases onto
			// groundPoint instead of snapping to it.
			transform.position = Vector3.Lerp (transform.position, groundPoint, 7f * Time.deltaTime);
		}
	}
		
	void OnTriggerEnter(Collider _collider) {
		if (_collider.CompareTag ("Dead")) {
			mainScript.gameState = GameState.GameOver;
			// With fireRay still false, the GameOver branch of Update replaces this position with
			// the raycast hit on the next frame.
			groundPoint = transform.position;
		}
		if (_collider.CompareTag ("Obstacle")) {
			mainScript.gameState = GameState.GameOver;
			//Poppy Fall Animation
			PlayDeathAnimations();
		}
	}

	void OnControllerColliderHit(ControllerColliderHit colliderHit) {
		//Player touchs the ENEMY
		if (colliderHit.collider.gameObject.tag == "Enemy") {
			//Poppy Fall Animation
			PlayDeathAnimations();
			mainScript.gameState = GameState.GameOver;
			//Enemy Laugh Animation
			colliderHit.transform.parent.gameObject.GetComponent<EnemyBehaviourScript>().EnemyOverkillAnimation();
		}

		//Player touchs the top of the ENEMY
		if (colliderHit.collider.gameObject.tag == "EnemyTop") {
			// Stomping plays the enemy's death clip, destroys only the hit collider's object and
			// sets autoJump, so the hero bounces on the next Update.
			colliderHit.transform.parent.gameObject.GetComponent<EnemyBehaviourScript> ().DeathAnimation ();
			Destroy (colliderHit.gameObject);
			autoJump = true;
		}

		//Detect first Ground collision
		if (!isGrounded && colliderHit.collider.name.Equals ("Ground")) {
			//set the animation of Ground only one time, to avoid call it permanently
			PlayRunAnimations();
			isGrounded = true;
		}
	}

	void PlayJumpAnimations() {
		// The int form of Random.Range excludes 3, giving 0, 1 or 2 for the three jump clips.
		int jumpRand = Random.Range (0, 3);
		isGrounded = false;
		if (jumpRand == 0) {
			character.GetComponent<Animation>().CrossFade("Jump01", 0.4f);
		} else if (jumpRand == 1) {
			character.GetComponent<Animation>().CrossFade("Jump02", 0.4f);
		} else {
			character.GetComponent<Animation>().CrossFade("Jump03");
		}
	}

	public void PlayDeathAnimations() {
		character.GetComponent<Animation>().CrossFade("Death");
		starsGO.SetActive(true);
	}

	public void PlayRunAnimations() {
		character.GetComponent<Animation>().CrossFade("Run");
	}

	void DestroyGameObject(GameObject _go) {
		//Destroying the gameobject
		Destroy(_go);
	}

	//Automatic Controls
	void Controls(bool isLeftActive, bool isRightActive) {
		//Check the two touchs inside the Rect areas
		if (Input.touchCount < 3) { //May be less than 3
			foreach (Touch touch in Input.touches) {
				if (touch.phase == TouchPhase.Began) {
					if (isLeftActive && leftRect.Contains (touch.position) && controller.isGrounded) {
						// speed is exactly 0 after StopSpeed, so the first qualifying left tap
						// resumes movement; on the right side resuming also needs
						// candyTutorialStarted.
						if (speed == 0) {
							ResumeSpeed();
						}
						autoJump = true;
					}
					if (isRightActive && rightRect.Contains (touch.position)) {
						if (speed == 0 && candyTutorialStarted) {
							ResumeSpeed();
						}
						DestroyObjectOnTap (touch.position);
					}
				}
			}
		}
	}

	void Jump() {
		moveDirection.y = jumpSpeed;
		PlayJumpAnimations();
		autoJump = false;
	}

	void DestroyObjectOnTap(Vector2 tapPosition) {
		ray = Camera.main.ScreenPointToRay (tapPosition);
		if (Physics.Raycast (ray, out raycasthit, 1000)) {
			GameObject gotDestroyed = raycasthit.collider.transform.gameObject;
			if (gotDestroyed.CompareTag ("Fruit")) {
				gotDestroyed.SendMessage ("CanFruitMove", 20.0f);
			}
		}
	}

	//Stop Go Scripting
	public void SaveLastAnimationSpeed() {
		// Freezes the four clips by setting their speed to 0; LoadLastAnimationSpeed brings back
		// fixed values, not stored ones.
		character ["Jump01"].speed = 0f;
		character ["Jump02"].speed = 0f;
		character ["Jump03"].speed = 0f;
		character ["Run"].speed = 0f;
	}
		
	public void LoadLastAnimationSpeed() {
		character ["Jump01"].speed = 1.2f;
		character ["Jump02"].speed = 1.0f;
		character ["Jump03"].speed = 1.4f;
		character ["Run"].speed = 1.0f;
	}

	public void StopSpeed() {
		// Calling StopSpeed twice in a row stores 0 in lastSpeed, after which ResumeSpeed restores
		// a speed of 0.
		lastSpeed = speed;
		speed = 0;
		SaveLastAnimationSpeed ();
	}

	private void ResumeSpeed() {
		speed = lastSpeed;
		LoadLastAnimationSpeed ();
	}
}
