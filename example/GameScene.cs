using UnityEngine;
using static Parts;

// Scene 1 "Game".
public static class GameScene {
	public static void Build() {
	}
}
