using UnityEngine;

public class MuzzleFlashScript : MonoBehaviour
{
	//destroy almost immediately
	float lifetime = 0.075f;
	
	// Use this for initialization
	void Start ()
	{
	
	}
	
	// Update is called once per frame
	void Update ()
	{
		// Lasts 0.075 s, about 4 to 5 frames at 60 fps, then removes its whole GameObject.
		lifetime -= Time.deltaTime;
		if (lifetime <= 0) {
			Destroy (this.gameObject);
		}
	}

}
