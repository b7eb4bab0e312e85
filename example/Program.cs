// The start: does the host's part. It builds the level in code (the engine's scene, with blank
// placeholders for art and sound) and runs it on typed commands, one a line, at 60 frames a second.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Reflection;
using UnityEngine;

public static class Program
{
	public static void Main ()
	{
		run (Console.In);
	}

	/// <summary>
	/// A bad command prints its exception's message and no HUD line; a TargetInvocationException,
	/// which reflection wraps around an error thrown inside a script, escapes the filter and ends
	/// the run.
	/// </summary>
	public static void run (TextReader input)
	{
		Time.deltaTime = 1 / 60f;
		Application.levels = new List<Action> { buildLevel };
		// LoadLevel only queues buildLevel; this frame builds the objects and runs each new
		// script's Awake and Start.
		Application.LoadLevel (0);
		frames (1);
		string line;
		while (!Application.hasQuit && (line = input.ReadLine ()) != null) {
			var words = line.Trim ().Split (' ');
			// Found again for each command, since a restart rebuilds the level with new objects.
			var player = GameObject.FindGameObjectWithTag ("Player");
			try {
				switch (words [0]) {
				case "wait":
					// Seconds round to whole frames: wait 0.75 runs 45 and wait 0.1 runs 6.
					frames ((int)Math.Round (number (words [1]) * 60));
					break;
				case "key":
					press (Enum.Parse<KeyCode> (words [1]));
					break;
				case "click":
					// Y is given from the top and flipped: click 10 10 puts the mouse at (10,
					// 590), and a bare click lands at (400, 300).
					Input.mousePosition = words.Length > 2 ? new Vector3 (number (words [1]), Screen.height - number (words [2]), 0) : new Vector3 (Screen.width / 2, Screen.height / 2, 0);
					press (KeyCode.Mouse0);
					break;
				case "move":
					// Move sends OnTriggerEnter at once for each trigger newly overlapped, such as
					// a pickup.
					player.GetComponent<CharacterController> ().Move (new Vector3 (number (words [1]), 0, number (words [2])));
					frames (1);
					break;
				case "turn":
					// Multiplied in front, the yaw turns about the world's vertical axis: turn 90
					// swings forward from +z to +x, and the camera and weapon turn with their
					// parent.
					player.transform.rotation = Quaternion.Euler (0, number (words [1]), 0) * player.transform.rotation;
					frames (1);
					break;
				case "fov":
					Camera.main.fieldOfView = number (words [1]);
					frames (1);
					break;
				case "interaction":
					// Substring (12) drops the word and its space; the bare word is too short and
					// throws.
					player.GetComponent<PlayerInteractionScript> ().setInteraction (line.Trim ().Substring (12));
					frames (1);
					break;
				default:
					throw new FormatException ("commands: wait S, key NAME, click [X Y], move X Z, turn DEG, fov N, interaction TEXT");
				}
			} catch (Exception e) when (!(e is TargetInvocationException)) {
				Console.WriteLine (e.Message);
				continue;
			}
			// Line breaks are escaped so each HUD stays on one output line.
			Console.WriteLine ("HUD: " + string.Join (" | ", GUI.drawn).Replace ("\n", "\\n"));
		}
	}

	static float number (string text)
	{
		return float.Parse (text, CultureInfo.InvariantCulture);
	}

	static void frames (int count)
	{
		// Clearing down and up after each frame makes them last one frame, while held keys
		// persist.
		for (int i = 0; i < count && !Application.hasQuit; i++) {
			Engine.Frame ();
			Input.down.Clear ();
			Input.up.Clear ();
		}
	}

	// Down and held on one frame, up on the next.
	static void press (KeyCode key)
	{
		Input.down.Add (key);
		Input.held.Add (key);
		frames (1);
		Input.held.Remove (key);
		Input.up.Add (key);
		frames (1);
	}

	static GameObject obj (string name, string tag, float x, float y, float z, GameObject parent = null, bool prefab = false)
	{
		// A prefab stays out of Engine.objects, so its scripts never run until Instantiate copies
		// it.
		var g = new GameObject (name, prefab);
		g.tag = tag ?? g.tag;
		g.transform.parent = parent?.transform;
		g.transform.localPosition = new Vector3 (x, y, z);
		return g;
	}

	static GameObject box (GameObject g, float x, float y, float z, bool trigger = false)
	{
		// The box is centred on the object and axis-aligned whatever its rotation.
		var c = g.AddComponent<Collider> ();
		c.size = new Vector3 (x, y, z);
		c.isTrigger = trigger;
		return g;
	}

	// Blank placeholders for a script's clips and textures, each named after its field.
	static T fill<T> (T script)
	{
		// Only public fields are filled; each clip lasts 0.5 s, 30 frames, and its field name is
		// what Play prints after "sound".
		foreach (var f in typeof (T).GetFields ()) {
			if (f.FieldType == typeof (AudioClip))
				f.SetValue (script, new AudioClip { name = f.Name, length = 0.5f });
			if (f.FieldType == typeof (Texture2D))
				f.SetValue (script, new Texture2D { name = f.Name, width = 64, height = 64 });
		}
		return script;
	}

	// The level, as its scene would hold it; Application.LoadLevel (0) calls this.
	public static void buildLevel ()
	{
		var flash = obj ("Muzzle flash", null, 0, 0, 0, null, true);
		flash.AddComponent<MuzzleFlashScript> ();
		var hit = obj ("Bullet hit", null, 0, 0, 0, null, true);
		hit.AddComponent<AudioSource> ();
		fill (hit.AddComponent<ShotgunSoundScript> ());
		var drop = box (obj ("Ammo drop", "AmmoPickup", 0, 0, 0, null, true), 1, 1, 1, true);
		drop.AddComponent<AmmoPickupScript> ();

		var player = obj ("Player", "Player", 0, 1, 0);
		player.AddComponent<CharacterController> ().size = new Vector3 (1, 2, 1);
		player.AddComponent<AudioSource> ();
		fill (player.AddComponent<PlayerInteractionScript> ());
		var camera = obj ("Main camera", "MainCamera", 0, 0.6f, 0, player);
		camera.AddComponent<Camera> ().fieldOfView = 60;
		var weapon = obj ("Weapon", "PlayerWeapon", 0, 0, 1, camera);
		var gun = fill (weapon.AddComponent<PlayerWeaponScript> ());
		gun.muzzleFlash = flash;
		gun.bulletHit = hit;
		weapon.AddComponent<Animator> ();
		weapon.AddComponent<AudioSource> ();
		weapon.AddComponent<SpriteRenderer> ();
		var gunCamera = obj ("Weapon camera", null, 0, 0, 0, camera);
		gunCamera.AddComponent<Camera> ();
		gunCamera.AddComponent<GunCameraScript> ();
		fill (obj ("HUD", "HUD", 0, 0, 0).AddComponent<HUDScript> ());
		obj ("Game options", null, 0, 0, 0).AddComponent<GameOptionsManagerScript> ();

		// Each enemy's root holds the collider and the tag; its child, the sprite, holds the script.
		foreach (var (name, x) in new[] { ("Enemy", 0), ("Enemy 2", -20.3f) }) {
			// Both enemies stand at z 25 and height 1; the sprite child shares its root's
			// position.
			var sprite = obj (name + " sprite", null, 0, 0, 0, box (obj (name, "Enemy", x, 1, 25), 1.2f, 2.2f, 1.2f));
			var ai = fill (sprite.AddComponent<MovingEnemyTest> ());
			ai.ammoDrop = drop;
			ai.muzzleFlash = flash;
			ai.bulletHit = hit;
			sprite.AddComponent<Animator> ();
			sprite.AddComponent<AudioSource> ();
		}

		// The wall's near face is at x 5.5; "move -3 3" puts the player on the ammo pickup and a
		// further "move 0 -6" on the health pickup.
		box (obj ("Wall", "Wall", 6, 2, 0), 1, 4, 60);
		box (obj ("Ammo pickup", "AmmoPickup", -3, 1, 3), 1, 1, 1, true).AddComponent<AmmoPickupScript> ();
		var health = box (obj ("Health pickup", "HealthPickup", -3, 1, -3), 1, 1, 1, true);
		health.AddComponent<HealthPickupScript> ();
		obj ("Health sprite", null, 0, 0, 0, health).AddComponent<SpriteObjectScript> ();
	}
}
