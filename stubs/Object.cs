// Stand-in for the Unity engine (not the engine itself): objects, components and the transform
// tree, in the plain form the game's scripts rely on.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine {
	public class Object {
		public virtual string name { get; set; }
		internal bool destroyed;

		// An Object tests false when it is null or destroyed, as in Unity.
		public static implicit operator bool(Object o) {
			return !ReferenceEquals(o, null) && !o.destroyed;
		}
		public static bool operator ==(Object a, Object b) {
			if (!a || !b) {
				return !a && !b;
			}
			return ReferenceEquals(a, b);
		}
		public static bool operator !=(Object a, Object b) {
			return !(a == b);
		}
		public override bool Equals(object o) {
			return ReferenceEquals(this, o);
		}
		public override int GetHashCode() {
			return System.Runtime.CompilerServices.RuntimeHelpers.GetHashCode(this);
		}

		// Copies a GameObject tree with its components; references inside the tree point at the copies.
		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation) {
			Dictionary<Object, Object> map = new Dictionary<Object, Object>();
			// Only a GameObject can be copied here; a Component fails this cast, whereas Unity
			// copies the component's whole object.
			GameObject copy = Copy((GameObject)original, null, map);
			copy.name = original.name + "(Clone)";
			// The rotation argument is ignored in this stub, whereas Unity gives the copy that
			// rotation.
			copy.transform.position = position;
			foreach (Object made in map.Values) {
				if (made is Component && !(made is Transform)) {
					Relink(made, map);
				}
			}
			return copy;
		}
		static GameObject Copy(GameObject source, Transform parent, Dictionary<Object, Object> map) {
			GameObject go = new GameObject(source.name);
			go.layer = source.layer;
			go.activeSelf = source.activeSelf;
			go.transform.SetParent(parent);
			go.transform.localPosition = source.transform.localPosition;
			go.transform.localScale = source.transform.localScale;
			go.transform.eulerAngles = source.transform.eulerAngles;
			map[source] = go;
			map[source.transform] = go.transform;
			foreach (Component c in source.components) {
				if (!(c is Transform)) {
					map[c] = c.CloneFor(go);
				}
			}
			foreach (Transform child in source.transform.children) {
				Copy(child.gameObject, go.transform, map);
			}
			return go;
		}
		static void Relink(Object made, Dictionary<Object, Object> map) {
			for (Type t = made.GetType(); t != typeof(Component); t = t.BaseType) {
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)) {
					Object value = f.GetValue(made) as Object;
					if (!ReferenceEquals(value, null) && map.ContainsKey(value)) {
						f.SetValue(made, map[value]);
					}
				}
			}
		}

		public static void Destroy(Object obj) {
			Destroy(obj, 0);
		}
		// Takes effect at the end of the frame, or once that much game time has passed.
		public static void Destroy(Object obj, float seconds) {
			Engine.doomed.Add(new KeyValuePair<Object, float>(obj, Time.time + seconds));
		}
	}

	public sealed class GameObject : Object {
		internal List<Component> components = new List<Component>();
		public Transform transform;
		public int layer;
		internal bool activeSelf = true;

		public GameObject(string name) {
			this.name = name;
			transform = (Transform)AddComponent(typeof(Transform));
			Engine.objects.Add(this);
		}
		public bool activeInHierarchy {
			get { return activeSelf && (!transform.parent || transform.parent.gameObject.activeInHierarchy); }
		}
		public bool active {
			get { return activeInHierarchy; }
			set { SetActive(value); }
		}
		public void SetActive(bool value) {
			// Only the flag changes in this stub; Unity also sends OnEnable or OnDisable to the
			// scripts whose active state changes.
			activeSelf = value;
		}
		public Component AddComponent(Type type) {
			Component c = (Component)Activator.CreateInstance(type);
			c.gameObject = this;
			components.Add(c);
			return c;
		}
		public T AddComponent<T>() where T : Component {
			return (T)AddComponent(typeof(T));
		}
		internal Component GetComponent(Type type) {
			foreach (Component c in components) {
				if (type.IsInstanceOfType(c)) {
					return c;
				}
			}
			return null;
		}
		// By type name, the game's own classes included.
		public Component GetComponent(string type) {
			foreach (Component c in components) {
				for (Type t = c.GetType(); t != null; t = t.BaseType) {
					if (t.Name == type) {
						return c;
					}
				}
			}
			return null;
		}
		public void SendMessage(string method) {
			Engine.Send(this, method, null, SendMessageOptions.RequireReceiver);
		}
		public void SendMessage(string method, object value) {
			Engine.Send(this, method, new object[] { value }, SendMessageOptions.RequireReceiver);
		}
		public void SendMessage(string method, object value, SendMessageOptions options) {
			Engine.Send(this, method, new object[] { value }, options);
		}
		public GUITexture guiTexture { get { return (GUITexture)GetComponent(typeof(GUITexture)); } }
		public GUIText guiText { get { return (GUIText)GetComponent(typeof(GUIText)); } }
		public Rigidbody rigidbody { get { return (Rigidbody)GetComponent(typeof(Rigidbody)); } }
		public Collider collider { get { return (Collider)GetComponent(typeof(Collider)); } }
		public Renderer renderer { get { return (Renderer)GetComponent(typeof(Renderer)); } }
		public Animation animation { get { return (Animation)GetComponent(typeof(Animation)); } }
		public AudioSource audio { get { return (AudioSource)GetComponent(typeof(AudioSource)); } }
		public ParticleSystem particleSystem { get { return (ParticleSystem)GetComponent(typeof(ParticleSystem)); } }

		// Finds an active object by name.
		public static GameObject Find(string name) {
			foreach (GameObject go in Engine.objects) {
				// Compares whole names only; Unity's GameObject.Find also reads a name with '/' as
				// a path through the hierarchy.
				if (go.name == name && go.activeInHierarchy) {
					return go;
				}
			}
			return null;
		}
	}

	public class Component : Object {
		public GameObject gameObject;
		public Transform transform { get { return gameObject.transform; } }
		public override string name {
			get { return gameObject.name; }
			set { gameObject.name = value; }
		}
		public bool active {
			get { return gameObject.active; }
			set { gameObject.active = value; }
		}
		public GUITexture guiTexture { get { return gameObject.guiTexture; } }
		public GUIText guiText { get { return gameObject.guiText; } }
		public Rigidbody rigidbody { get { return gameObject.rigidbody; } }
		public Collider collider { get { return gameObject.collider; } }
		public Renderer renderer { get { return gameObject.renderer; } }
		public Animation animation { get { return gameObject.animation; } }
		public AudioSource audio { get { return gameObject.audio; } }
		public ParticleSystem particleSystem { get { return gameObject.particleSystem; } }

		public Component GetComponent(string type) {
			return gameObject.GetComponent(type);
		}
		// This object's and its active descendants' components of that type.
		public Component[] GetComponentsInChildren(Type type) {
			List<Component> found = new List<Component>();
			Collect(transform, type, found);
			return found.ToArray();
		}
		static void Collect(Transform t, Type type, List<Component> found) {
			if (!t.gameObject.activeSelf) {
				return;
			}
			foreach (Component c in t.gameObject.components) {
				if (type.IsInstanceOfType(c)) {
					found.Add(c);
				}
			}
			foreach (Transform child in t.children) {
				Collect(child, type, found);
			}
		}
		public void SendMessage(string method) {
			gameObject.SendMessage(method);
		}
		public void SendMessage(string method, object value, SendMessageOptions options) {
			gameObject.SendMessage(method, value, options);
		}
		internal Component CloneFor(GameObject go) {
			Component c = (Component)MemberwiseClone();
			c.gameObject = go;
			c.OnCloned();
			go.components.Add(c);
			return c;
		}
		internal virtual void OnCloned() {
		}
	}

	public class Behaviour : Component {
		public virtual bool enabled { get; set; } = true;
	}

	public class MonoBehaviour : Behaviour {
		internal bool started;
		internal override void OnCloned() {
			started = false;
		}
		public Coroutine StartCoroutine(IEnumerator routine) {
			return Engine.StartCoroutine(this, routine);
		}
		public Coroutine StartCoroutine_Auto(IEnumerator routine) {
			return Engine.StartCoroutine(this, routine);
		}
		public void Invoke(string method, float delay) {
			Engine.invokes.Add(new Engine.Invocation { owner = this, method = method, time = Time.time + delay });
		}
	}

	public sealed class Transform : Component, IEnumerable {
		internal Transform parentTransform;
		internal List<Transform> children = new List<Transform>();
		public Vector3 localPosition;
		public Vector3 localScale = new Vector3(1, 1, 1);
		public Vector3 eulerAngles;

		// World position over local by translation only.
		public Vector3 position {
			get { return parentTransform ? parentTransform.position + localPosition : localPosition; }
			set { localPosition = parentTransform ? value - parentTransform.position : value; }
		}
		// Keeps the world position, as Unity does.
		public Transform parent {
			get { return parentTransform; }
			set {
				Vector3 world = position;
				SetParent(value);
				position = world;
			}
		}
		internal void SetParent(Transform p) {
			if (parentTransform) {
				parentTransform.children.Remove(this);
			}
			parentTransform = p;
			if (p) {
				p.children.Add(this);
			}
		}
		public Transform root { get { return parentTransform ? parentTransform.root : this; } }
		public int childCount { get { return children.Count; } }
		public Transform GetChild(int index) {
			return children[index];
		}
		// By name or "a/b" path, inactive children included.
		public Transform Find(string path) {
			Transform t = this;
			foreach (string part in path.Split('/')) {
				t = t.children.Find(c => c.name == part);
				if (!t) {
					return null;
				}
			}
			return t;
		}
		public Transform FindChild(string path) {
			return Find(path);
		}
		public IEnumerator GetEnumerator() {
			return children.ToArray().GetEnumerator();
		}
	}
}
