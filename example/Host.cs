using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using UnityEngine;

// Does Unity's part and no more: registers the scenes, runs the frames, turns typed commands into
// touches, keys, axes and tilt, and prints the screen and the world.
public class Host {
	public Host(string scene, string prefs, int seed) {
		// The invariant culture makes printed numbers, such as Show's alpha and the vectors in
		// World, use a dot whatever the machine's locale.
		CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
		// Boot clears all engine state, so the seed, prefs and scenes are set after it.
		Engine.Boot();
		UnityEngine.Random.seed = seed;
		PlayerPrefs.Load(prefs);
		Engine.AddScene(0, "Menu", MenuScene.Build);
		Engine.AddScene(1, "Game", GameScene.Build);
		Engine.AddScene(2, "Test", TestScene.Build);
		int index;
		// The scene option may be an index or a name. An unknown name gives -1, which Frame treats
		// as no pending level, so nothing is built.
		Engine.LoadLevel(int.TryParse(scene, out index) ? index : Engine.SceneIndex(scene));
		Frames(2);
	}

	// Runs one command; false once the game has quit or was told to.
	public bool Command(string line) {
		// Empty entries are dropped, so repeated spaces do no harm and a blank line runs no frame.
		string[] w = line.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
		if (w.Length == 0) {
			return true;
		}
		switch (w[0]) {
			case "tap":
				Touch(TouchPhase.Began, At(w, 1));
				// A tap takes two frames, Began and then Ended at one point, and leaves no finger
				// down.
				Touch(TouchPhase.Ended, At(w, 1));
				break;
			case "down":
				Touch(TouchPhase.Began, At(w, 1));
				break;
			case "move":
				Touch(TouchPhase.Moved, At(w, 1));
				break;
			case "up":
				// Up lifts the finger where it is, or at (0, 0) if no finger is down.
				Touch(TouchPhase.Ended, Input.touchCount > 0 ? Input.touches[0].position : new Vector2());
				break;
			case "drag":
				Vector2 from = At(w, 1);
				Vector2 to = At(w, 3);
				Touch(TouchPhase.Began, from);
				// A drag takes seven frames: Began, five Moved steps at fifths of the way, then
				// Ended. From (0, 0) to (100, 50) it moves through (20, 10), (40, 20) and so on to
				// (100, 50).
				for (int i = 1; i <= 5; i++) {
					Touch(TouchPhase.Moved, new Vector2(from.x + (to.x - from.x) * i / 5, from.y + (to.y - from.y) * i / 5));
				}
				Touch(TouchPhase.Ended, to);
				break;
			case "key":
				// The key counts as pressed for exactly one frame; the word must name a KeyCode
				// member.
				Input.keyDown = (KeyCode)Enum.Parse(typeof(KeyCode), w[1]);
				Frames(1);
				Input.keyDown = KeyCode.None;
				break;
			case "axis":
				// Axis and tilt values stay set until changed, and they run no frame by
				// themselves.
				Input.axes[w[1]] = Number(w[2]);
				break;
			case "tilt":
				Input.acceleration = new Vector3(Number(w[1]), 0, 0);
				break;
			case "background":
			case "foreground":
				// OnApplicationPause gets true for background and false for foreground, on each
				// active, started behaviour, and then one frame runs.
				Engine.Each("OnApplicationPause", new object[] { w[0] == "background" });
				Frames(1);
				break;
			case "wait":
				// Seconds become frames of Engine.step (1/30 s): wait 1 runs 30 frames, wait 0.5
				// runs 15, and wait 0.01 rounds to none.
				Frames((int)Math.Round(Number(w[1]) / Engine.step));
				break;
			case "show":
				Show();
				break;
			case "world":
				World();
				break;
			case "quit":
				return false;
			default:
				Console.WriteLine("unknown command: " + line);
				break;
		}
		// If Application.Quit was called during any frame run above, the result is false.
		return !Application.quitting;
	}

	// Unity writes the prefs when the player quits.
	public void Stop() {
		PlayerPrefs.Save();
	}

	public void Frames(int count) {
		// Frames stop at once when the game quits, so a long wait ends early.
		for (int i = 0; i < count && !Application.quitting; i++) {
			Engine.Frame();
		}
	}

	// One frame with the finger at that point; a finger that is not lifted stays there.
	void Touch(TouchPhase phase, Vector2 at) {
		Input.touches = new[] { new Touch { position = at, phase = phase } };
		Frames(1);
		// A finger that began or moved stays down as Stationary for later frames, such as those of
		// a wait.
		Input.touches = phase == TouchPhase.Ended ? new Touch[0] : new[] { new Touch { position = at, phase = TouchPhase.Stationary } };
	}

	static float Number(string s) {
		return float.Parse(s, CultureInfo.InvariantCulture);
	}

	static Vector2 At(string[] w, int i) {
		return new Vector2(Number(w[i]), Number(w[i + 1]));
	}

	static string Path(Transform t) {
		// A child under _global/GameGui/Gameplay prints as _global/GameGui/Gameplay/HealthBar.
		return t.parent ? Path(t.parent) + "/" + t.name : t.name;
	}

	static bool OnScreen(Rect r) {
		// True when the rect has positive size and overlaps the 720 x 1280 screen at all; a rect
		// starting at x 720 counts as off screen.
		return r.width > 0 && r.height > 0 && r.x < Screen.width && r.x + r.width > 0 && r.y < Screen.height && r.y + r.height > 0;
	}

	// The screen as drawn, back to front, then the last frame's GUI labels.
	public void Show() {
		// OrderBy is stable, so objects at the same z keep the order they were made in.
		IEnumerable<GameObject> shown = Engine.SceneObjects().Where(go => go.activeInHierarchy).OrderBy(go => go.transform.position.z);
		foreach (GameObject go in shown) {
			GUITexture g = go.guiTexture;
			if (g && g.enabled && OnScreen(g.GetScreenRect())) {
				Console.WriteLine("texture " + Path(go.transform) + " " + g.GetScreenRect() + " " + (g.texture ? g.texture.name : "none") + " alpha " + g.color.a.ToString("0.##"));
			}
			GUIText t = go.guiText;
			if (t && t.enabled && !string.IsNullOrEmpty(t.text)) {
				Vector3 p = go.transform.position;
				// Text has no size, so its anchor is tested as a 1 x 1 rect; at viewport (0.5,
				// 0.1) with no offset it lands at (360, 128).
				Vector2 at = new Vector2(p.x * Screen.width + t.pixelOffset.x, p.y * Screen.height + t.pixelOffset.y);
				if (OnScreen(new Rect(at.x, at.y, 1, 1))) {
					Console.WriteLine("text " + Path(go.transform) + " (" + at.x.ToString("0.#") + ", " + at.y.ToString("0.#") + ") size " + t.fontSize + ": " + t.text);
				}
			}
		}
		// Engine.Frame clears the labels before each OnGUI pass, so only the last frame's labels
		// appear.
		foreach (string label in GUI.labels) {
			Console.WriteLine("label: " + label);
		}
	}

	// Every active root object, and every active object with a renderer or collider.
	public void World() {
		foreach (GameObject go in Engine.SceneObjects()) {
			// Root objects always print; children print only if they have a renderer or collider,
			// and inactive objects never print.
			if (!go.activeInHierarchy || (go.transform.parent && !go.renderer && !go.collider)) {
				continue;
			}
			string line = Path(go.transform) + " at " + go.transform.position + " scale " + go.transform.localScale + " turn " + go.transform.eulerAngles;
			Renderer r = go.renderer;
			if (r) {
				SkinnedMeshRenderer s = r as SkinnedMeshRenderer;
				line += " color " + r.material.color + " texture " + (r.material.mainTexture ? r.material.mainTexture.name : "none") + (s && s.sharedMesh ? " mesh " + s.sharedMesh.name : "") + (r.enabled ? "" : " hidden");
			}
			if (go.collider && go.collider.enabled) {
				line += (go.collider.isTrigger ? " trigger " : " box ") + go.collider.bounds.size;
			}
			// Animation.Stop sets playing to null, so a stopped animation adds nothing here.
			if (go.animation && go.animation.playing != null) {
				line += " playing " + go.animation.playing;
			}
			Console.WriteLine(line);
		}
	}
}
