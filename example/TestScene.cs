using UnityEngine;
using static Parts;

// Scene 2 "Test", the developer's test scene.
public static class TestScene {
	public static void Build() {
	}
}
