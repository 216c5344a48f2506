// Stand-in for the Unity engine (not the engine itself): the player loop in frames of a fixed
// step of simulated time, scenes, messages, coroutines, Invoke, and the static services the
// scripts call (Time, Screen, Input, Application, Debug, Handheld).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine {
	public enum SendMessageOptions { RequireReceiver, DontRequireReceiver }
	public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }
	public enum KeyCode { None, Escape }

	public class Coroutine {
		internal MonoBehaviour owner;
		internal IEnumerator body;
		internal float until;
		internal int frame;
	}

	public class WaitForSeconds {
		internal float seconds;
		public WaitForSeconds(float seconds) {
			this.seconds = seconds;
		}
	}

	// The host's side of the stand-in: scenes by index and name, and one frame at a time.
	public static class Engine {
		public const float step = 1 / 30f;
		internal static int frameCount;
		internal static List<GameObject> objects = new List<GameObject>();
		internal static List<Coroutine> routines = new List<Coroutine>();
		internal static List<Invocation> invokes = new List<Invocation>();
		internal static List<KeyValuePair<Object, float>> doomed = new List<KeyValuePair<Object, float>>();
		static Dictionary<int, KeyValuePair<string, Action>> scenes = new Dictionary<int, KeyValuePair<string, Action>>();
		static int pendingLevel = -1;

		internal class Invocation {
			public MonoBehaviour owner;
			public string method;
			public float time;
		}

		// Every object of the scene, in the order made.
		public static GameObject[] SceneObjects() {
			return objects.ToArray();
		}
		public static void AddScene(int index, string name, Action build) {
			scenes[index] = new KeyValuePair<string, Action>(name, build);
		}
		public static int SceneIndex(string name) {
			foreach (KeyValuePair<int, KeyValuePair<string, Action>> s in scenes) {
				if (s.Value.Key == name) {
					return s.Key;
				}
			}
			return -1;
		}
		// Starts anew: time at zero, no scene, no input.
		public static void Boot() {
			objects.Clear();
			routines.Clear();
			invokes.Clear();
			doomed.Clear();
			Physics.contacts.Clear();
			Time.time = Time.realtimeSinceStartup = Time.deltaTime = 0;
			Time.timeScale = 1;
			frameCount = 0;
			Application.quitting = false;
			Input.touches = new Touch[0];
			Input.axes.Clear();
			Input.keyDown = KeyCode.None;
			Input.acceleration = Vector3.zero;
			GUI.labels.Clear();
		}
		public static void LoadLevel(int index) {
			pendingLevel = index;
		}

		public static void Frame() {
			frameCount++;
			// Here deltaTime is a fixed 1/30 s times timeScale, and realtimeSinceStartup grows by
			// 1/30 s per frame, where Unity measures both from the real clock.
			Time.deltaTime = step * Time.timeScale;
			Time.time += Time.deltaTime;
			Time.realtimeSinceStartup += step;
			StartAll();
			MouseDown();
			Physics.Step();
			Each("Update", null);
			RunRoutines();
			RunInvokes();
			GUI.labels.Clear();
			Each("OnGUI", null);
			Reap();
			if (pendingLevel >= 0) {
				Load(pendingLevel);
			}
		}

		static void Load(int index) {
			pendingLevel = -1;
			foreach (GameObject go in objects) {
				go.destroyed = true;
			}
			objects.Clear();
			routines.Clear();
			invokes.Clear();
			doomed.Clear();
			Physics.contacts.Clear();
			Application.loadedLevel = index;
			Console.WriteLine("level loaded: " + index + " " + scenes[index].Key);
			scenes[index].Value();
		}

		static IEnumerable<MonoBehaviour> Behaviours() {
			foreach (GameObject go in objects.ToArray()) {
				foreach (Component c in go.components.ToArray()) {
					MonoBehaviour b = c as MonoBehaviour;
					if (b && go && go.activeInHierarchy && b.enabled) {
						yield return b;
					}
				}
			}
		}
		// Start once, when first active and enabled, before the first Update.
		static void StartAll() {
			foreach (GameObject go in objects.ToArray()) {
				foreach (Component c in go.components.ToArray()) {
					AudioSource a = c as AudioSource;
					if (a && a.playOnAwake && !a.awoke && go.activeInHierarchy) {
						a.awoke = true;
						a.Play();
					}
				}
			}
			bool more = true;
			while (more) {
				more = false;
				foreach (MonoBehaviour b in Behaviours()) {
					if (!b.started) {
						b.started = true;
						more = true;
						Call(b, "Start", null);
					}
				}
			}
		}
		// Each active and started behaviour, in the order made.
		public static void Each(string method, object[] args) {
			foreach (MonoBehaviour b in Behaviours()) {
				if (b.started) {
					Call(b, method, args);
				}
			}
		}
		// A touch that begins on a GUITexture sends it OnMouseDown, as Unity turns touches into mouse events.
		static void MouseDown() {
			// This stub sends only OnMouseDown, only on a touch's Began frame and only to the
			// front GUITexture, while Unity also sends OnMouseUp, OnMouseDrag and the other mouse
			// events, to colliders as well as GUI elements.
			if (Input.touchCount == 0 || Input.touches[0].phase != TouchPhase.Began) {
				return;
			}
			GUITexture top = null;
			foreach (GameObject go in objects.ToArray()) {
				GUITexture g = go.guiTexture;
				if (g && g.enabled && go.activeInHierarchy && g.GetScreenRect().Contains(Input.touches[0].position)) {
					if (!top || go.transform.position.z >= top.transform.position.z) {
						top = g;
					}
				}
			}
			if (top) {
				top.SendMessage("OnMouseDown", null, SendMessageOptions.DontRequireReceiver);
			}
		}

		static MethodInfo Method(Type type, string name) {
			for (Type t = type; t != null; t = t.BaseType) {
				foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)) {
					if (m.Name == name && m.GetParameters().Length <= 1) {
						return m;
					}
				}
			}
			return null;
		}
		// Calls the method if the behaviour has it; returns whether it had it.
		static bool Call(MonoBehaviour b, string name, object[] args) {
			MethodInfo m = Method(b.GetType(), name);
			if (m == null) {
				return false;
			}
			ParameterInfo[] ps = m.GetParameters();
			object[] pass = new object[ps.Length];
			if (ps.Length == 1 && args != null) {
				object v = args[0];
				Type p = ps[0].ParameterType;
				pass[0] = v == null || p.IsInstanceOfType(v) ? v : Convert.ChangeType(v, p, System.Globalization.CultureInfo.InvariantCulture);
			}
			try {
				IEnumerator routine = m.Invoke(b, pass) as IEnumerator;
				if (routine != null) {
					StartCoroutine(b, routine);
				}
			} catch (TargetInvocationException e) {
				Console.WriteLine("error: " + e.InnerException);
			}
			return true;
		}
		internal static void Send(GameObject go, string method, object[] args, SendMessageOptions options) {
			bool received = false;
			foreach (Component c in go.components.ToArray()) {
				MonoBehaviour b = c as MonoBehaviour;
				if (b && Call(b, method, args)) {
					received = true;
				}
			}
			if (!received && options == SendMessageOptions.RequireReceiver) {
				Console.WriteLine("error: SendMessage " + method + " has no receiver on " + go.name);
			}
		}

		internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator body) {
			Coroutine r = new Coroutine { owner = owner, body = body };
			if (Advance(r)) {
				routines.Add(r);
			}
			return r;
		}
		static bool Advance(Coroutine r) {
			try {
				if (!r.body.MoveNext()) {
					return false;
				}
			} catch (Exception e) {
				Console.WriteLine("error: " + e);
				return false;
			}
			WaitForSeconds wait = r.body.Current as WaitForSeconds;
			// Any yield other than WaitForSeconds resumes on the next frame here; Unity waits for
			// a yielded Coroutine to finish and handles its other yield instructions in their own
			// ways.
			r.until = Time.time + (wait != null ? wait.seconds : 0);
			r.frame = frameCount;
			return true;
		}
		static void RunRoutines() {
			foreach (Coroutine r in routines.ToArray()) {
				if (!r.owner || !r.owner.gameObject.activeInHierarchy) {
					routines.Remove(r);
				} else if (r.frame < frameCount && Time.time >= r.until - 0.0001f && !Advance(r)) {
					routines.Remove(r);
				}
			}
		}
		// Invokes that are due, in the order asked.
		static void RunInvokes() {
			foreach (Invocation call in invokes.ToArray()) {
				if (call.time <= Time.time) {
					invokes.Remove(call);
					if (call.owner) {
						Call(call.owner, call.method, null);
					}
				}
			}
		}
		static void Reap() {
			foreach (KeyValuePair<Object, float> d in doomed.ToArray()) {
				if (d.Value <= Time.time + 0.0001f) {
					doomed.Remove(d);
					Kill(d.Key);
				}
			}
		}
		static void Kill(Object obj) {
			GameObject go = obj as GameObject;
			Component c = obj as Component;
			if (go) {
				go.transform.SetParent(null);
				Forget(go);
			} else if (c) {
				c.gameObject.components.Remove(c);
			}
			if (!ReferenceEquals(obj, null)) {
				obj.destroyed = true;
			}
		}
		// Takes a tree out of the scene to serve as a prefab, as the inspector's references to assets do.
		public static GameObject Prefab(GameObject go) {
			Forget(go);
			go.destroyed = false;
			return go;
		}
		// Takes a tree out of the scene.
		static void Forget(GameObject go) {
			objects.Remove(go);
			go.destroyed = true;
			foreach (Transform child in go.transform.children) {
				Forget(child.gameObject);
			}
		}
	}

	public static class Time {
		public static float time;
		public static float deltaTime;
		public static float timeScale = 1;
		public static float realtimeSinceStartup;
	}

	public static class Screen {
		/// <summary>
		/// The screen is fixed at 720 x 1280 here, where Unity reports the real display.
		/// </summary>
		public static int width = 720;
		public static int height = 1280;
	}

	public struct Touch {
		public Vector2 position;
		public TouchPhase phase;
	}

	// Set by the host each frame.
	public static class Input {
		public static Touch[] touches = new Touch[0];
		public static Dictionary<string, float> axes = new Dictionary<string, float>();
		public static KeyCode keyDown;
		public static Vector3 acceleration;
		public static int touchCount { get { return touches.Length; } }
		public static bool GetKeyDown(KeyCode key) {
			return keyDown == key;
		}
		public static float GetAxis(string axis) {
			float value;
			// An unknown axis gives 0 here, while Unity throws for an axis that is not set up.
			return axes.TryGetValue(axis, out value) ? value : 0;
		}
	}

	public static class Application {
		public static int loadedLevel;
		public static bool quitting;
		public static void LoadLevel(int index) {
			Engine.LoadLevel(index);
		}
		public static void LoadLevel(string name) {
			Engine.LoadLevel(Engine.SceneIndex(name));
		}
		public static void OpenURL(string url) {
			Console.WriteLine("open url: " + url);
		}
		public static void Quit() {
			Console.WriteLine("quit");
			quitting = true;
		}
	}

	public static class Debug {
		public static void Log(object message) {
			Console.WriteLine("log: " + message);
		}
	}

	public static class Handheld {
		public static void Vibrate() {
			Console.WriteLine("vibrate");
		}
	}
}
