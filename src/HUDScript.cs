/*
 * Draws the player's heads-up display with Unity's immediate-mode GUI: ammo and health labels,
 * corner backdrop textures, a centred crosshair, a fading message area, a pain overlay and, once
 * the player is dead, a red game-over screen with a restart button. Awake finds the player and
 * weapon by tag. Update advances the timers and alphas that OnGUI then reads, so the fades follow
 * frame timing. Other code pushes text in through addHUDMessage.
 */
using UnityEngine;

public class HUDScript : MonoBehaviour
{
	public bool showHUD = true;

	float hudScale = 1.0f;
	/// <summary>
	/// Shrinks the crosshair texture; a 64x64 texture is drawn 16x16 and centred by subtracting
	/// half that size from the screen midpoint.
	/// </summary>
	float crosshairScale = 0.25f;
	public Texture2D hudTexHealth;
	public Texture2D hudTexAmmo;
	public Texture2D crosshairTex;
	public Texture2D painTex;
	public Texture2D gameOverTex;

	GameObject playerWeapon;
	GameObject thePlayer;

	string HUDMessage = string.Empty;
	float HUDMessageAlpha = 1.0f;
	float HUDMessageTimeout = 3.0f;
	bool showHUDMessage = false;
	float timeSinceLastHUDMessage = 0.0f;

	float painAlpha = 1.0f;
	bool showPain = false;

	float HUDAlpha = 0.8f;

	float redDeadAlpha = 0.0f;
	
	// Use this for initialization
	void Awake ()
	{
		playerWeapon = GameObject.FindGameObjectWithTag ("PlayerWeapon");
		if (!playerWeapon) {
			Debug.LogError ("Cannot find player weapon!");
		} else {
			// FindGameObjectWithTag returns only one match, so duplicates are reported because
			// ammo would be read from whichever object was returned.
			GameObject[] weaponObjects = GameObject.FindGameObjectsWithTag ("PlayerWeapon");
			if (weaponObjects.Length > 1) {
				Debug.LogError ("Found " + weaponObjects.Length + " objects with PlayerWeapon tag");
			}
		}

		thePlayer = GameObject.FindGameObjectWithTag ("Player");
		if (!thePlayer) {
			Debug.LogError ("Cannot find player!");
		}
	}

	// Use this for initialization
	void Start ()
	{
		
	}

	// Update is called once per frame
	void Update ()
	{
		timeSinceLastHUDMessage += Time.deltaTime;
		// After three seconds with no new message, alpha drops by 0.1 per frame rather than per
		// second, so the fade lasts about ten frames before the text is cleared.
		if (timeSinceLastHUDMessage >= HUDMessageTimeout) {
			HUDMessageAlpha -= 0.1f;
			if (HUDMessageAlpha <= 0) {
				showHUDMessage = false;
				HUDMessage = string.Empty;
			}
		}

		// Display pain overlay if we've been hurt
		if (thePlayer.GetComponent<PlayerInteractionScript> ().isInPain () || Input.GetKey(KeyCode.P)) {
			showPain = true;
			painAlpha = 1.0f;
		} else {
			// Once the player is no longer in pain, the overlay fades from full alpha to zero over
			// two seconds. The P key forces the overlay on.
			painAlpha -= Time.deltaTime / 2.0f; 
			if (painAlpha <= 0) {
				showPain = false;
			}
		}

	if (thePlayer.GetComponent<PlayerInteractionScript> ().isDead() ) {
		// Reaches full opacity after two seconds of being dead.
		redDeadAlpha += Time.deltaTime / 2.0f;
	}
	}

	void OnGUI ()
	{
		if (thePlayer.GetComponent<PlayerInteractionScript> ().isDead ()) {
			GUI.color = new Color (1.0f, 0.0f, 0.0f, redDeadAlpha);
			GUI.DrawTextureWithTexCoords (new Rect (0, 0, Screen.width, Screen.height), gameOverTex, new Rect (0, 0, 1, 1));
			if (GUI.Button (new Rect (Screen.width / 2 - 64, Screen.height / 2 - 32, 128, 64), "RESTART")) {
				Application.LoadLevel (Application.loadedLevel);
			}
		} else {
			// Without the full HUD, only the bare ammo count and the message are drawn.
			if (!showHUD) {
				GUI.contentColor = Color.yellow;
				GUI.Label (new Rect (2, 2, 128, 32), string.Empty + playerWeapon.GetComponent<PlayerWeaponScript> ().getAmmoCount ());
			}

			if (showHUDMessage && !showHUD) {
				GUI.contentColor = new Color (1.0f, 1.0f, 1.0f, HUDMessageAlpha);
				GUI.Label (new Rect ((Screen.width / 2) - 64, 2, 512, 64), HUDMessage);
			}

			if (showHUD) {
				GUI.contentColor = Color.yellow;
				// Display message to the user
				GUI.Label (new Rect (2, 2, 128, 32), "AMMO: " + playerWeapon.GetComponent<PlayerWeaponScript> ().getAmmoCount ());
				GUI.Label (new Rect (2, 16, 128, 32), "HEALTH: " + thePlayer.GetComponent<PlayerInteractionScript> ().getHealth ());

				if (showHUDMessage) {
					GUI.contentColor = new Color (1.0f, 1.0f, 1.0f, HUDMessageAlpha);
					GUI.Label (new Rect ((Screen.width / 2) - 64, 2, 128, 64), HUDMessage);
				}

				GUI.contentColor = new Color (1.0f, 1.0f, 1.0f, HUDAlpha);

				// HUD backdrop texture
				GUI.DrawTextureWithTexCoords (new Rect (0, Screen.height - hudTexAmmo.height * hudScale, hudTexAmmo.height * hudScale, hudTexAmmo.height * hudScale), hudTexAmmo, new Rect (0, 0, 1, 1));
				GUI.DrawTextureWithTexCoords (new Rect (Screen.width - hudTexHealth.height * hudScale, Screen.height - hudTexHealth.height * hudScale, hudTexHealth.height * hudScale, hudTexHealth.height * hudScale), hudTexHealth, new Rect (0, 0, 1, 1));
			}
			
			// Crosshair position
			GUI.DrawTextureWithTexCoords (new Rect (Screen.width / 2 - crosshairTex.width * crosshairScale / 2.0f, Screen.height / 2 - crosshairTex.height * crosshairScale / 2.0f, crosshairTex.width * crosshairScale, crosshairTex.height * crosshairScale), crosshairTex, new Rect (0, 0, 1, 1));

			if (showPain) {
				GUI.color = new Color(1.0f,1.0f,1.0f,painAlpha);
				GUI.DrawTextureWithTexCoords (new Rect (0, 0, Screen.width, Screen.height), painTex, new Rect (0, 0, 1, 1));
			 
			}
		}

	}

	public void addHUDMessage (string newMessage)
	{
		showHUDMessage = true;
		HUDMessageAlpha = 1.0f;
		timeSinceLastHUDMessage = 0.0f;
		// Messages pile up as newline-separated lines until the fade clears them. Each call
		// restarts the timeout and resets alpha to full.
		HUDMessage = HUDMessage + newMessage + "\n";
	}

}
