using UnityEngine;
using static Parts;

// Scene 2 "Test", the developer's test scene: the cell grid, the sphere check and the joystick.
public static class TestScene {
	public static void Build() {
		TestGenerator generator = Obj("TestGenerator", null, 0, 0, 0).AddComponent<TestGenerator>();
		generator.redTexture = Art("Red");
		generator.blueTexture = Art("Blue");
		GameObject cell = Obj("Cell", null, 0, 0, 0);
		cell.AddComponent<GUITexture>();
		generator.cellTest = Engine.Prefab(cell);

		GameObject sphere = Obj("Sphere", null, 0, 0, 0);
		sphere.transform.localScale = new Vector3(2, 2, 2);
		sphere.AddComponent<Renderer>();
		sphere.AddComponent<TestSphereCast>();
		Body("Body", 0, new Vector3(-10, 0, 0), new Vector3(2, 0, 0));
		Body("IgnoredBody", 9, new Vector3(0, -20, 0), new Vector3(0, 2, 0));

		GameObject joystick = Obj("Joystick", null, 0, 0, 5);
		joystick.AddComponent<OnScreenJoystick>();
		Tex("JoystickFrame", joystick, 0, "JoystickFrame");
		Tex("JoystickSlider", joystick, 1, "JoystickSlider");
	}

	// A plain body that moves through the sphere on its own.
	static void Body(string name, int layer, Vector3 from, Vector3 velocity) {
		GameObject body = Obj(name, null, from.x, from.y, from.z);
		body.layer = layer;
		Box(body, 1, 1, 1);
		Rigidbody r = body.AddComponent<Rigidbody>();
		r.useGravity = false;
		r.velocity = velocity;
	}
}
