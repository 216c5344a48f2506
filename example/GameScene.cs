/*
 * Builds the game scene in code. Build first calls Prefabs, which shapes obstacle, background,
 * coin, bonus, droid-debris and spark templates and registers each under a Resources path, so
 * Resources.Load of that path returns it. Build then creates the player tree, the _global object
 * with music, scripts and a GUI tree, and the camera, door, professor and ad roots. Piece, Part,
 * Sparks, Coin and Bonus are the factories Prefabs uses, and Build also uses Sparks for the
 * player's hit particles. Every template goes through Engine.Prefab, which takes it out of the
 * scene's object list, so it is neither updated nor printed and stays only as a reference.
 */
using UnityEngine;
using static Parts;

// Scene 1 "Game": the player, _global carrying LevelGenerator, InGameGUI and StartStuff with the
// GUI they look up, the camera, the start door, the professor and the ad plug-in; and the prefabs
// the scripts load, in their plainest working form (art is blank).
public static class GameScene {
	public static void Build() {
		// Engine.Load does not clear Resources, so each load of this scene registers the templates
		// again, replacing the earlier entries path by path.
		Prefabs();
		GameObject player = Obj("Player", null, 0, 0, 0);
		Player script = player.AddComponent<Player>();
		// Droids makes new DroidType records on every call, so the player's array has the same
		// values as the menu's but holds separate objects.
		script.droidArray = Droids();
		// The hit-spark template is out of the scene's object list (see Sparks), so it is kept
		// here only as a reference.
		script.hitParticles = Sparks("HitSparks");
		script.playerVoices = new AudioClip[] { Clip("Voice1", 1), Clip("Voice2", 1) };
		player.AddComponent<Rigidbody>();
		Box(player, 1, 1, 1);
		player.AddComponent<AudioSource>();
		GameObject shield = Obj("ShieldSphere", player, 0, 0, 0);
		shield.AddComponent<Renderer>();
		// The shield starts inactive, so nothing under it counts as activeInHierarchy until a
		// script turns it on.
		shield.SetActive(false);
		Obj("RestoreExplosion", player, 0, 0, 0).AddComponent<ParticleSystem>();
		Obj("BootParticles", player, 0, 0.5f, 0).AddComponent<ParticleSystem>();
		GameObject droid = Obj("Droid", player, 0, 0, 0);
		droid.AddComponent<Animation>();
		Obj("Droid1Mesh", droid, 0, 0, 0).AddComponent<SkinnedMeshRenderer>();
		Obj("metarig", droid, 0, 0, 0);

		GameObject global = Obj("_global", null, 0, 0, 0);
		AudioSource music = global.AddComponent<AudioSource>();
		music.clip = Clip("GameMusic", 60);
		// With playOnAwake set, Engine.StartAll plays GameMusic once, on the first frame _global
		// is active.
		music.playOnAwake = true;
		global.AddComponent<LevelGenerator>();
		global.AddComponent<InGameGUI>().style = new GUIStyle();
		global.AddComponent<StartStuff>();
		// The z given to Obj and Tex is local. Through transform.position.z it sets Host.Show's
		// back-to-front order and decides which texture Engine.MouseDown picks as front-most.
		GameObject gui = Obj("GameGui", global, 0, 0, 1);
		// Flash sits at z 10, over the gameplay bars, but starts disabled, so it is neither shown
		// nor touched.
		Tex("Flash", gui, 10, "Flash").enabled = false;
		GameObject gameplay = Obj("Gameplay", gui, 0, 1, 0);
		Tex("HealthBar", gameplay, 0, "HealthBar");
		Tex("NitroBar", gameplay, 0, "NitroBar");
		Tex("Health", gameplay, 1, "Health");
		Tex("Nitro", gameplay, 1, "Nitro");
		Tex("CoinBar", gameplay, 0, "CoinBar");
		Tex("HeightBar", gameplay, 0, "HeightBar");
		Text("CoinText", gameplay, 1);
		Text("HeightText", gameplay, 1);
		// PauseButton sits on the texture's own object, which is the object Engine.MouseDown sends
		// OnMouseDown to.
		Tex("PauseButton", gui, 2, "PauseButton").gameObject.AddComponent<PauseButton>();
		// Art(null) leaves Bubble without a texture, and alpha 0 makes it invisible; Show prints
		// it as texture none, alpha 0.
		Tex("Bubble", gui, 3, null).color = new Color(1, 1, 1, 0);
		// Pause sits at z 20, in front of the gameplay GUI, and starts inactive, so its children
		// are not drawn, touched or run until it is activated.
		GameObject pause = Obj("Pause", gui, 0, 0, 20);
		Tex("PauseBackground", pause, 0, "PauseBackground");
		Tex("HomeButton", pause, 1, "HomeButton");
		Tex("RestartButton", pause, 1, "RestartButton");
		Tex("PlayButton", pause, 1, "PlayButton");
		Tex("ScoreBar", pause, 1, "ScoreBar");
		Text("ScoreText", pause, 2);
		Tex("LightButton", pause, 2, "LightButton");
		pause.SetActive(false);
		// Black hangs straight from _global at z 30, in front of every other GUI part here, and is
		// opaque.
		Tex("Black", global, 30, "Black").color = new Color(0, 0, 0, 1);

		Obj("Main Camera", null, 0, 0, -10);
		GameObject door = Obj("StartDoor", null, 0, 2, 0);
		door.AddComponent<Animation>();
		door.AddComponent<Renderer>();
		GameObject professor = Obj("Professor", null, 3, 2, 0);
		professor.AddComponent<Animation>();
		professor.AddComponent<Renderer>();
		Obj("AdMobPlugin", null, 0, 0, 0).AddComponent<AdMobPlugin>();
	}

	static void Prefabs() {
		// Piece puts the box centre at (x, -height/2). Block therefore spans x -1.47 ± 0.735, from
		// -2.205 to -0.735, and y from -1 to 0.
		GameObject block = Piece("Block", null, -1.47f, 1.47f, 1, false);
		block.AddComponent<SimpleCollision>();
		Resources.Register("Prefabs/Obstacles/Simple/Block", block);
		GameObject electric = Piece("Electric", null, 0, 1.47f, 2, false);
		electric.AddComponent<HotSurface>();
		Resources.Register("Prefabs/Obstacles/Medium/Electric", electric);
		GameObject glass = Piece("GlassWall", null, -1.47f, 1.47f, 1, false);
		glass.AddComponent<SimpleCollision>();
		// The glass trigger spans x 0.73 ± 1.465, from -0.735 to 2.195, so it starts where
		// GlassWall's solid part (the same shape as Block) ends. Its Breakable sits on the child,
		// not on the wall.
		Piece("Glass", glass, 0.73f, 2.93f, 1, true).AddComponent<Breakable>();
		Resources.Register("Prefabs/Obstacles/Hard/GlassWall", glass);
		// FinishRoom is the only piece spanning the full 4.4 width; it is two units deep and
		// carries no script.
		Resources.Register("Prefabs/Obstacles/FinishRoom", Piece("FinishRoom", null, 0, 4.4f, 2, false));
		GameObject back = Obj("Back1", null, 0, 0, 5);
		back.AddComponent<Renderer>();
		Resources.Register("Prefabs/Backs/Back1", back);

		// One CoinSparks template is shared by all three coins and both bonuses.
		GameObject sparks = Sparks("CoinSparks");
		Coin("Coin1Small", coinType.small, sparks);
		Coin("Coin2Medium", coinType.medium, sparks);
		Coin("Coin3Big", coinType.big, sparks);
		Bonus("Health", powerupType.standardHealth, sparks);
		Bonus("Nitro", powerupType.standardNitro, sparks);

		// DroidPhysics holds a bare mesh plus two loose bodies: metarig (size 1) and Head (size
		// 0.5, placed 0.7 up).
		GameObject physics = Obj("DroidPhysics", null, 0, 0, 0);
		Obj("Droid1Mesh", physics, 0, 0, 0).AddComponent<SkinnedMeshRenderer>();
		Part("metarig", physics, 0, 1);
		Part("Head", physics, 0.7f, 0.5f);
		Resources.Register("Prefabs/Droids/DroidPhysics", physics);
		GameObject parts = Obj("GreenParts", null, 0, 0, 0);
		parts.AddComponent<PlayerParticles>();
		Part("Piece1", parts, 0.3f, 0.3f);
		Part("Piece2", parts, -0.3f, 0.3f);
		Resources.Register("Prefabs/Misc/GreenParts", parts);
		Resources.Register("Prefabs/Particles/SparksPart", Sparks("SparksPart"));
		Resources.Register("Prefabs/Particles/GreenSparksPart", Sparks("GreenSparksPart"));
	}

	// A box hanging down from its top, over part of the shaft's 4.4 width.
	static GameObject Piece(string name, GameObject parent, float x, float width, float height, bool trigger) {
		GameObject go = Obj(name, parent, 0, 0, 0);
		go.AddComponent<Renderer>();
		Collider c = Box(go, width, height, 1);
		// The centre is lowered by half the height, so the box's top face lies at the object's
		// origin; a piece of height 2 spans y -2 to 0.
		c.center = new Vector3(x, -height / 2, 0);
		c.isTrigger = trigger;
		return go;
	}

	static void Part(string name, GameObject parent, float y, float size) {
		GameObject go = Obj(name, parent, 0, y, 0);
		go.AddComponent<Renderer>();
		go.AddComponent<Rigidbody>();
		Box(go, size, size, size);
	}

	static GameObject Sparks(string name) {
		GameObject go = Obj(name, null, 0, 0, 0);
		go.AddComponent<ParticleSystem>();
		go.AddComponent<SelfDestruction>().time = 1;
		// Engine.Prefab removes the tree from the scene list and clears the root's destroyed flag,
		// so the returned root stays a live reference outside the scene.
		return Engine.Prefab(go);
	}

	static void Coin(string name, coinType type, GameObject sparks) {
		GameObject go = Obj(name, null, 0, 0, 0);
		// The 0.8 x 0.8 trigger box and Coins sit on the root, while the visible, animated coin is
		// the child named Coin.
		Box(go, 0.8f, 0.8f, 1).isTrigger = true;
		Coins coins = go.AddComponent<Coins>();
		coins.type = type;
		coins.coinParticle = sparks;
		GameObject coin = Obj("Coin", go, 0, 0, 0);
		coin.AddComponent<Animation>();
		coin.AddComponent<Renderer>();
		Resources.Register("Prefabs/Coins/" + name, go);
	}

	static void Bonus(string name, powerupType type, GameObject sparks) {
		GameObject go = Obj(name, null, 0, 0, 0);
		go.AddComponent<Renderer>();
		// Unlike a coin, a bonus draws on its root and has no animated child; its path is, for
		// example, Prefabs/Bonus/Health.
		Box(go, 0.8f, 0.8f, 1).isTrigger = true;
		PowerUps bonus = go.AddComponent<PowerUps>();
		bonus.type = type;
		bonus.coinParticle = sparks;
		Resources.Register("Prefabs/Bonus/" + name, go);
	}
}
