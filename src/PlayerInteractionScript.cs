/*
 * Tracks the player's health, pain state, visibility to enemies and a pending interaction message,
 * and passes pickups, damage and key presses on to the weapon, the HUD and the audio source. Awake
 * looks up the tagged weapon and HUD objects and this object's AudioSource, and the later methods
 * use those references. Each hit starts a timed pain state that Update counts down. Health at or
 * below zero calls die, which sets the dead flag and turns off the weapon. Other scripts read this
 * state through the getters and queue a message with setInteraction; doInteraction shows it once
 * and then clears it.
 */
using UnityEngine;

public class PlayerInteractionScript : MonoBehaviour {

	//properties
	int health = 100;
	/// <summary>
	/// Seconds the pain state lasts after a hit; doDamage copies it into painCounter.
	/// </summary>
	float painDuration = 1.0f;
	/// <summary>
	/// An empty string means nothing is pending; doInteraction tests against string.Empty.
	/// </summary>
	string currentInteractionMessage = string.Empty;
	/// <summary>
	/// Toggled with V and read by other scripts through isVisibleToEnemies.
	/// </summary>
	bool visibleToEnemies = true;

	public AudioClip sndAmmoGet, sndHealthGet, sndPlayerHurt, sndPlayerDeath;

	//internal properties
	GameObject playerWeapon;
	GameObject HUD;
	AudioSource myAudio;
	bool inPain;
	float painCounter;

	bool dead;
	/// <summary>
	/// Toggled with G; while it is set, doDamage ignores every hit.
	/// </summary>
	bool invulnerable;

	// Use this for initialization
	void Awake () {
	
		//find player weapon
		playerWeapon = GameObject.FindGameObjectWithTag ("PlayerWeapon");

		if (playerWeapon == null) {
			Debug.LogError("Cannot find player weapon!");
		}

		//find HUD
		HUD = GameObject.FindGameObjectWithTag ("HUD");
		
		if (HUD == null) {
			Debug.LogError("Cannot find HUD!");
		}

		//find audio
		myAudio = gameObject.GetComponent<AudioSource> ();

		if (myAudio == null) {
			Debug.LogError ("Cannot find audio source!");
		}

	}

	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
		//count down pain
		if (inPain) {
			// Uses deltaTime so the pain lasts the same time at any frame rate: a hit sets 1.0,
			// and at 60 frames per second it runs out after about 60 frames.
			painCounter -= Time.deltaTime;
			if(painCounter <= 0){
				inPain = false;
			}
		}

		if (Input.GetKeyDown (KeyCode.O)) {
			doDamage(10);
		}

		if (Input.GetKeyDown (KeyCode.V)) {
			visibleToEnemies = !visibleToEnemies;
			HUD.GetComponent<HUDScript>().addHUDMessage("Visible = " + visibleToEnemies);
		}

		if (Input.GetKeyDown (KeyCode.G)) {
			invulnerable = !invulnerable;
			HUD.GetComponent<HUDScript>().addHUDMessage("Invulnerable = " + invulnerable);
		}

		if (Input.GetKeyDown (KeyCode.C)) {
			playerWeapon.GetComponent<PlayerWeaponScript>().addAmmo(10);
			HUD.GetComponent<HUDScript>().addHUDMessage("Ammo +10");
		}

		if (Input.GetKeyDown (KeyCode.R)) {
			playerWeapon.GetComponent<PlayerWeaponScript>().reload();
		}
		
		// E and Space both trigger the same interaction.
		if (Input.GetKeyDown (KeyCode.E) || Input.GetKeyDown (KeyCode.Space)) {
			doInteraction();
		}

		//quit
		if (Input.GetKeyDown (KeyCode.Escape)) {
			// Frees the cursor before quitting.
			Screen.lockCursor = false;
			Application.Quit();
		}
	}

	void OnTriggerEnter(Collider other) {
	
		// Colliders without either pickup tag are ignored.
		if (other.gameObject.CompareTag ("AmmoPickup")) {
		
			//add ammo from pickup
			playerWeapon.GetComponent<PlayerWeaponScript>().addAmmo(other.gameObject.GetComponent<AmmoPickupScript>().getAmmoAmount());

			//message
			HUD.GetComponent<HUDScript>().addHUDMessage("AMMO GET!");

			//noise
			myAudio.clip = sndAmmoGet;
			// All player sounds share one AudioSource, so setting a new clip cuts off any sound
			// that is still playing.
			myAudio.Play();

			//destroy
			Destroy(other.gameObject);

		}else if(other.gameObject.CompareTag("HealthPickup")){
		
			//add to health
			health += other.gameObject.GetComponent<HealthPickupScript>().getHealthAmount();

			//message
			HUD.GetComponent<HUDScript>().addHUDMessage("HEALTH GET!");

			//noise
			myAudio.clip = sndHealthGet;
			myAudio.Play();

			//destroy
			Destroy(other.gameObject);

		}
	
	}

	public int getHealth(){
		return health;
	}

	public void doDamage(int amount){

		//you can't hurt me, I'm dead!
		if (!dead && !invulnerable) {

			//noise
			myAudio.clip = sndPlayerHurt;
			myAudio.Play();

			//subtract
			health -= amount;
		
			//pain
			inPain = true;
			// Each hit restarts the full pain time rather than adding to it.
			painCounter = painDuration;
		
			//check for death
			if(health <= 0){
				// Example: with 5 health, a hit of 10 leaves -5, which triggers death.
				die ();
			}
		
		}
	
	}

	public bool isInPain(){
		return inPain;
	}

	public bool isDead(){
		return dead;
	}

	void die(){
		
		//just stop
		dead = true;

		//noise
		myAudio.clip = sndPlayerDeath;
		myAudio.Play ();

		//disable weapon
		playerWeapon.GetComponent<PlayerWeaponScript> ().disableWeapon ();
		
	}

	public bool isVisibleToEnemies(){

		return visibleToEnemies;

	}

	void doInteraction(){

		//any message?
		if (currentInteractionMessage != string.Empty) {
			
			HUD.GetComponent<HUDScript>().addHUDMessage(currentInteractionMessage);
			// Cleared so a second press shows nothing until setInteraction is called again.
			currentInteractionMessage = string.Empty;

		}

	}

	public void setInteraction(string newInteraction){

		currentInteractionMessage = newInteraction;

	}

}
