/*
 * Runs the player's shotgun. A click with ammo only sets the Animator's shoot flag; shoot then
 * uses the ammo, plays the sound, casts eight rays and starts the recoil, and it clears that flag.
 * A click with no ammo plays a dry click instead. Two countdowns set the pace: shotRepeatCounter
 * controls when canShoot comes back, and reloadCooldownCounter controls when reload may add one
 * shell. Each frame, Update moves the player's CharacterController by the recoil vector, which
 * shrinks over time. disableWeapon hides the sprite and blocks further clicks.
 */
using UnityEngine;

public class PlayerWeaponScript : MonoBehaviour {

	public AudioClip sndShoot, sndReload, sndDeadMansClick, sndInsertShell;
	/// <summary>
	/// Prefabs: one flash is spawned per shot and one hit mark per ray that strikes a wall.
	/// </summary>
	public GameObject muzzleFlash, bulletHit;

	//properties
	bool canShoot = true;
	float shotRange = 32.0f;
	float shotRepeatDelay = 0.9f;
	float shotRepeatDelayNoAmmo = 0.25f;
	float reloadRepeatCooldown = 0.25f;
	/// <summary>
	/// After a shot, reload is blocked for 1.2 seconds, while consecutive shells need only 0.25
	/// seconds.
	/// </summary>
	float reloadPostShotCooldown = 1.2f;

	/// <summary>
	/// The weapon starts with a single shell loaded.
	/// </summary>
	int ammo = 1;

	bool weaponEnabled = true;

	Vector3 recoil = Vector3.zero;
	float maxRecoil = 0.25f;
	float minRecoil = 0.1f;
	/// <summary>
	/// Lerp fraction applied each frame, so recoil keeps 75% of its length from one frame to the
	/// next.
	/// </summary>
	float recoilDecay = 0.25f;

	//internal properties
	Animator myAnimator;
	AudioSource myAudio;
	SpriteRenderer mySpriteRenderer;

	float shotRepeatCounter;
	float reloadCooldownCounter;

	GameObject thePlayer;

	// Use this for initialization
	void Start () {
	
		//find references
		myAnimator = gameObject.GetComponent<Animator> ();
		
		if (myAnimator == null) {
			Debug.LogError("Cannot find Animator!");
		}

		//find references
		myAudio = gameObject.GetComponent<AudioSource> ();
		
		if (myAudio == null) {
			Debug.LogError("Cannot find audio source!");
		}

		//find references
		mySpriteRenderer = gameObject.GetComponent<SpriteRenderer> ();

		if (mySpriteRenderer == null) {
			Debug.LogError("Cannot find sprite renderer!");
		}

		//references
		thePlayer = GameObject.FindGameObjectWithTag ("Player");

		if (thePlayer == null) {
			Debug.LogError("Cannot find the player!");
		}else{
			if(thePlayer.GetComponent<CharacterController>() == null){
				Debug.LogError("Player is missing Character Controller!");
			}
		}

		//begin hidden
		Screen.showCursor = false;
		
		// canShoot already starts true, so the first click can fire right away.
		shotRepeatCounter = shotRepeatDelay;

	}
	
	// Update is called once per frame
	void Update () {
	
		//counter
		reloadCooldownCounter -= Time.deltaTime;

		//count down
		shotRepeatCounter -= Time.deltaTime;

		// Needs both the delay to have passed and the button to be up.
		if (shotRepeatCounter <= 0 && !Input.GetMouseButton (0)) {
			canShoot = true;
		}

		//shoot
		if (Input.GetMouseButtonDown (0) && weaponEnabled && !GameOptionsManagerScript.instance.shouldIgnoreNextClick()) {
		
			if(ammo > 0){

				if (canShoot) {

					canShoot = false;
					shotRepeatCounter = shotRepeatDelay;
					reloadCooldownCounter = reloadPostShotCooldown;

					myAnimator.SetBool("shoot", true);

				}

			}else{
				
				// The dry click only plays when the audio source is silent.
				if(!myAudio.isPlaying && canShoot){

					//shoot, but without actually making a shot happen
					canShoot = false;
					reloadCooldownCounter = reloadRepeatCooldown;
					shotRepeatCounter = shotRepeatDelayNoAmmo;

					//noise
					myAudio.clip = sndDeadMansClick;
					myAudio.Play();

				}

			}

		}

		//update recoil
		if (recoil.magnitude > 0) {

			// Moving through the CharacterController lets collisions stop the recoil.
			thePlayer.GetComponent<CharacterController>().Move(recoil);
			recoil = Vector3.Lerp(recoil, Vector3.zero, recoilDecay);

		}

	}

	public void shoot(){
	
		//flash
		Instantiate (muzzleFlash, transform.position, transform.rotation);

		//sound
		myAudio.clip = sndShoot;
		myAudio.Play ();

		//change state
		ammo--;

		//stop animating
		myAnimator.SetBool ("shoot", false);

		//process the actual shot
		processShot ();

		//recoil
		recoil = -gameObject.transform.forward.normalized * Random.Range(minRecoil, maxRecoil);
	
	}

	void processShot(){
	
		//aim
		Vector3 rayDirection = transform.TransformDirection (Vector3.forward);
		RaycastHit hit;

		//spread
		float shotSpread = 0.5f;

		//shot
		for (int traces = 0; traces < 8; traces++) {

			//reset origin
			Vector3 shotOrigin = transform.position;

			//offset accordingly
			shotOrigin.x += Random.Range(-shotSpread, shotSpread);
			shotOrigin.y += Random.Range(-shotSpread, shotSpread);
			shotOrigin.z += Random.Range(-shotSpread, shotSpread);

			//cast
			if (Physics.Raycast (shotOrigin, rayDirection, out hit, shotRange)) {

				//enemy shot
				if (hit.transform.gameObject.CompareTag ("Enemy")) {

					Debug.Log ("Hit Enemy");

					//damage
					hit.transform.gameObject.GetComponentInChildren<MovingEnemyTest> ().doDamage (5);

				} else if (hit.transform.gameObject.CompareTag ("Wall")) {

					//wall shot
					Instantiate (bulletHit, hit.point, Quaternion.FromToRotation (Vector3.up, hit.normal));

				}

			}

		}
	
	}

	public void disableWeapon(){

		//disable
		mySpriteRenderer.enabled = false;
		// This blocks only clicks in Update; reload and addAmmo still work.
		weaponEnabled = false;

	}

	public int getAmmoCount(){
		return ammo;
	}

	public void addAmmo(int amount){
		ammo += amount;
	}

	public void reload(){
		if(reloadCooldownCounter <= 0){

			// Each call adds one shell and then waits 0.25 seconds before the next.
			reloadCooldownCounter = reloadRepeatCooldown;

			//sound
			myAudio.clip = sndInsertShell;
			myAudio.Play();

			ammo += 1;
		}
	}

}
