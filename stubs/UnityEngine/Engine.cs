// Stand-in for the Unity engine (not the engine): the frame loop that the host drives, and the
// engine's static services.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	// The host's side of the engine: each call to Frame runs one frame of the level.
	public static class Engine
	{
		public static List<GameObject> objects = new List<GameObject> ();
		internal static List<MonoBehaviour> fresh = new List<MonoBehaviour> ();
		internal static List<(GameObject target, string method)> events = new List<(GameObject, string)> ();
		internal static List<GameObject> doomed = new List<GameObject> ();
		internal static Action load;

		internal static List<Collider> Colliders () => objects.SelectMany (o => o.components.OfType<Collider> ()).Where (c => c.enabled).ToList ();

		internal static void Call (MonoBehaviour script, string method, params object[] args)
		{
			script.GetType ().GetMethod (method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)?.Invoke (script, args);
		}

		static void CallAll (string method)
		{
			foreach (var b in objects.SelectMany (o => o.components.OfType<MonoBehaviour> ()).Except (fresh).ToList ())
				Call (b, method);
		}

		static bool Gone (Transform t) => t != null && (t.gameObject.destroyed || Gone (t.parent));

		public static void Frame ()
		{
			if (load != null) {
				objects.Clear ();
				fresh.Clear ();
				events.Clear ();
				doomed.Clear ();
				var build = load;
				load = null;
				build ();
			}
			var added = fresh.ToList ();
			fresh.Clear ();
			added.ForEach (b => Call (b, "Awake"));
			added.ForEach (b => Call (b, "Start"));
			CallAll ("Update");
			for (; events.Count > 0; events.RemoveAt (0))
				events [0].target.SendMessage (events [0].method);
			CallAll ("LateUpdate");
			GUI.drawn.Clear ();
			GUI.color = GUI.contentColor = Color.white;
			CallAll ("OnGUI");
			doomed.ForEach (g => g.destroyed = true);
			doomed.Clear ();
			foreach (var g in objects.Where (o => Gone (o.transform)).ToList ()) {
				g.destroyed = true;
				objects.Remove (g);
				Console.WriteLine ("Destroy " + g.name);
			}
			Time.time += Time.deltaTime;
		}
	}

	public static class Time
	{
		public static float deltaTime = 1 / 60f, time;
	}

	public enum KeyCode
	{
		Space, Escape, C, E, G, H, K, O, P, R, T, V, Mouse0
	}

	// The caller sets the keys (and Mouse0, the left button) that go down, are held and go up this frame.
	public static class Input
	{
		public static HashSet<KeyCode> down = new HashSet<KeyCode> (), held = new HashSet<KeyCode> (), up = new HashSet<KeyCode> ();
		public static Vector3 mousePosition;

		public static bool GetKey (KeyCode key) => held.Contains (key);
		public static bool GetKeyDown (KeyCode key) => down.Contains (key);
		public static bool GetKeyUp (KeyCode key) => up.Contains (key);
		public static bool GetMouseButton (int button) => held.Contains (KeyCode.Mouse0 + button);
		public static bool GetMouseButtonDown (int button) => down.Contains (KeyCode.Mouse0 + button);
	}

	public struct RaycastHit
	{
		public Collider collider;
		public Vector3 point, normal;
		public Transform transform => collider.transform;
	}

	public static class Physics
	{
		// The nearest enabled box that the ray enters within the distance; a box around the origin is passed through.
		public static bool Raycast (Vector3 origin, Vector3 direction, out RaycastHit hit, float maxDistance = float.PositiveInfinity)
		{
			hit = default;
			direction = direction.normalized;
			foreach (var c in Engine.Colliders ()) {
				var p = c.transform.position;
				float near = float.NegativeInfinity, far = float.PositiveInfinity;
				int axis = 0;
				for (int i = 0; i < 3; i++) {
					float a = (p [i] - c.size [i] / 2 - origin [i]) / direction [i], b = (p [i] + c.size [i] / 2 - origin [i]) / direction [i];
					if (a > b)
						(a, b) = (b, a);
					if (a > near) {
						near = a;
						axis = i;
					}
					if (b < far)
						far = b;
				}
				if (near >= 0 && near <= far && near <= maxDistance) {
					maxDistance = near;
					var n = new float[3];
					n [axis] = -Math.Sign (direction [axis]);
					hit = new RaycastHit { collider = c, point = origin + direction * near, normal = new Vector3 (n [0], n [1], n [2]) };
				}
			}
			return hit.collider;
		}
	}

	public static class Application
	{
		// The level builders that the host registers, by index.
		public static List<Action> levels = new List<Action> ();
		public static int loadedLevel;
		public static bool hasQuit;

		// Drops every object and builds the level again, when the next frame begins.
		public static void LoadLevel (int index)
		{
			loadedLevel = index;
			Engine.load = levels [index];
		}

		public static void Quit ()
		{
			Console.WriteLine ("Application.Quit");
			hasQuit = true;
		}
	}

	public static class Screen
	{
		public static int width = 800, height = 600;
		public static bool lockCursor, showCursor = true;
	}

	// Records what this frame's OnGUI draws.
	public static class GUI
	{
		public static Color color, contentColor;
		public static List<string> drawn = new List<string> ();

		public static void Label (Rect position, string text) => drawn.Add (text);

		public static void DrawTextureWithTexCoords (Rect position, Texture2D image, Rect texCoords) => drawn.Add (image.name + "@" + color.a.ToString ("0.##", CultureInfo.InvariantCulture));

		// True when this frame's click falls in the rect.
		public static bool Button (Rect position, string text)
		{
			drawn.Add ("[" + text + "]");
			return Input.GetMouseButtonDown (0) && position.Contains (new Vector3 (Input.mousePosition.x, Screen.height - Input.mousePosition.y, 0));
		}
	}

	public static class Debug
	{
		public static void Log (object message) => Console.WriteLine ("log " + message);
		public static void LogError (object message) => Console.WriteLine ("error " + message);
		public static void DrawRay (Vector3 start, Vector3 dir, Color color) { }
	}

	public static class Random
	{
		static System.Random random = new System.Random ();
		public static float Range (float min, float max) => min + (float)random.NextDouble () * (max - min);
	}
}
