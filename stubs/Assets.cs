// Stand-in for the Unity engine (not the engine itself): assets and Resources, PlayerPrefs,
// sound, animation, particles, renderers and the GUI, in plain form. What a player would hear
// goes to standard output, a line each.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;

namespace UnityEngine {
	public class Texture : Object {
	}

	public class Texture2D : Texture {
		public Texture2D(int width, int height) {
		}
	}

	public class Mesh : Object {
	}

	public class TextAsset : Object {
		public string text;
	}

	public class AudioClip : Object {
		public float length;
	}

	// The game's Resources folder copied into the build output, and the prefabs the host registers.
	public static class Resources {
		static Dictionary<string, Object> loaded = new Dictionary<string, Object>();
		static string folder = Path.Combine(AppContext.BaseDirectory, "Resources");

		public static void Register(string path, GameObject prefab) {
			loaded[path] = Engine.Prefab(prefab);
		}
		public static Object Load(string path) {
			Object asset;
			if (loaded.TryGetValue(path, out asset)) {
				return asset;
			}
			string dir = Path.Combine(folder, Path.GetDirectoryName(path));
			if (!Directory.Exists(dir)) {
				return null;
			}
			foreach (string file in Directory.GetFiles(dir, Path.GetFileName(path) + ".*")) {
				asset = Read(file);
				loaded[path] = asset;
				return asset;
			}
			return null;
		}
		static Object Read(string file) {
			string name = Path.GetFileNameWithoutExtension(file);
			switch (Path.GetExtension(file)) {
				case ".png":
					return new Texture2D(1, 1) { name = name };
				case ".wav":
					byte[] wav = File.ReadAllBytes(file);
					return new AudioClip { name = name, length = (wav.Length - 44) / (float)BitConverter.ToInt32(wav, 28) };
				default:
					return new TextAsset { name = name, text = File.ReadAllText(file) };
			}
		}
		public static Object Load(string path, Type type) {
			Object asset = Load(path);
			return type.IsInstanceOfType(asset) ? asset : null;
		}
		public static T Load<T>(string path) where T : Object {
			return Load(path) as T;
		}
		public static T[] LoadAll<T>(string path) where T : Object {
			path = path.TrimEnd('/');
			List<T> found = new List<T>();
			string dir = Path.Combine(folder, path);
			if (Directory.Exists(dir)) {
				foreach (string file in Directory.GetFiles(dir)) {
					Load(path + "/" + Path.GetFileNameWithoutExtension(file));
				}
			}
			List<string> keys = new List<string>(loaded.Keys);
			keys.Sort(string.CompareOrdinal);
			foreach (string key in keys) {
				T asset = loaded[key] as T;
				if (asset && key.Substring(0, Math.Max(0, key.LastIndexOf('/'))) == path) {
					found.Add(asset);
				}
			}
			return found.ToArray();
		}
	}

	// Kept in a plain key=value file whose path the host sets.
	public static class PlayerPrefs {
		static Dictionary<string, string> values = new Dictionary<string, string>();
		static string file;

		public static void Load(string path) {
			file = path;
			values.Clear();
			if (File.Exists(path)) {
				foreach (string line in File.ReadAllLines(path)) {
					int eq = line.IndexOf('=');
					if (eq > 0) {
						values[line.Substring(0, eq)] = line.Substring(eq + 1);
					}
				}
			}
		}
		public static void Save() {
			List<string> lines = new List<string>();
			foreach (KeyValuePair<string, string> v in values) {
				lines.Add(v.Key + "=" + v.Value);
			}
			File.WriteAllLines(file, lines);
		}
		public static bool HasKey(string key) {
			return values.ContainsKey(key);
		}
		public static int GetInt(string key) {
			int value;
			return values.ContainsKey(key) && int.TryParse(values[key], NumberStyles.Integer, CultureInfo.InvariantCulture, out value) ? value : 0;
		}
		public static float GetFloat(string key) {
			float value;
			return values.ContainsKey(key) && float.TryParse(values[key], NumberStyles.Float, CultureInfo.InvariantCulture, out value) ? value : 0;
		}
		public static string GetString(string key) {
			return values.ContainsKey(key) ? values[key] : "";
		}
		public static void SetInt(string key, int value) {
			values[key] = value.ToString(CultureInfo.InvariantCulture);
		}
		public static void SetFloat(string key, float value) {
			values[key] = value.ToString(CultureInfo.InvariantCulture);
		}
		public static void SetString(string key, string value) {
			values[key] = value;
		}
	}

	public class AudioSource : Behaviour {
		public AudioClip clip;
		public bool playOnAwake;
		internal bool isPlaying;
		internal bool awoke;
		bool on = true;

		public override bool enabled {
			get { return on; }
			set {
				if (on && !value && isPlaying) {
					Console.WriteLine("music stops: " + clip.name);
					isPlaying = false;
				}
				on = value;
				if (value && playOnAwake && !isPlaying) {
					Play();
				}
			}
		}
		public void Play() {
			if (on) {
				Console.WriteLine("music plays: " + clip.name);
				isPlaying = true;
			}
		}
		public void Pause() {
			if (on) {
				Console.WriteLine("music paused: " + clip.name);
				isPlaying = false;
			}
		}
		public void PlayOneShot(AudioClip sound) {
			if (on && sound) {
				Console.WriteLine("sound: " + sound.name);
			}
		}
	}

	public class AnimationState {
		public int layer;
		public float speed = 1;
	}

	// Clips are art: a state is made on first use, and the clip played is kept by name.
	public class Animation : Behaviour {
		public string playing;
		Dictionary<string, AnimationState> states = new Dictionary<string, AnimationState>();

		internal override void OnCloned() {
			states = new Dictionary<string, AnimationState>();
		}
		public AnimationState this[string clip] {
			get {
				// A missing clip gets a new state here, unlike Unity, whose indexer gives null for
				// a clip the Animation lacks.
				if (!states.ContainsKey(clip)) {
					states[clip] = new AnimationState();
				}
				return states[clip];
			}
		}
		/// <summary>
		/// Play returns true here for any name, while Unity returns false when it has no clip to
		/// play.
		/// </summary>
		public bool Play() {
			playing = "default";
			return true;
		}
		public bool Play(string clip) {
			playing = clip;
			return true;
		}
		public void CrossFade(string clip, float fadeLength) {
			playing = clip;
		}
		public void Stop() {
			playing = null;
		}
	}

	public class ParticleSystem : Component {
		internal int emitted;
		public void Emit(int count) {
			emitted += count;
		}
	}

	public class Material {
		public Color color = Color.white;
		public Texture mainTexture;
	}

	public class Renderer : Component {
		public bool enabled = true;
		public Material material = new Material();
		internal override void OnCloned() {
			material = new Material { color = material.color, mainTexture = material.mainTexture };
		}
	}

	public class SkinnedMeshRenderer : Renderer {
		public Mesh sharedMesh;
	}

	// Drawn at the transform's viewport position times the screen, plus the inset.
	public class GUITexture : Behaviour {
		public Texture texture;
		public Rect pixelInset;
		public Color color = Color.white;
		public Rect GetScreenRect() {
			Vector3 p = transform.position;
			// Transform scale is ignored here; in Unity a GUITexture's size also adds localScale
			// times the screen size to the inset.
			return new Rect(p.x * Screen.width + pixelInset.x, p.y * Screen.height + pixelInset.y, pixelInset.width, pixelInset.height);
		}
	}

	public class GUIText : Behaviour {
		public string text;
		public Vector2 pixelOffset;
		public int fontSize;
	}

	public class GUIStyle {
		public int fontSize;
	}

	public static class GUI {
		// The labels of the last frame's OnGUI.
		public static List<string> labels = new List<string>();
		public static void Label(Rect position, string text, GUIStyle style) {
			// Only the text is kept here; position and style are ignored and nothing is drawn,
			// unlike Unity's GUI.Label.
			labels.Add(text);
		}
	}
}
