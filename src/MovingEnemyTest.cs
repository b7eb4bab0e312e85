using UnityEngine;

/// <summary>
/// Lives on a child of the moving object. Facing, movement, the collider and all raycasts use the
/// parent transform.
/// </summary>
public class MovingEnemyTest : MonoBehaviour
{
	//enemy visible audio when player sees me
	public AudioClip sndSeePlayer;

	public AudioClip sndAttack;

	public AudioClip sndPain;

	public AudioClip sndDie;

	public GameObject ammoDrop;

	public GameObject muzzleFlash;

	public GameObject bulletHit;

	Transform movementTransform;
	Animator myAnimator;
	GameObject thePlayer;
	AudioSource myAudio;

	bool hasSeenPlayer = false;
	bool dead = false;

	float shotRange = 20.0f;

	// Max distance for the attack animation to take place
	float attackRange = 10.0f;

	// max view distance until you see the player (the bigger this is, the wider area they can see
	float sightRange = 20.0f;

	// How often enemy taken next attack (also lower value = enemy attack speed increase)
	float attackDelay = 0.8f;
	float defaultAttackDelay = 0.9f;

	int health = 10;

	float movementStepSize = 0.01f;
	
	// Use this for initialization
	void Start ()
	{
		movementTransform = this.gameObject.transform.parent;
		myAnimator = this.gameObject.GetComponent<Animator> ();
		if (!myAnimator) {
			Debug.LogError ("Cannot find animator!");
		}

		myAudio = this.gameObject.GetComponent<AudioSource> ();
		if (!myAudio) {
			Debug.LogError ("Cannot find audio source!");
		}

		thePlayer = GameObject.FindGameObjectWithTag ("Player");
		if (!thePlayer) {
			Debug.Log ("Cannot find player!");
		}

		// Overriding model settings because it's facing backwards, but looks right after offsetting
		// this is because the parent transform is flipped
		Vector3 newScale = this.transform.localScale;
		// Flipping x and turning 180 degrees cancels the parent's reversed facing so the model
		// shows the right way round.
		newScale.x *= -1;
		this.transform.localScale = newScale;

		Quaternion newRotation = Quaternion.Euler (0, 180, 0);
		this.transform.localRotation = newRotation;
	}
	
	// Update is called once per frame
	void Update ()
	{
		// Make the enemy always face towards the camera
		Vector3 newLook = Camera.main.transform.position;
		// Keeping the target at the parent's own height makes the enemy only turn, never tilt.
		newLook.y = movementTransform.position.y;
		movementTransform.LookAt (newLook, Vector3.up);
		
		if (!dead) {
			//enemy ai
			//if player gets close plus enemy make sure has line of sight
			//raycast on enemy to find player
			RaycastHit hit;
			Vector3 direction = thePlayer.transform.position - movementTransform.position;
			// The enemy reacts only when the ray's first hit is the Player and the player is
			// flagged visible. Otherwise animator states are left as they were.
			if (Physics.Raycast (movementTransform.position, direction.normalized, out hit) && hit.collider.gameObject.CompareTag ("Player") && thePlayer.GetComponent<PlayerInteractionScript> ().isVisibleToEnemies ()) {
				if (Vector3.Distance (thePlayer.transform.position, movementTransform.position) <= sightRange) {
					if (!hasSeenPlayer) {
						hasSeenPlayer = true;
						//player audio indicating enemy spotted me
						myAudio.clip = sndSeePlayer;
						myAudio.Play ();
					}
					// Play attack animation if close enough
					if (Vector3.Distance (thePlayer.transform.position, movementTransform.position) <= attackRange) {
						// The timer counts only while in attack range. The first attack comes
						// after 0.8 s, and later ones every 0.9 s.
						attackDelay -= Time.deltaTime;
						if (attackDelay <= 0) {
							Debug.Log ("Attack!");
							attackDelay = defaultAttackDelay;
							// This only starts the animation. Its animation event calls attack(),
							// which fires the shot.
							myAnimator.SetBool ("attack", true);
							myAnimator.SetBool ("walk", false);
						} else {
							myAnimator.SetBool ("attack", false);
							myAnimator.SetBool ("walk", false);
						}
					} else {
						//keep player at the same height
						Vector3 adjustedPlayerPosition = thePlayer.transform.position;
						adjustedPlayerPosition.y = movementTransform.position.y;
						// Lerp by 0.01 closes 1% of the remaining gap each frame, so speed depends
						// on distance and frame rate. From 15 units away, a frame moves 0.15.
						movementTransform.position = Vector3.Lerp (movementTransform.position, adjustedPlayerPosition, movementStepSize);
						myAnimator.SetBool ("walk", true);
					}
				} else {
					// No need to walk if player is not in range
					myAnimator.SetBool ("walk", false);
				}
			}
		}
		
		// Debug keys drive the animator directly, even while dead.
		if (Input.GetKeyUp (KeyCode.T)) {
			myAnimator.SetBool ("attack", false);
		}
		if (Input.GetKeyDown (KeyCode.T)) {
			myAnimator.SetBool ("attack", true);
		}
		if (Input.GetKeyDown (KeyCode.H)) {
			myAnimator.SetBool ("hurt", true);
		}
		if (Input.GetKeyUp (KeyCode.H)) {
			myAnimator.SetBool ("hurt", false);
		}
		if (Input.GetKeyUp (KeyCode.K)) {
			myAnimator.SetBool ("die", true);
		}
	}

	//called by animation event
	public void attack ()
	{
		hasSeenPlayer = true;
		//player audio
		myAudio.clip = sndAttack;
		myAudio.Play ();
		// The child is turned 180 degrees, so the negated forward places the flash one unit along
		// the parent's facing.
		Instantiate (muzzleFlash, movementTransform.position + (transform.forward * -1), movementTransform.rotation);
		//attack player using raycast
		processShot ();
	}

	//called by animation event
	public void hurt ()
	{
		myAudio.clip = sndPain;
		myAudio.Play ();
		// Clears hurt so the animation is not re-entered.
		myAnimator.SetBool ("hurt", false);
	}
	//called by animation event
	public void die ()
	{
		// The guard makes the sound, collider change and ammo drop happen once even if the event
		// repeats.
		if (!dead) {
			dead = true;

			// Disabling the parent's collider lets sight and shot rays pass through the corpse.
			movementTransform.gameObject.collider.enabled = false;

			myAudio.clip = sndDie;
			myAudio.Play ();

			Instantiate (ammoDrop, movementTransform.position, this.transform.rotation);
		}
	}

	public void doDamage (int amount)
	{
		// With 10 health and 5 damage per enemy shot, two hits kill.
		health -= amount;
		if (health > 0) {
			myAnimator.SetBool ("hurt", true);
		} else {
			myAnimator.SetBool ("hurt", true);
			myAnimator.SetBool ("die", true);
		}
	}

	void processShot ()
	{
		// Fires along the parent's facing, which Update turns toward the main camera, up to
		// shotRange (20 units).
		Vector3 shotDirection = movementTransform.TransformDirection (Vector3.forward);//move forward
		RaycastHit shotHit;
		if (Physics.Raycast (movementTransform.position, shotDirection, out shotHit, shotRange)) {
			if (shotHit.transform.gameObject.CompareTag ("Player")) {
				Debug.Log ("Enemy Hit Player");
				shotHit.transform.gameObject.GetComponent<PlayerInteractionScript> ().doDamage (5);
			}
			if (shotHit.transform.gameObject.CompareTag ("Enemy")) {
				Debug.Log ("Enemy Hit Enemy");
				shotHit.transform.gameObject.GetComponentInChildren<MovingEnemyTest> ().doDamage (5);
			} else if (shotHit.transform.gameObject.CompareTag ("Wall")) {
				Debug.Log ("Enemy Hit Wall");
				Instantiate (bulletHit, shotHit.point, Quaternion.FromToRotation (Vector3.up, shotHit.normal));
			}
		
		}
		Debug.DrawRay (movementTransform.position, shotDirection * 10, Color.green);
	}


}
