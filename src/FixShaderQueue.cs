using UnityEngine;

public class FixShaderQueue : MonoBehaviour {

	public int AddQueue = 1;

	// Use this for initialization
	void Start () {
	// Changes the shared material, so every renderer using that material has its queue raised.
	if (GetComponent<Renderer>() != null)
		GetComponent<Renderer>().sharedMaterial.renderQueue += AddQueue;
		else Invoke("SetProjectorQueue", 0.1f);
	}
	
	void SetProjectorQueue()
	{
	GetComponent<Projector>().material.renderQueue += AddQueue;
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
