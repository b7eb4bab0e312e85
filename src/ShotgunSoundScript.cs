using UnityEngine;

/// <summary>
/// One-shot sound object that destroys itself once its clip stops playing.
/// </summary>
public class ShotgunSoundScript : MonoBehaviour {

	public AudioClip sndShotgun;

	AudioSource myAudio;
	/// <summary>
	/// Set only after Play, so Update cannot destroy the object before the sound starts.
	/// </summary>
	bool initiated;

	// Use this for initialization
	void Start () {
	
		//find audio
		myAudio = gameObject.GetComponent<AudioSource> ();
		
		if (myAudio == null) {
			Debug.LogError("Cannot find audio source!");
		}
			
		//play
		myAudio.clip = sndShotgun;
		myAudio.Play();

		initiated = true;

	}
	
	// Update is called once per frame
	void Update () {
	
		//check for done
		if (initiated && !myAudio.isPlaying) {
		
			//done!
			Destroy(gameObject);

		}

	}

}
