using UnityEngine;
using UnityEngine.UI;
using System.Collections;

/// <summary>
/// Coin that pops out with a random upward and sideways push and can be collected once by clicking
/// it.
/// </summary>
public class CoinScript : MonoBehaviour {
	private bool touchesFloor;

	public float thrust;
	public ParticleSystem coinGlowFX;
	private int randomDir;
	private float randomDirForce;
	public GameObject moneySignPrefab;
	private bool coinCollected;

	private Light glowPointLight;

	/// <summary>
	/// Forces are applied in Awake so the coin is already flying on its first physics step.
	/// </summary>
	void Awake() {
		//Buscamos el light de glow point dentro de la moneda
		glowPointLight = transform.GetChild(1).GetComponent<Light>();
		//The coins will be thrown towards up and left/right
		thrust = Random.Range(2000, 3000);
		GetComponent<Rigidbody>().AddForce(Vector3.up * thrust);
		RandomDirection();
	}

	/// <summary>
	/// coinCollected guards the counters so a second click during the 3 second fade cannot count
	/// the coin twice.
	/// </summary>
	void OnMouseDown() {
		if (!coinCollected) {
			if (gameObject != null) {
				//Aumentamos la cantidad de monedas recogidas
				SpawnUnitsScript.coinsCollected++;
				//Disminuimos la cantidad de monedas basándonos en las spawneadas
				FightModeScript.spawnedCoins--;

				//Reproducimos el sonido de recoger moneda
				GameObject.Find("CoinSFX_GO").GetComponent<AudioSource>().Play();
				//Instanciamos el símbolo del dinero
				Instantiate(moneySignPrefab, transform.position, Quaternion.identity);
				//Desactivamos la malla de la moneda
				GetComponent<MeshRenderer>().enabled = false;
				//Desactivamos el componente light dentro de GlowPointLight para apagar el glow de la moneda
				glowPointLight.enabled = false;
				//si existiera, destruimos el particle system GlowPointGeneral
				if (coinGlowFX != null) {
					Destroy(coinGlowFX.gameObject);
				}

				//Borramos la moneda pasados 3 segundos
				//Delete this coin after 3 seconds
				StartCoroutine(DestroyAfterTime());
			}
			// Set after the block so even a skipped collection locks out later clicks.
			coinCollected = true;
		}
	}

	/// <summary>
	/// The coin object is kept hidden for 3 seconds before removal.
	/// </summary>
	IEnumerator DestroyAfterTime() {
		yield return new WaitForSeconds(3f);
		//destruimos la moneda tras 3 segundos
		//Destroying the money gameobject
		Destroy(gameObject);
	}

	void RandomDirectionForce() {
		//picks a random distance between these two integers
		randomDirForce = Random.Range (100, 500);
	}

	/// <summary>
	/// Values 1 to 4 pick one of four diagonals: forward or back along the coin's own axis,
	/// combined with world right or left.
	/// </summary>
	void RandomDirection() {
		RandomDirectionForce ();
		//picks a random integer between these two integers (5 is not inclusive)
		randomDir = Random.Range (1, 5);
		// randomDirForce is set first, so every branch pushes with the same 100 to 499 strength.
		switch (randomDir) {
			case 1:
				//Adding force to an object to direct it to the right
				GetComponent<Rigidbody> ().AddForce (transform.forward * randomDirForce);
				//Adding an extra force if you want it turning to a direction
				GetComponent<Rigidbody> ().AddForce (Vector3.right * randomDirForce);
			break;
			case 2:
				//Adding force to an object to direct it to the left
				GetComponent<Rigidbody> ().AddForce (transform.forward * -1 * randomDirForce);
				//Adding an extra force if you want it turning to a direction
				GetComponent<Rigidbody> ().AddForce (Vector3.right * randomDirForce);
			break;
			case 3:
				//Adding force to an object to direct it to the right
				GetComponent<Rigidbody> ().AddForce (transform.forward * randomDirForce);
				//Adding an extra force if you want it turning to a direction
				GetComponent<Rigidbody> ().AddForce (Vector3.left * randomDirForce);
			break;
			case 4:
				//Adding force to an object to direct it to the right
				GetComponent<Rigidbody> ().AddForce (transform.forward * -1 * randomDirForce);
				//Adding an extra force if you want it turning to a direction
				GetComponent<Rigidbody> ().AddForce (Vector3.left * randomDirForce);
			break;
		}
	}

}
