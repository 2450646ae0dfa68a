// A plain stand-in for the Unity engine, which is the host and is not here: only the members that src/ and the
// example call, each doing its real work (objects, tags, frames, coroutines, time, prefs). Engine is the host's
// side of it: the host builds scenes through Engine.build and runs frames with Engine.Frame.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;

namespace UnityEngine {
	public class HideInInspector : Attribute { }
	public enum Space { World, Self }
	public enum KeyCode { Delete }

	public class Object {
		internal bool destroyed;
		public string name;
		public static implicit operator bool (Object o) => o != null && !o.destroyed;
		// An active copy at the root, with its own components: references into the original point into the copy.
		public static GameObject Instantiate (GameObject original, Vector3 position, Quaternion rotation) {
			// Unity appends "(Clone)" to the copy's name, copies child objects, and leaves the
			// copy of an inactive original inactive; here the name is kept, no children are copied
			// and the copy is always active.
			GameObject copy = new GameObject (original.name) { tag = original.tag };
			Dictionary<Object, Object> map = new Dictionary<Object, Object> { [original] = copy, [original.transform] = copy.transform };
			foreach (Component c in original.components.Skip (1)) {
				Component k = (Component)c.MemberwiseClone ();
				k.gameObject = copy;
				copy.components.Add (k);
				map[c] = k;
			}
			foreach (Component k in copy.components) {
				if (k is Renderer r) {
					r.material = new Material { mainTexture = r.material.mainTexture };
				}
				for (Type t = k.GetType (); t != typeof (Object); t = t.BaseType) {
					foreach (FieldInfo f in t.GetFields (BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)) {
						if (f.GetValue (k) is Object o && map.TryGetValue (o, out Object m)) {
							f.SetValue (k, m);
						}
					}
				}
			}
			copy.transform.localPosition = position;
			copy.transform.rotation = rotation;
			copy.transform.localScale = original.transform.localScale;
			return copy;
		}
		public static void Destroy (GameObject obj, float t = 0) => Engine.doomed.Add ((obj, Time.time + t));
	}

	public class GameObject : Object {
		internal List<Component> components = new List<Component> ();
		public string tag = "Untagged";
		public GameObject (string name) {
			this.name = name;
			AddComponent<Transform> ();
			Engine.objects.Add (this);
		}
		public Transform transform => (Transform)components[0];
		public bool activeSelf { get; private set; } = true;
		public void SetActive (bool value) => activeSelf = value;
		public T GetComponent<T> () => components.OfType<T> ().FirstOrDefault ();
		public T AddComponent<T> () where T : Component, new () {
			T c = new T { gameObject = this };
			components.Add (c);
			return c;
		}
		/// <summary>
		/// Only each object's own activeSelf is checked, and a tag that is not defined gives null
		/// or an empty array; Unity skips objects under an inactive parent and throws for an
		/// undefined tag.
		/// </summary>
		public static GameObject FindGameObjectWithTag (string tag) => FindGameObjectsWithTag (tag).FirstOrDefault ();
		public static GameObject[] FindGameObjectsWithTag (string tag) => Engine.objects.Where (o => o.activeSelf && o.tag == tag).ToArray ();
	}

	public class Component : Object {
		public GameObject gameObject;
		public Transform transform => gameObject.transform;
		public string tag => gameObject.tag;
		public T GetComponent<T> () => gameObject.GetComponent<T> ();
	}
	public class Behaviour : Component { }
	public class MonoBehaviour : Behaviour {
		internal bool started;
		public void StartCoroutine (IEnumerator routine) {
			Engine.Routine r = new Engine.Routine { owner = this, it = routine };
			Engine.routines.Add (r);
			Engine.Step (r);
		}
	}
	public class WaitForSeconds {
		internal float seconds;
		public WaitForSeconds (float seconds) {
			this.seconds = seconds;
		}
	}

	public class Transform : Component {
		public Vector3 localPosition;
		public Quaternion rotation = Quaternion.identity;
		public Vector3 localScale = new Vector3 (1, 1, 1);
		private Transform parentT;
		public Vector3 position {
			// Only the parent's position is applied; Unity's world position also takes in the
			// parent's rotation and scale.
			get => parentT ? parentT.position + localPosition : localPosition;
			set => localPosition = parentT ? value - parentT.position : value;
		}
		public Transform parent {
			get => parentT;
			set { Vector3 p = position; parentT = value; position = p; }
		}
		public Vector3 forward => rotation * Vector3.forward;
		public void Translate (Vector3 translation) => position = position + rotation * translation;
		public void Rotate (Vector3 eulers, Space relativeTo) => rotation = relativeTo == Space.Self ? rotation * Quaternion.Euler (eulers) : Quaternion.Euler (eulers) * rotation;
	}

	// The host's side: scenes, the frame loop, coroutines and the destroys that fall due.
	public static class Engine {
		internal class Routine { public MonoBehaviour owner; public IEnumerator it; public float at; public int frame; }
		public static List<GameObject> objects = new List<GameObject> ();
		internal static List<Routine> routines = new List<Routine> ();
		internal static List<(GameObject obj, float at)> doomed = new List<(GameObject obj, float at)> ();
		public static Action<string> build;
		public static string scene;
		internal static string next;
		static int frame;

		public static void Load (string name) {
			foreach (GameObject o in objects.ToList ()) {
				Kill (o);
			}
			routines.Clear ();
			doomed.Clear ();
			next = null;
			scene = name;
			build (name);
		}
		static void Kill (GameObject o) {
			o.destroyed = true;
			o.components.ForEach (c => c.destroyed = true);
			objects.Remove (o);
		}
		internal static void Step (Routine r) {
			if (r.it.MoveNext ()) {
				r.frame = frame;
				r.at = r.it.Current is WaitForSeconds w ? Time.time + w.seconds : 0;
			} else {
				routines.Remove (r);
			}
		}
		static void Call (MonoBehaviour b, string method) {
			if (b && b.gameObject.activeSelf && !(method == "Start" && b.started)) {
				b.started |= method == "Start";
				b.GetType ().GetMethod (method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)?.Invoke (b, null);
			}
		}
		public static void Frame (float seconds) {
			frame++;
			Time.deltaTime = seconds * Time.timeScale;
			Time.time += Time.deltaTime;
			Time.realtimeSinceStartup += seconds;
			GUI.drawn.Clear ();
			List<MonoBehaviour> live = objects.Where (o => o.activeSelf).SelectMany (o => o.components.OfType<MonoBehaviour> ()).ToList ();
			// FixedUpdate runs once per frame even when timeScale is 0, unlike Unity, which runs
			// it on a fixed timestep and not at all while time is stopped.
			foreach (string method in new[] { "Start", "FixedUpdate", "Update" }) {
				live.ForEach (b => Call (b, method));
			}
			foreach (Routine r in routines.ToList ()) {
				if (!r.owner || !r.owner.gameObject.activeSelf) {
					routines.Remove (r);
				} else if (frame > r.frame && Time.time >= r.at) {
					Step (r);
				}
			}
			live.ForEach (b => Call (b, "OnGUI"));
			foreach ((GameObject obj, float at) d in doomed.Where (d => d.at <= Time.time).ToList ()) {
				doomed.Remove (d);
				Kill (d.obj);
			}
			Input.down.Clear ();
			if (next != null) {
				Load (next);
			}
		}
	}

	public static class Time {
		public static float time { get; internal set; }
		public static float deltaTime { get; internal set; }
		public static float realtimeSinceStartup { get; internal set; }
		public static float timeScale = 1;
	}

	public static class Application {
		public static void LoadLevel (string name) => Engine.next = name;
	}

	// Kept in a small file beside the program, so that they last from one run to the next.
	public static class PlayerPrefs {
		static readonly string file = Path.Combine (AppContext.BaseDirectory, "prefs.txt");
		static readonly Dictionary<string, int> prefs = File.Exists (file) ? File.ReadAllLines (file).Select (l => l.Split ('\t')).ToDictionary (p => p[0], p => int.Parse (p[1])) : new Dictionary<string, int> ();
		public static int GetInt (string key) => prefs.GetValueOrDefault (key);
		public static void SetInt (string key, int value) {
			prefs[key] = value;
			Save ();
		}
		public static void DeleteAll () {
			prefs.Clear ();
			Save ();
		}
		static void Save () => File.WriteAllLines (file, prefs.Select (p => p.Key + "\t" + p.Value));
	}

	public static class Resources {
		public static Dictionary<string, Object> prefabs = new Dictionary<string, Object> ();
		public static Object Load (string path) => prefabs.GetValueOrDefault (path);
	}

	// Set by the host: the keys pressed in this frame and the axes held.
	public static class Input {
		public static HashSet<KeyCode> down = new HashSet<KeyCode> ();
		public static Dictionary<string, float> axes = new Dictionary<string, float> ();
		public static bool GetKeyDown (KeyCode key) => down.Contains (key);
		/// <summary>
		/// The value that was set is returned at once; Unity's GetAxis eases keyboard axes toward
		/// their target.
		/// </summary>
		public static float GetAxis (string axisName) => axes.GetValueOrDefault (axisName);
	}

	public static class Screen {
		/// <summary>
		/// A fixed 1280 × 720 here; in Unity these give the current window's size.
		/// </summary>
		public static int width = 1280;
		public static int height = 720;
	}

	// Records what is drawn in the frame.
	public static class GUI {
		public static List<(Rect position, Texture image)> drawn = new List<(Rect position, Texture image)> ();
		public static void DrawTexture (Rect position, Texture image) => drawn.Add ((position, image));
	}

	public class Camera : Behaviour {
		// A perspective projection with a 60 degree vertical field of view.
		public Vector3 WorldToScreenPoint (Vector3 position) {
			Quaternion r = transform.rotation;
			Vector3 p = new Quaternion (-r.x, -r.y, -r.z, r.w) * (position - transform.position);
			float f = Screen.height / 2f / (float)Math.Tan (Math.PI / 6);
			return new Vector3 (Screen.width / 2f + p.x / p.z * f, Screen.height / 2f + p.y / p.z * f, p.z);
		}
	}

	public class Texture : Object { }
	public class Texture2D : Texture { }
	public class Material {
		public Texture mainTexture;
	}
	public class Renderer : Component {
		public Material material = new Material ();
	}
	public class MeshRenderer : Renderer { }

	// The state is set by Play; the controller that would change it is the engine's asset. One layer.
	public class Animator : Behaviour {
		private string state;
		public void Play (string stateName) => state = stateName;
		public AnimatorStateInfo GetCurrentAnimatorStateInfo (int layerIndex) => new AnimatorStateInfo { state = state };
	}
	public struct AnimatorStateInfo {
		internal string state;
		public bool IsName (string name) => name == state;
	}
	public class Animation : Behaviour {
		public string playing;
		public void Play (string animation) => playing = animation;
	}

	public struct Ray {
		public Vector3 origin, direction;
		public Ray (Vector3 origin, Vector3 direction) {
			this.origin = origin;
			this.direction = direction * (1 / direction.magnitude);
		}
	}
	public struct RaycastHit {
		public Transform transform;
	}
	public static class Physics {
		// The nearest active object with a Renderer whose sphere (half its scale wide) the ray meets.
		public static bool Raycast (Ray ray, out RaycastHit hitInfo) {
			hitInfo = new RaycastHit ();
			float nearest = float.MaxValue;
			foreach (GameObject o in Engine.objects.Where (o => o.activeSelf && o.GetComponent<Renderer> ())) {
				Vector3 d = o.transform.position - ray.origin;
				float along = d.x * ray.direction.x + d.y * ray.direction.y + d.z * ray.direction.z;
				if (along > 0 && along < nearest && (d - ray.direction * along).magnitude <= o.transform.localScale.x / 2) {
					nearest = along;
					hitInfo.transform = o.transform;
				}
			}
			return hitInfo.transform;
		}
	}

	public static class Mathf {
		public const float Infinity = float.PositiveInfinity;
		public static int FloorToInt (float f) => (int)Math.Floor (f);
		public static float Max (float a, float b) => Math.Max (a, b);
	}

	public static class Random {
		static readonly System.Random rng = new System.Random ();
		public static int Range (int min, int max) => max > min ? rng.Next (min, max) : min;
		public static float Range (float min, float max) => min + (float)rng.NextDouble () * (max - min);
	}

	public struct Rect {
		public float x, y, width, height;
		public Rect (float x, float y, float width, float height) {
			this.x = x;
			this.y = y;
			this.width = width;
			this.height = height;
		}
	}

	public struct Vector2 {
		public float x, y;
		public Vector2 (float x, float y) {
			this.x = x;
			this.y = y;
		}
		public static implicit operator Vector2 (Vector3 v) => new Vector2 (v.x, v.y);
	}

	public struct Vector3 {
		public float x, y, z;
		public Vector3 (float x, float y, float z) {
			this.x = x;
			this.y = y;
			this.z = z;
		}
		public static Vector3 forward => new Vector3 (0, 0, 1);
		public float sqrMagnitude => x * x + y * y + z * z;
		public float magnitude => (float)Math.Sqrt (sqrMagnitude);
		public static float Distance (Vector3 a, Vector3 b) => (a - b).magnitude;
		public static Vector3 operator + (Vector3 a, Vector3 b) => new Vector3 (a.x + b.x, a.y + b.y, a.z + b.z);
		public static Vector3 operator - (Vector3 a, Vector3 b) => new Vector3 (a.x - b.x, a.y - b.y, a.z - b.z);
		public static Vector3 operator * (Vector3 a, float d) => new Vector3 (a.x * d, a.y * d, a.z * d);
	}

	public struct Quaternion {
		public float x, y, z, w;
		public Quaternion (float x, float y, float z, float w) {
			this.x = x;
			this.y = y;
			this.z = z;
			this.w = w;
		}
		public static Quaternion identity => new Quaternion (0, 0, 0, 1);
		public static Quaternion operator * (Quaternion a, Quaternion b) => new Quaternion (
			a.w * b.x + a.x * b.w + a.y * b.z - a.z * b.y,
			a.w * b.y - a.x * b.z + a.y * b.w + a.z * b.x,
			a.w * b.z + a.x * b.y - a.y * b.x + a.z * b.w,
			a.w * b.w - a.x * b.x - a.y * b.y - a.z * b.z);
		public static Vector3 operator * (Quaternion q, Vector3 v) {
			Quaternion r = q * new Quaternion (v.x, v.y, v.z, 0) * new Quaternion (-q.x, -q.y, -q.z, q.w);
			return new Vector3 (r.x, r.y, r.z);
		}
		// Degrees about z, then x, then y.
		public static Quaternion Euler (Vector3 euler) => Axis (euler.y, 0, 1, 0) * Axis (euler.x, 1, 0, 0) * Axis (euler.z, 0, 0, 1);
		static Quaternion Axis (float degrees, float x, float y, float z) {
			float s = (float)Math.Sin (degrees * Math.PI / 360);
			return new Quaternion (x * s, y * s, z * s, (float)Math.Cos (degrees * Math.PI / 360));
		}
		public static Quaternion LookRotation (Vector3 forward) {
			float m = forward.magnitude;
			return m == 0 ? identity : Euler (new Vector3 ((float)(-Math.Asin (forward.y / m) * 180 / Math.PI), (float)(Math.Atan2 (forward.x, forward.z) * 180 / Math.PI), 0));
		}
		public static Quaternion Slerp (Quaternion a, Quaternion b, float t) {
			t = Math.Clamp (t, 0, 1);
			float d = a.x * b.x + a.y * b.y + a.z * b.z + a.w * b.w, sign = d < 0 ? -1 : 1;
			double angle = Math.Acos (Math.Min (1, d * sign)), wa = 1 - t, wb = t * sign;
			if (angle > 1e-4) {
				wa = Math.Sin (wa * angle) / Math.Sin (angle);
				wb = Math.Sin (t * angle) / Math.Sin (angle) * sign;
			}
			return new Quaternion ((float)(wa * a.x + wb * b.x), (float)(wa * a.y + wb * b.y), (float)(wa * a.z + wb * b.z), (float)(wa * a.w + wb * b.w));
		}
	}
}

namespace UnityEngine.UI {
	public class Text : Component {
		public string text = "";
	}
}

namespace UnityEngine.SceneManagement {
	public static class SceneManager {
		public static void LoadScene (string sceneName) => Engine.next = sceneName;
	}
}
