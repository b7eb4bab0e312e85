// Stand-in for the Unity engine (not the engine): objects, components and the transform hierarchy.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public class Object
	{
		public string name;
		internal bool destroyed;

		public static implicit operator bool (Object o) => o != null && !o.destroyed;

		// A copy of the object and its components, put into the level.
		public static Object Instantiate (Object original, Vector3 position, Quaternion rotation)
		{
			var source = (GameObject)original;
			var copy = new GameObject (source.name + "(Clone)") { tag = source.tag };
			foreach (var c in source.components.Where (c => !(c is Transform)))
				copy.Add ((Component)c.MemberwiseClone ());
			copy.transform.position = position;
			copy.transform.rotation = rotation;
			Console.WriteLine ("Instantiate " + copy.name + " at " + position);
			return copy;
		}

		// Removes the object and its children at the end of the frame.
		public static void Destroy (Object o) => Engine.doomed.Add ((GameObject)o);
	}

	public class Component : Object
	{
		public GameObject gameObject;
		public bool enabled = true;
		public Transform transform => gameObject.transform;
		public Camera camera => gameObject.camera;
		public Collider collider => gameObject.collider;
		public T GetComponent<T> () where T : class => gameObject.GetComponent<T> ();
	}

	public class GameObject : Object
	{
		public string tag = "Untagged";
		public Transform transform;
		internal List<Component> components = new List<Component> ();

		// A prefab is kept out of the level.
		public GameObject (string name, bool prefab = false)
		{
			this.name = name;
			transform = AddComponent<Transform> ();
			if (!prefab)
				Engine.objects.Add (this);
		}

		public Camera camera => GetComponent<Camera> ();
		public Collider collider => GetComponent<Collider> ();
		public bool CompareTag (string t) => tag == t;
		public T GetComponent<T> () where T : class => components.OfType<T> ().FirstOrDefault ();
		public T GetComponentInChildren<T> () where T : class => GetComponent<T> () ?? Engine.objects.Where (o => o.transform.parent == transform).Select (o => o.GetComponentInChildren<T> ()).FirstOrDefault (c => c != null);
		public T AddComponent<T> () where T : Component, new () => (T)Add (new T ());

		internal Component Add (Component c)
		{
			c.gameObject = this;
			components.Add (c);
			if (c is MonoBehaviour b && Engine.objects.Contains (this))
				Engine.fresh.Add (b);
			return c;
		}

		public static GameObject FindGameObjectWithTag (string t) => FindGameObjectsWithTag (t).FirstOrDefault ();
		public static GameObject[] FindGameObjectsWithTag (string t) => Engine.objects.Where (o => o.tag == t).ToArray ();

		// Calls the named method, if it has one, on each of the object's scripts.
		internal void SendMessage (string method, params object[] args) => components.OfType<MonoBehaviour> ().ToList ().ForEach (b => Engine.Call (b, method, args));
	}

	public class MonoBehaviour : Component
	{
	}

	public class Transform : Component
	{
		public Transform parent;
		public Vector3 localPosition, localScale = new Vector3 (1, 1, 1);
		public Quaternion localRotation = Quaternion.identity;

		public Vector3 position {
			get => parent ? parent.position + parent.rotation * localPosition : localPosition;
			set => localPosition = parent ? Quaternion.Inverse (parent.rotation) * (value - parent.position) : value;
		}

		public Quaternion rotation {
			get => parent ? parent.rotation * localRotation : localRotation;
			set => localRotation = parent ? Quaternion.Inverse (parent.rotation) * value : value;
		}

		public Vector3 forward => rotation * Vector3.forward;
		public Vector3 TransformDirection (Vector3 direction) => rotation * direction;

		// Turns forward toward the target, keeping up above (the only up that is called).
		public void LookAt (Vector3 target, Vector3 up)
		{
			var d = target - position;
			rotation = Quaternion.Euler ((float)(Math.Atan2 (-d.y, Math.Sqrt (d.x * d.x + d.z * d.z)) * 180 / Math.PI), (float)(Math.Atan2 (d.x, d.z) * 180 / Math.PI), 0);
		}
	}

	public class Camera : Component
	{
		public float fieldOfView = 60;
		public static Camera main => GameObject.FindGameObjectWithTag ("MainCamera")?.camera;
	}

	// An axis-aligned box of the given size around its object's position.
	public class Collider : Component
	{
		public Vector3 size = new Vector3 (1, 1, 1);
		public bool isTrigger;

		internal bool Overlaps (Collider o)
		{
			var d = transform.position - o.transform.position;
			var s = (size + o.size) * 0.5f;
			return Math.Abs (d.x) < s.x && Math.Abs (d.y) < s.y && Math.Abs (d.z) < s.z;
		}
	}

	public class CharacterController : Collider
	{
		// Moves the object and tells its scripts of each trigger it comes to overlap.
		public void Move (Vector3 motion)
		{
			var before = Engine.Colliders ().Where (Overlaps).ToList ();
			transform.position += motion;
			foreach (var c in Engine.Colliders ().Where (c => c.isTrigger && Overlaps (c) && !before.Contains (c)).ToList ())
				gameObject.SendMessage ("OnTriggerEnter", c);
		}
	}

	public class SpriteRenderer : Component
	{
	}

	// A parameter turned from false to true plays its clip, whose event is the method of that name.
	public class Animator : Component
	{
		Dictionary<string, bool> values = new Dictionary<string, bool> ();

		public void SetBool (string parameter, bool value)
		{
			if (value && !values.GetValueOrDefault (parameter))
				Engine.events.Add ((gameObject, parameter));
			values [parameter] = value;
		}
	}

	public class AudioClip : Object
	{
		public float length;
	}

	public class AudioSource : Component
	{
		public AudioClip clip;
		float end;

		public bool isPlaying => Time.time < end;

		public void Play ()
		{
			Console.WriteLine ("sound " + clip.name);
			end = Time.time + clip.length;
		}
	}

	public class Texture2D : Object
	{
		public int width, height;
	}
}
