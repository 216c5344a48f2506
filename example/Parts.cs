/*
 * Shared builders for the scene files. Obj makes a named object under an optional parent at a
 * local position, and Tex, Text and Box add a GUITexture, GUIText or box collider. Art and Clip
 * make named blank assets, and Droids returns a new array of three droid records on each call.
 */
using UnityEngine;

// What a scene file would hold, made in code: objects, their GUI parts and blank art.
public static class Parts {
	public static GameObject Obj(string name, GameObject parent, float x, float y, float z) {
		GameObject go = new GameObject(name);
		if (parent) {
			go.transform.parent = parent.transform;
		}
		// The position is set after parenting, so x, y and z are relative to the parent.
		go.transform.localPosition = new Vector3(x, y, z);
		return go;
	}

	public static GUITexture Tex(string name, GameObject parent, float z, string texture) {
		// The pixelInset stays zero, so the texture has no screen size and Show skips it until a
		// script sets one.
		GUITexture g = Obj(name, parent, 0, 0, z).AddComponent<GUITexture>();
		g.texture = Art(texture);
		return g;
	}

	public static GUIText Text(string name, GameObject parent, float z) {
		return Obj(name, parent, 0, 0, z).AddComponent<GUIText>();
	}

	public static Texture2D Art(string name) {
		// A null name gives no texture, which Show prints as none.
		return name == null ? null : new Texture2D(1, 1) { name = name };
	}

	public static AudioClip Clip(string name, float length) {
		return new AudioClip { name = name, length = length };
	}

	// The droids of the inspector, in the menu and the game alike.
	public static DroidType[] Droids() {
		return new DroidType[] { Droid("Bolt", "BOLTDESCR", 0), Droid("Spark", "SPARKDESCR", 500), Droid("Titan", "TITANDESCR", 1500) };
	}

	static DroidType Droid(string name, string description, float price) {
		return new DroidType { droidName = name, droidDescription = description, mesh = new Mesh { name = name }, texture = Art(name), droidPrice = price };
	}

	public static Collider Box(GameObject go, float x, float y, float z) {
		Collider c = go.AddComponent<Collider>();
		c.size = new Vector3(x, y, z);
		return c;
	}
}
