/*
 * Drives the game scene through a scripted Session in xUnit facts, then checks the text its
 * commands return, the world dumps, fields of the game's scripts and the saved PlayerPrefs. Each
 * fact builds a Session from preference lines and a scene name and sends commands such as wait,
 * show, world, tap, drag, axis, tilt and key through Do, whose returned text the asserts search.
 * InGame waits four seconds into the Game scene first. ClearShaft stops the LevelGenerator and
 * destroys what it loaded. Drop instantiates a prefab 1.5 units below the player's root at a
 * chosen x. Each Session sits in a using block, and asserts read Time and PlayerPrefs straight
 * after the commands.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class GameTests {
	// The game scene, waited until the droid falls under control.
	static Session InGame(string prefs = "", int seed = 0) {
		Session s = new Session("Language=English\nSound=1\n" + prefs, "Game", seed);
		s.Do("wait 4");
		return s;
	}

	// No more obstacles in the droid's way, so that only the test's own hazards meet it.
	static void ClearShaft(Session s) {
		LevelGenerator generator = s.Find<LevelGenerator>("_global");
		generator.StopGeneration = true;
		// Destroy only queues each object in the engine stub, so loadedObjects keeps its
		// references and they test false after the frame ends.
		generator.loadedObjects.ForEach(o => Object.Destroy(o));
	}

	static Player PlayerOf(Session s) {
		return s.Find<Player>("Player");
	}

	// A prefab of the scene put right below the falling droid.
	static GameObject Drop(Session s, string prefab, float x) {
		// With the player's root at y = -50, the clone lands at y = -51.5, right in the droid's
		// path; Instantiate names it after the prefab with "(Clone)" added, which later asserts
		// search for.
		return (GameObject)Object.Instantiate(Resources.Load(prefab), new Vector3(x, PlayerOf(s).root.position.y - 1.5f, 0), Quaternion.identity);
	}

	[Fact]
	public void TheStartSequenceOpensTheDoorSendsTheProfessorAwayAndShowsTheBars() {
		using (Session s = new Session("Language=English\nSound=1\nMusic=1\nRobotNumber=4\n", "Game")) {
			string first = s.Do("wait 0.1", "show", "world");
			Assert.Contains("music plays: GameMusic", first);
			// After 0.1 s the full-screen Black overlay must read an alpha whose first decimal is
			// 6 to 9, so the fade has only begun.
			Assert.Matches("Black \\(0, 0, 720, 1280\\) Black alpha 0\\.[6-9]", first);
			Assert.Matches("Professor at .* playing Start0[123]", first);
			string phrase = s.Find<InGameGUI>("_global").dialogText;
			TextManager english = new TextManager("English");
			// The bubble holds one of STARTPHRASE0 to STARTPHRASE8, or the numbered line, whose 5
			// is one above the RobotNumber=4 given to this session.
			Assert.Contains(phrase, Enumerable.Range(0, 9).Select(i => english.GetText("STARTPHRASE" + i)).Concat(new[] { "Test droid number 5 goes down the shaft." }));
			string bubble = s.Do("wait 1", "show");
			Assert.Contains("label: " + phrase, bubble);
			Assert.DoesNotContain("_global/Black", bubble);
			Assert.Contains("sound: Dooropen", s.Do("wait 2"));
			// About 6.2 s after loading (0.1 + 1 + 2 + 3.1), the door is back at its place, the
			// professor and the bubble are gone and the health bar is on screen.
			string later = s.Do("wait 3.1", "show", "world");
			Assert.Contains("StartDoor at (0, 2, 0) scale (1, 1, 1) turn (0, 0, 0) color (1, 1, 1, 1) texture none playing default", later);
			Assert.DoesNotContain("Professor", later);
			Assert.DoesNotContain("label:", later);
			Assert.Contains("Gameplay/HealthBar (652.6, 7", later);
		}
		// With Music=0 the same start makes the game music stop instead of play.
		using (Session s = new Session("Language=English\nMusic=0\n", "Game")) {
			Assert.Contains("music stops: GameMusic", s.Do("wait 0.1"));
		}
	}

	[Fact]
	public void TheDroidChosenInTheMenuFallsWithTheBoughtUpgrades() {
		using (Session s = InGame("DroidToLoad=2\nHealthLevelValue=160\nNitroLevelValue=70\nRestoreLevelValue=5\n")) {
			Player player = PlayerOf(s);
			// Each upgrade value arrives unchanged: HealthLevelValue in maximumHealth,
			// NitroLevelValue in maximumNitro and RestoreLevelValue in secondsToRagdoll, while
			// DroidToLoad=2 gives the Titan texture and mesh.
			Assert.Equal(160, player.maximumHealth);
			Assert.Equal(70, player.maximumNitro);
			Assert.Equal(5, player.secondsToRagdoll);
			Assert.Contains("texture Titan mesh Titan", s.Do("world"));
			Drop(s, "Prefabs/Obstacles/Simple/Block", 1.47f);
			// After the hit, the DroidPhysics clone carries the same Titan mesh, and
			// Player/Droid/Droid1Mesh is still in the world.
			string ragdoll = s.Do("wait 0.2", "world");
			Assert.Contains("Player/Droid/Droid1Mesh", ragdoll);
			Assert.Matches("DroidPhysics\\(Clone\\)/Droid1Mesh at .* texture Titan mesh Titan", ragdoll);
		}
	}

	[Fact]
	public void TheShaftIsGeneratedBelowHarderWithDepthAndRemovedAbove() {
		using (Session s = new Session("", "Game")) {
			LevelGenerator generator = s.Find<LevelGenerator>("_global");
			// Right after loading, before any wait, the generator has already built further below
			// the droid than viewDistance.
			Assert.True(generator.lastPositionY < PlayerOf(s).root.position.y - generator.viewDistance);
		}
		using (Session s = InGame()) {
			LevelGenerator generator = s.Find<LevelGenerator>("_global");
			Player player = PlayerOf(s);
			s.Do("wait 10");
			// After 10 s nothing loaded lies more than 2 above the droid, the deepest piece is
			// over 90 below it, both mirrored and plain x scales occur, and the first two
			// backgrounds are 28 apart.
			Assert.All(generator.loadedObjects, o => Assert.True(o.transform.position.y < player.root.position.y + 2));
			Assert.True(generator.loadedObjects.Last().transform.position.y < player.root.position.y - 90);
			Assert.Contains(generator.loadedObjects, o => o.transform.localScale.x == -1);
			Assert.Contains(generator.loadedObjects, o => o.transform.localScale.x == 1);
			Assert.Equal(28, generator.loadedBackgrounds[0].transform.position.y - generator.loadedBackgrounds[1].transform.position.y);
			GameObject bonus = generator.loadedBonuses[0];
			Assert.Contains(bonus.transform.position.x, player.trackXpositions);
			// Raising totalWay to 200 must bring at least one obstacle other than Block(Clone)
			// within another 10 s.
			generator.totalWay = 200;
			s.Do("wait 10");
			Assert.Contains(generator.loadedObjects, o => o.name != "Block(Clone)");
		}
	}

	[Fact]
	public void LanesNitroAndBreakingFollowKeysAndSwipes() {
		using (Session s = InGame()) {
			ClearShaft(s);
			Player player = PlayerOf(s);
			// A positive Horizontal pulse takes the droid to x = -1.47; the rightward drag that
			// follows leaves it there, and the leftward drag brings it back to 0.
			s.Do("axis Horizontal 1", "wait 0.1", "axis Horizontal 0", "wait 0.3");
			Assert.Equal(-1.47f, player.transform.position.x, 2);
			s.Do("drag 200 600 500 600", "wait 0.3");
			Assert.Equal(-1.47f, player.transform.position.x, 2);
			s.Do("drag 500 600 200 600", "wait 0.3");
			Assert.Equal(0, player.transform.position.x, 2);
			// A Vertical pulse plays Nitro and leaves nitro at 20; 0.4 s later the downward speed
			// must be below 10.
			Assert.Contains("sound: Nitro", s.Do("axis Vertical 1", "wait 0.1", "axis Vertical 0"));
			Assert.Equal(20, player.nitro);
			s.Do("wait 0.4");
			Assert.True(player.rigidbody.velocity.y > -10);
			// An upward drag of 300 px starts the breaking sequence, which is over within 0.6 s,
			// with the camera 4 above the droid's root.
			Assert.Contains("sound: Rotate", s.Do("drag 360 600 360 300"));
			Assert.True(player.inBreakingSequence);
			s.Do("wait 0.6");
			Assert.False(player.inBreakingSequence);
			Assert.Equal(player.root.position.y + 4, GameObject.Find("Main Camera").transform.position.y, 2);
			Drop(s, "Prefabs/Obstacles/Simple/Block", 1.47f);
			// While the droid is ragdolled after the block, a tilt of -1 sets the root body's
			// sideways speed to 5.
			s.Do("wait 0.2", "tilt -1", "wait 0.1");
			Assert.Equal(5, player.root.rigidbody.velocity.x, 2);
		}
	}

	[Fact]
	public void PickupsAddCoinsHealthAndNitroUpToTheMaximum() {
		using (Session s = InGame()) {
			Player player = PlayerOf(s);
			LevelGenerator generator = s.Find<LevelGenerator>("_global");
			int before = generator.coins;
			Drop(s, "Prefabs/Coins/Coin3Big", 0);
			Assert.Contains("sound: Coin", s.Do("wait 0.2"));
			// One Coin3Big adds 9 coins, and the HUD coin text shows the new total.
			Assert.Equal(before + 9, generator.coins);
			Assert.Contains("CoinText (152.8, 1212.1) size 30: " + generator.coins, s.Do("show"));
			// Moving the player to the origin and waiting again must leave the count at before +
			// 9, so the pickup counts only once.
			player.transform.position = Vector3.zero;
			s.Do("wait 0.1");
			Assert.Equal(before + 9, generator.coins);
			player.health = 50;
			player.nitro = 30;
			Drop(s, "Prefabs/Bonus/Health", 0);
			s.Do("wait 0.2");
			// Health 50 + 30 = 80 and nitro 30 + 10 = 40; a second health pickup from 80 would
			// reach 110 but stops at the maximum of 100.
			Assert.Equal(80, player.health);
			Drop(s, "Prefabs/Bonus/Nitro", 0);
			s.Do("wait 0.2");
			Assert.Equal(40, player.nitro);
			Drop(s, "Prefabs/Bonus/Health", 0);
			s.Do("wait 0.2");
			Assert.Equal(100, player.health);
		}
	}

	[Fact]
	public void HitsHurtAndRagdollThenTheDroidStandsUpShielded() {
		using (Session s = InGame("RestoreLevelValue=2\n")) {
			ClearShaft(s);
			Player player = PlayerOf(s);
			Drop(s, "Prefabs/Obstacles/Simple/Block", 1.47f);
			s.Do("wait 0.2");
			// The block costs 10 to 12 health and ragdolls the droid.
			Assert.InRange(player.health, 88, 90);
			Assert.Equal(condition.ragdolled, player.state);
			Assert.Contains("HitSparks(Clone)", s.Do("world"));
			// With RestoreLevelValue=2 the droid is restoring 2 s later, shielded, its root held
			// two levels under the player's transform, and normal again 3 s after that.
			s.Do("wait 2");
			Assert.Equal(condition.restoring, player.state);
			Assert.True(player.shieldSphere.active);
			Assert.Equal(player.transform, player.root.parent.parent);
			s.Do("wait 3");
			Assert.Equal(condition.normal, player.state);
			Assert.False(player.shieldSphere.active);
			// An Electric obstacle in the droid's lane costs exactly 10 and ragdolls it again.
			Drop(s, "Prefabs/Obstacles/Medium/Electric", player.transform.position.x);
			float health = player.health;
			s.Do("wait 0.2");
			Assert.Equal(health - 10, player.health);
			Assert.Equal(condition.ragdolled, player.state);
		}
		using (Session s = InGame()) {
			// Without ClearShaft, a glass wall breaks with a sound and costs 10 health; its Glass
			// child is gone at once and its pieces within another 1.1 s.
			GameObject wall = Drop(s, "Prefabs/Obstacles/Hard/GlassWall", 0);
			Assert.Contains("sound: Break", s.Do("wait 0.2"));
			Assert.Equal(90, PlayerOf(s).health);
			Assert.Null(wall.transform.Find("Glass"));
			Assert.Contains("Piece1", s.Do("world"));
			Assert.DoesNotContain("Piece1", s.Do("wait 1.1", "world"));
		}
	}

	[Fact]
	public void TheHudFollowsHealthNitroDepthAndCoins() {
		using (Session s = InGame()) {
			ClearShaft(s);
			PlayerOf(s).health = 40;
			Drop(s, "Prefabs/Bonus/Health", 0);
			string hud = s.Do("wait 0.2", "show");
			// Only the y of the Health bar rectangle is left open; x 659.3, width 43.9 and height
			// 367.3 are fixed, and the depth text reads totalHeight followed by m.
			Assert.Matches("Gameplay/Health \\(659.3, [0-9.]+, 43.9, 367.3\\)", hud);
			Assert.Matches("Gameplay/HeightText \\(557.3, 1212.1\\) size 30: " + PlayerOf(s).totalHeight + "m", hud);
		}
		using (Session s = InGame()) {
			Assert.Matches("Gameplay/Nitro \\(9.3, [0-9.]+, 43.9, 262.4\\)", s.Do("axis Vertical 1", "wait 0.1", "show"));
		}
	}

	[Fact]
	public void DeathEndsTheRunAndSavesTheRecordAndMoneyOnce() {
		using (Session s = InGame("HealthLevelValue=10\nMoney=7\nRobotNumber=2\n")) {
			Player player = PlayerOf(s);
			LevelGenerator generator = s.Find<LevelGenerator>("_global");
			// With Money=7 and coins set to 5, the saved Money must become 12, and RobotNumber
			// goes from 2 to 3.
			generator.coins = 5;
			// Adding the block to loadedObjects lets the check below see it destroyed along with
			// the rest.
			generator.loadedObjects.Add(Drop(s, "Prefabs/Obstacles/Simple/Block", 1.47f));
			string death = s.Do("wait 0.2", "show", "world");
			Assert.Contains("ad shown", death);
			Assert.Contains("Flash (0, 0, 720, 1280) Flash alpha 0.", death);
			Assert.Equal("up", player.cameraDirection);
			Assert.True(generator.StopGeneration);
			// Assert.False uses the implicit bool of Object, so every loaded object must be
			// destroyed by now.
			Assert.All(generator.loadedObjects, o => Assert.False(o));
			Assert.True(GameObject.Find("FinishRoom(Clone)").transform.position.y < player.root.position.y - 30);
			Assert.Equal(3, PlayerPrefs.GetInt("RobotNumber"));
			Assert.Equal(12, PlayerPrefs.GetInt("Money"));
			Assert.InRange(PlayerPrefs.GetInt("RecordHeight"), 5, (int)player.totalHeight);
			float health = player.health;
			// A second hit after death still hurts, yet RobotNumber stays 3, so the run's results
			// are saved only once.
			Drop(s, "Prefabs/Obstacles/Medium/Electric", player.root.position.x);
			s.Do("wait 0.2");
			Assert.True(player.health < health);
			Assert.Equal(3, PlayerPrefs.GetInt("RobotNumber"));
			string ending = s.Do("wait 3", "show");
			Assert.Matches("label: (That was a good fall|We will build|Too bad|It went deeper|Write down|Oh no|Bring me)", ending);
			Assert.Contains("Pause/HomeButton", s.Do("wait 4.5", "show"));
			// Escape and a tap at (360, 900) leave the game paused, and the Home tap then loads
			// the menu without adding the coins to Money again.
			s.Do("wait 1", "key Escape", "tap 360 900");
			Assert.True(s.Find<InGameGUI>("_global").inPause);
			Assert.Contains("level loaded: 0 Menu", s.Do("tap 100 600", "wait 0.1"));
			Assert.Equal(12, PlayerPrefs.GetInt("Money"));
		}
		// A stored record of 5000, deeper than this short run, is kept.
		using (Session s = InGame("HealthLevelValue=10\nRecordHeight=5000\n")) {
			Drop(s, "Prefabs/Obstacles/Simple/Block", 1.47f);
			s.Do("wait 0.2");
			Assert.Equal(5000, PlayerPrefs.GetInt("RecordHeight"));
		}
	}

	[Fact]
	public void PauseStopsTimeShowsTheAdAndLeadsHomeOrRestarts() {
		using (Session s = InGame("Music=1\n")) {
			// The tap at (660, 60) pauses: timeScale is 0, and the droid's depth is unchanged
			// after another second.
			string paused = s.Do("tap 660 60", "show");
			Assert.Contains("ad shown", paused);
			Assert.Contains("music paused: GameMusic", paused);
			Assert.Contains("Pause/RestartButton", paused);
			Assert.Equal(0, Time.timeScale);
			float depth = PlayerOf(s).root.position.y;
			s.Do("wait 1");
			Assert.Equal(depth, PlayerOf(s).root.position.y);
			string resumed = s.Do("tap 580 600", "wait 0.1");
			Assert.Contains("ad hidden", resumed);
			Assert.Contains("music plays: GameMusic", resumed);
			Assert.Equal(1, Time.timeScale);
			s.Do("key Escape");
			Assert.True(s.Find<InGameGUI>("_global").inPause);
			// A second Escape followed by going to the background still leaves the game paused.
			s.Do("key Escape", "background");
			Assert.True(s.Find<InGameGUI>("_global").inPause);
			// Restart reloads the Game level with timeScale back at 1, and Home later loads the
			// menu on its main page without the splash.
			Assert.Contains("level loaded: 1 Game", s.Do("tap 360 600", "wait 0.1"));
			Assert.Equal(1, Time.timeScale);
			s.Do("wait 4", "tap 660 60");
			string home = s.Do("tap 100 600", "wait 0.1", "show");
			Assert.Contains("level loaded: 0 Menu", home);
			Assert.DoesNotContain("Menu/Splash", home);
			Assert.Contains("Menu/Main/PlayGameButton", home);
		}
	}

	[Fact]
	public void DamageDependsOnTheDroidsState() {
		using (Session s = InGame()) {
			Player player = PlayerOf(s);
			// While restoring, no kind of damage takes health.
			player.state = condition.restoring;
			player.FallDamage(10);
			player.ForcedDamage(10);
			player.BreakableDamage(10);
			Assert.Equal(100, player.health);
			// From the stopping state, ForcedDamage(10) takes the full 10 and ragdolls the droid.
			player.state = condition.stopping;
			player.ForcedDamage(10);
			Assert.Equal(90, player.health);
			Assert.Equal(condition.ragdolled, player.state);
			// Once ragdolled, a downward speed of 5 makes FallDamage(10) cost nothing; at 15,
			// FallDamage and ForcedDamage together take 2, from 90 to 88, and BreakableDamage then
			// takes 1 and sets the root's vertical speed to 10.
			player.root.rigidbody.velocity = new Vector3(0, -5, 0);
			player.FallDamage(10);
			Assert.Equal(90, player.health);
			player.root.rigidbody.velocity = new Vector3(0, -15, 0);
			player.FallDamage(10);
			player.ForcedDamage(10);
			Assert.Equal(88, player.health);
			player.BreakableDamage(10);
			Assert.Equal(87, player.health);
			Assert.Equal(10, player.root.rigidbody.velocity.y);
		}
	}

	[Fact]
	public void BreakingWallsSparesTheDroidOnlyWithinHalfASecond() {
		using (Session s = InGame()) {
			Player player = PlayerOf(s);
			// The first wall is met within 0.3 s of the Vertical -1 pulse, so it breaks with no
			// damage and the state stays normal; the second is dropped 0.8 s after the pulse and
			// costs the usual 10.
			s.Do("axis Vertical -1", "wait 0.1", "axis Vertical 0");
			Drop(s, "Prefabs/Obstacles/Hard/GlassWall", 0);
			Assert.Contains("sound: Break", s.Do("wait 0.2"));
			Assert.Equal(100, player.health);
			Assert.Equal(condition.normal, player.state);
			s.Do("wait 0.5");
			Drop(s, "Prefabs/Obstacles/Hard/GlassWall", 0);
			s.Do("wait 0.2");
			Assert.Equal(90, player.health);
		}
	}

	[Fact]
	public void RestoreFindsTheLaneUnderTheRagdoll() {
		using (Session s = InGame()) {
			Player player = PlayerOf(s);
			Drop(s, "Prefabs/Obstacles/Simple/Block", 1.47f);
			s.Do("wait 0.2");
			// Root x = 1.2 gives track 2 and x = -0.5 gives track 1; with both tracks set to 0
			// first, x = 9 still gives 0.
			player.root.position = new Vector3(1.2f, player.root.position.y, 0);
			player.Restore();
			Assert.Equal(2, player.destinationTrack);
			// The droid is ragdolled again before each Restore.
			player.SetRagdollPhysics();
			player.root.position = new Vector3(-0.5f, player.root.position.y, 0);
			player.Restore();
			Assert.Equal(1, player.destinationTrack);
			player.currentTrack = player.destinationTrack = 0;
			player.SetRagdollPhysics();
			player.root.position = new Vector3(9, player.root.position.y, 0);
			player.Restore();
			Assert.Equal(0, player.destinationTrack);
		}
	}
}
