// Stand-in for the Unity engine (UnityEngine), which cannot be had here. It is not rebuilt: it holds
// only what the game's scripts call, done plainly, and Player, the host's entry that runs one frame.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public class Object
	{
		internal static List<Component> live = new List<Component> ();
		string objectName = "";
		internal bool destroyed;

		public virtual string name { get { return objectName; } set { objectName = value; } }

		public static bool operator == (Object a, Object b)
		{
			bool aNull = (object)a == null || a.destroyed, bNull = (object)b == null || b.destroyed;
			return aNull || bNull ? aNull && bNull : ReferenceEquals (a, b);
		}

		public static bool operator != (Object a, Object b) { return !(a == b); }
		public static implicit operator bool (Object o) { return o != null; }

		public static Object Instantiate (Object original, Vector3 position, Quaternion rotation)
		{
			GameObject copy = Copy ((GameObject)original, null);
			copy.transform.position = position;
			copy.transform.rotation = rotation;
			foreach (MonoBehaviour b in copy.GetComponentsInChildren<MonoBehaviour> ())
				Player.Awake (b);
			return copy;
		}

		static GameObject Copy (GameObject original, Transform parent)
		{
			GameObject copy = new GameObject (original.name);
			copy.layer = original.layer;
			copy.activeSelf = original.activeSelf;
			copy.transform.parent = parent;
			copy.transform.localPosition = original.transform.localPosition;
			copy.transform.localScale = original.transform.localScale;
			foreach (Component c in original.components)
				if (!(c is Transform)) {
					// Unity's Instantiate points references within the copied hierarchy at the
					// copies and copies serialized lists; MemberwiseClone here keeps the
					// original's references and shares its lists.
					Component clone = copy.Add ((Component)c.MemberwiseClone ());
					if (clone is MonoBehaviour)
						((MonoBehaviour)clone).awoken = ((MonoBehaviour)clone).started = false;
				}
			foreach (Transform child in original.transform)
				Copy (child.gameObject, copy.transform);
			return copy;
		}

		/// <summary>
		/// Unity destroys the object at the end of the frame; here it is detached and gone at once.
		/// </summary>
		public static void Destroy (Object o)
		{
			GameObject go = o as GameObject;
			if (go != null) {
				go.transform.parent = null;
				foreach (Transform child in go.transform)
					Destroy (child.gameObject);
				foreach (Component c in go.components.ToArray ())
					Destroy (c);
			} else if (o is Component) {
				((Component)o).gameObject.components.Remove ((Component)o);
				live.Remove ((Component)o);
			}
			o.destroyed = true;
		}

		public static T[] FindObjectsOfType<T> () where T : Component
		{
			return live.FindAll (c => c is T && c.gameObject.activeInHierarchy).ConvertAll (c => (T)c).ToArray ();
		}
	}

	public class GameObject : Object
	{
		internal List<Component> components = new List<Component> ();
		public Transform transform { get; private set; }
		public bool activeSelf { get; internal set; }
		public int layer;

		public GameObject (string name = "GameObject")
		{
			this.name = name;
			activeSelf = true;
			transform = Add (new Transform ());
		}

		public bool activeInHierarchy {
			get { return activeSelf && !destroyed && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
		}

		/// <summary>
		/// Unity calls OnEnable or OnDisable here; the stub only sets the flag.
		/// </summary>
		public void SetActive (bool value) { activeSelf = value; }

		internal T Add<T> (T c) where T : Component
		{
			c.gameObject = this;
			components.Add (c);
			live.Add (c);
			return c;
		}

		/// <summary>Gives every public List or array field an empty one; Awake waits for the next frame.</summary>
		public T AddComponent<T> () where T : Component, new()
		{
			T c = new T ();
			foreach (FieldInfo f in typeof(T).GetFields ())
				if (f.GetValue (c) == null && (f.FieldType.IsArray || f.FieldType.Name.StartsWith ("List")))
					f.SetValue (c, f.FieldType.IsArray ? Array.CreateInstance (f.FieldType.GetElementType (), 0) : Activator.CreateInstance (f.FieldType));
			return Add (c);
		}

		public T GetComponent<T> () where T : class
		{
			return components.Find (c => c is T) as T;
		}

		/// <summary>
		/// Unity's GetComponentsInChildren leaves out inactive children by default; this stub
		/// returns them all.
		/// </summary>
		public T[] GetComponentsInChildren<T> () where T : class
		{
			List<T> found = components.FindAll (c => c is T).ConvertAll (c => c as T);
			foreach (Transform child in transform)
				found.AddRange (child.gameObject.GetComponentsInChildren<T> ());
			return found.ToArray ();
		}
	}

	public class Component : Object
	{
		public GameObject gameObject { get; internal set; }
		public Transform transform { get { return gameObject.transform; } }
		public override string name { get { return gameObject.name; } set { gameObject.name = value; } }
		public Collider2D collider2D { get { return GetComponent<Collider2D> (); } }
		public T GetComponent<T> () where T : class { return gameObject.GetComponent<T> (); }
	}

	public class Behaviour : Component
	{
		public bool enabled = true;
	}

	public class MonoBehaviour : Behaviour
	{
		internal bool awoken, started;

		public void StartCoroutine (IEnumerator routine)
		{
			Player.coroutines.Add (new KeyValuePair<MonoBehaviour, IEnumerator> (this, routine));
			Player.Step (this, routine);
		}

		public static void print (object message) { Console.WriteLine (message); }
	}

	public class Transform : Component, IEnumerable
	{
		Transform parentTransform;
		internal List<Transform> children = new List<Transform> ();
		public Vector3 localPosition;
		public Quaternion rotation = Quaternion.identity;
		public Vector3 localScale = Vector3.one;

		public Transform parent {
			get { return parentTransform; }
			set {
				Vector3 world = position;
				if (parentTransform != null)
					parentTransform.children.Remove (this);
				parentTransform = value;
				if (value != null)
					value.children.Add (this);
				position = world;
			}
		}

		public Vector3 position {
			// Unity applies the parent's rotation and scale; here the parent's position is simply
			// added, so a child of a scaled parent still sits at its plain offset.
			get { return parent == null ? localPosition : parent.position + localPosition; }
			set { localPosition = parent == null ? value : value - parent.position; }
		}

		public Vector3 lossyScale {
			get { return parent == null ? localScale : Vector3.Scale (parent.lossyScale, localScale); }
		}

		public int childCount { get { return children.Count; } }
		public IEnumerator GetEnumerator () { return children.ToArray ().GetEnumerator (); }
	}

	public struct Vector2
	{
		public float x, y;
		public Vector2 (float x, float y) { this.x = x; this.y = y; }
		public static Vector2 zero { get { return new Vector2 (); } }
		public static Vector2 operator - (Vector2 a, Vector2 b) { return new Vector2 (a.x - b.x, a.y - b.y); }
		public static implicit operator Vector3 (Vector2 v) { return new Vector3 (v.x, v.y, 0); }
	}

	public struct Vector3
	{
		public float x, y, z;
		public Vector3 (float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
		public static Vector3 zero { get { return new Vector3 (); } }
		public static Vector3 one { get { return new Vector3 (1, 1, 1); } }
		public static Vector3 back { get { return new Vector3 (0, 0, -1); } }
		public static Vector3 operator + (Vector3 a, Vector3 b) { return new Vector3 (a.x + b.x, a.y + b.y, a.z + b.z); }
		public static Vector3 operator - (Vector3 a, Vector3 b) { return new Vector3 (a.x - b.x, a.y - b.y, a.z - b.z); }
		public static Vector3 operator * (Vector3 a, float d) { return new Vector3 (a.x * d, a.y * d, a.z * d); }
		/// <summary>
		/// Unity's Vector3 == counts nearly equal vectors as equal; this stub needs exact equality.
		/// </summary>
		public static bool operator == (Vector3 a, Vector3 b) { return a.x == b.x && a.y == b.y && a.z == b.z; }
		public static bool operator != (Vector3 a, Vector3 b) { return !(a == b); }
		public static Vector3 Scale (Vector3 a, Vector3 b) { return new Vector3 (a.x * b.x, a.y * b.y, a.z * b.z); }
		public static Vector3 Lerp (Vector3 a, Vector3 b, float t) { return a + (b - a) * t; }
		public static implicit operator Vector2 (Vector3 v) { return new Vector2 (v.x, v.y); }
	}

	/// <summary>Holds its Euler angles only: nothing here turns a vector.</summary>
	public struct Quaternion
	{
		public Vector3 eulerAngles;
		public static Quaternion identity { get { return new Quaternion (); } }
		public static Quaternion Euler (Vector3 euler) { return new Quaternion { eulerAngles = euler }; }
	}

	/// <summary>A box in the plane of the screen: z is not looked at.</summary>
	public struct Bounds
	{
		public Vector3 center, size;
		public Bounds (Vector3 center, Vector3 size) { this.center = center; this.size = size; }
		public bool Contains (Vector3 p)
		{
			return Math.Abs (p.x - center.x) <= size.x / 2 && Math.Abs (p.y - center.y) <= size.y / 2;
		}
	}

	public class Sprite : Object
	{
		public Bounds bounds;
	}

	public class SpriteRenderer : Component
	{
		public Sprite sprite;
		public int sortingLayerID;
		public Bounds bounds { get { return new Bounds (transform.position, Vector3.Scale (sprite.bounds.size, transform.lossyScale)); } }
	}

	public class Collider2D : Behaviour
	{
		public virtual bool OverlapPoint (Vector2 point) { return false; }
	}

	public class BoxCollider2D : Collider2D
	{
		public Vector2 size;
		public override bool OverlapPoint (Vector2 point)
		{
			return new Bounds (transform.position, Vector3.Scale (size, transform.lossyScale)).Contains (point);
		}
	}

	public class AudioClip : Object
	{
	}

	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public bool loop, mute;
		public bool isPlaying { get; private set; }
		/// <summary>
		/// isPlaying stays true after Play, whereas in Unity it turns false when a clip that does
		/// not loop ends.
		/// </summary>
		public void Play () { isPlaying = clip != null; }
	}

	/// <summary>Kept in memory for the run.</summary>
	public static class PlayerPrefs
	{
		internal static Dictionary<string, object> values = new Dictionary<string, object> ();
		public static bool HasKey (string key) { return values.ContainsKey (key); }
		public static int GetInt (string key, int defaultValue = 0) { return HasKey (key) ? (int)values [key] : defaultValue; }
		public static void SetInt (string key, int value) { values [key] = value; }
		public static string GetString (string key) { return HasKey (key) ? (string)values [key] : ""; }
		public static void SetString (string key, string value) { values [key] = value; }
	}

	/// <summary>Prints what the device would do, and remembers it.</summary>
	public static class Application
	{
		public static string openedURL { get; private set; }
		public static bool isQuit { get; internal set; }
		public static void OpenURL (string url) { openedURL = url; Console.WriteLine ("open " + url); }
		public static void Quit () { isQuit = true; Console.WriteLine ("quit"); }
	}

	public static class Random
	{
		internal static System.Random generator = new System.Random (1);
		public static void InitState (int seed) { generator = new System.Random (seed); }
		public static int Range (int min, int max) { return min < max ? generator.Next (min, max) : min; }
	}

	public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

	public enum KeyCode { Escape }

	public struct Touch
	{
		public TouchPhase phase;
		public Vector2 position;
	}

	/// <summary>The host sets the device's touches and the key pressed this frame.</summary>
	public static class Input
	{
		public static Touch[] touches = new Touch[0];
		public static KeyCode? keyDown;
		public static int touchCount { get { return touches.Length; } }
		public static Touch GetTouch (int index) { return touches [index]; }
		public static bool GetKeyDown (KeyCode key) { return keyDown == key; }
	}

	/// <summary>An orthographic camera at the origin: the screen is 1280 x 720 pixels, 72 to a world
	/// unit, (0, 0) at its bottom left.</summary>
	public class Camera
	{
		public const float pixelsPerUnit = 72;
		public static readonly Camera main = new Camera ();
		public Vector3 ScreenToWorldPoint (Vector3 p)
		{
			return new Vector3 ((p.x - 640) / pixelsPerUnit, (p.y - 360) / pixelsPerUnit, p.z);
		}

		public Vector3 WorldToScreenPoint (Vector3 p)
		{
			return new Vector3 (p.x * pixelsPerUnit + 640, p.y * pixelsPerUnit + 360, p.z);
		}
	}

	public struct LayerMask
	{
		public int value;
		public static implicit operator int (LayerMask mask) { return mask.value; }
		public static implicit operator LayerMask (int value) { return new LayerMask { value = value }; }
	}

	public struct RaycastHit2D
	{
		public Collider2D collider;
		public Vector2 point;
		public Transform transform { get { return collider.transform; } }
	}

	public static class Physics2D
	{
		/// <summary>A point test: the nearest (least z) enabled collider of an active object on the mask
		/// that holds the origin. Direction and distance are not looked at.</summary>
		public static RaycastHit2D Raycast (Vector2 origin, Vector2 direction, float distance, int layerMask)
		{
			RaycastHit2D hit = new RaycastHit2D { point = origin };
			foreach (Collider2D c in Object.FindObjectsOfType<Collider2D> ())
				if (c.enabled && (layerMask & 1 << c.gameObject.layer) != 0 && c.OverlapPoint (origin)
					&& (hit.collider == null || c.transform.position.z < hit.collider.transform.position.z))
					hit.collider = c;
			return hit;
		}
	}

	public class WaitForSeconds
	{
		internal float seconds;
		public WaitForSeconds (float seconds) { this.seconds = seconds; }
	}

	public static class Time
	{
		public static float time { get; internal set; }
		public static float deltaTime { get; internal set; }
	}

	/// <summary>The host's part of the engine: runs frames, and empties the scene for a new one.</summary>
	public static class Player
	{
		internal static List<KeyValuePair<MonoBehaviour, IEnumerator>> coroutines = new List<KeyValuePair<MonoBehaviour, IEnumerator>> ();
		static Dictionary<IEnumerator, float> resumeAt = new Dictionary<IEnumerator, float> ();

		public static void Reset ()
		{
			Object.live.Clear ();
			coroutines.Clear ();
			PlayerPrefs.values.Clear ();
			DG.Tweening.DOTween.tweens.Clear ();
			Time.time = 0;
			Input.touches = new Touch[0];
			Input.keyDown = null;
			Application.isQuit = false;
		}

		/// <summary>Advances the time, calls Awake, Start and Update on the active behaviours, then
		/// steps the coroutines and the tweens.</summary>
		public static void Frame (float deltaTime)
		{
			Time.deltaTime = deltaTime;
			Time.time += deltaTime;
			foreach (MonoBehaviour b in Object.FindObjectsOfType<MonoBehaviour> ())
				Awake (b);
			foreach (MonoBehaviour b in Object.FindObjectsOfType<MonoBehaviour> ())
				if (!b.started && b.enabled && !b.destroyed) {
					b.started = true;
					Call (b, "Start");
				}
			foreach (MonoBehaviour b in Object.FindObjectsOfType<MonoBehaviour> ())
				if (b.enabled && !b.destroyed && b.gameObject.activeInHierarchy)
					Call (b, "Update");
			foreach (KeyValuePair<MonoBehaviour, IEnumerator> c in coroutines.ToArray ())
				if (c.Key.gameObject.activeInHierarchy && Time.time >= resumeAt [c.Value])
					Step (c.Key, c.Value);
			DG.Tweening.DOTween.Step (deltaTime);
		}

		internal static void Awake (MonoBehaviour b)
		{
			if (!b.awoken && b.gameObject.activeInHierarchy) {
				b.awoken = true;
				Call (b, "Awake");
			}
		}

		internal static void Step (MonoBehaviour owner, IEnumerator routine)
		{
			if (!routine.MoveNext ())
				coroutines.RemoveAll (c => c.Value == routine);
			WaitForSeconds wait = routine.Current as WaitForSeconds;
			resumeAt [routine] = Time.time + (wait == null ? 0 : wait.seconds);
		}

		static void Call (MonoBehaviour b, string method)
		{
			MethodInfo m = b.GetType ().GetMethod (method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null);
			if (m != null)
				m.Invoke (b, null);
		}
	}
}
