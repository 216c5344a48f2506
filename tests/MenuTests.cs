/*
 * Drives the menu scene through Session with text commands (tap, down, move, up, drag, key, wait)
 * and asserts on what the host prints: shown GUI elements with their rects, world objects, log and
 * platform lines, and the saved prefs file. Most tests start from AtMenu, which waits out the
 * splash, or from AtSelection, which then taps Play and waits for the droid screen. Positions are
 * screen pixels on a 720-wide screen. Menu.processing is read back to tell which panel has input.
 */
using System.IO;
using UnityEngine;
using Xunit;

public class MenuTests {
	// A launch with the language chosen, waited until the splash is over.
	static Session AtMenu(string prefs = "") {
		Session s = new Session("Language=English\n" + prefs);
		// Four seconds covers the whole splash, which the splash test sees gone after 0.5 + 3.5 s.
		s.Do("wait 4");
		return s;
	}

	/// <summary>
	/// Aims a tap at a rect's corner plus an offset. The "R" format prints the float so it reads
	/// back to the same value, so a tap at x + width lands exactly on the edge.
	/// </summary>
	static string Tap(Rect r, float dx = 0, float dy = 0) {
		return "tap " + (r.x + dx).ToString("R") + " " + (r.y + dy).ToString("R");
	}

	[Fact]
	public void FirstLaunchShowsFlagsAndATapSavesTheLanguageAndPlaysTheSplash() {
		// With empty prefs no language is chosen, so the flag choice comes first.
		using (Session s = new Session()) {
			string flags = s.Do("show");
			Assert.Contains("Menu/Language/Russian", flags);
			Assert.Contains("Menu/Language/English", flags);
			// 360 700 is the Russian flag; the choice is written to prefs at once and the splash
			// follows.
			string splash = s.Do("tap 360 700", "show");
			Assert.Contains("Language=Russian", File.ReadAllText(s.prefs));
			Assert.DoesNotContain("Menu/Language/", splash);
			Assert.Contains("Menu/Splash", splash);
			string menu = s.Do("wait 4", "show");
			Assert.Contains("Menu/Main/PlayGameButton", menu);
			// The menu text comes out in the language just picked.
			Assert.Contains("Другие игры", menu);
		}
	}

	[Fact]
	public void SplashFadesThenTheSixthLaunchOpensTheRatePanelOnce() {
		// LaunchTimes=5 makes this the sixth launch, which counts up, opens the rate panel and
		// saves Rated=1.
		using (Session s = new Session("Language=English\nLaunchTimes=5\n")) {
			// Half a second in, the splash is at alpha 0.5, drawn over a rect taller than the
			// screen.
			Assert.Contains("Menu/Splash (0, -123.2, 720, 1526.4) Splash alpha 0.5", s.Do("wait 0.5", "show"));
			string menu = s.Do("wait 3.5", "show");
			Assert.DoesNotContain("Menu/Splash", menu);
			Assert.Contains("Menu/Rate/RateButton", menu);
			string saved = File.ReadAllText(s.prefs);
			Assert.Contains("LaunchTimes=6", saved);
			Assert.Contains("Rated=1", saved);
		}
		// From LaunchTimes=4 the count only reaches 5, so no rate panel opens.
		using (Session s = AtMenu("LaunchTimes=4\n")) {
			Assert.DoesNotContain("Menu/Rate/RateButton", s.Do("show"));
			Assert.Contains("LaunchTimes=5", File.ReadAllText(s.prefs));
		}
	}

	[Fact]
	public void ALaterReturnToTheMenuSkipsTheSplash() {
		using (Session s = AtMenu()) {
			s.Do("wait 2");
			// Loading Menu again after the first launch goes straight to the main panel, with
			// processing at useMenu.
			Application.LoadLevel("Menu");
			string menu = s.Do("wait 0.1", "show");
			Assert.DoesNotContain("Menu/Splash", menu);
			Assert.Contains("Menu/Main/PlayGameButton", menu);
			Assert.Equal(process.useMenu, s.Find<Menu>("Menu").processing);
		}
	}

	[Fact]
	public void TheHighlightFollowsTheFingerAndReleaseActs() {
		using (Session s = AtMenu()) {
			// Pressing lights the button under the finger, and moving swaps the light to the
			// button now under it. Release acts on the button under the finger at that moment,
			// here the more-games link at 360 150, not on the one first pressed.
			Assert.Contains("Menu/Main/Light (44.2, 315.8, 210.5, 210.5) MiniButtonLight", s.Do("down 100 400", "show"));
			Assert.Contains("Menu/Main/Light (89.3, 518, 541.4, 210.5) PlayGameButtonLight", s.Do("move 360 600", "show"));
			Assert.Contains("open url: market://search?q=pub:Example+Studio", s.Do("move 360 150", "up"));
			Assert.Contains("Menu/ExitBack/YesButton", s.Do("key Escape", "wait 0.5", "show"));
		}
		using (Session s = AtMenu()) {
			// 100 400 is the options button; half a second lets the panel finish opening.
			s.Do("tap 100 400", "wait 0.5");
			Assert.Equal(process.useOptions, s.Find<Menu>("Menu").processing);
			Assert.Contains("Menu/Options/CloseButton", s.Do("show"));
		}
	}

	[Fact]
	public void OptionsFlipLanguageSoundMusicVibrationAndTilt() {
		using (Session s = AtMenu()) {
			s.Do("tap 100 400", "wait 0.5");
			// 360 530 switches the language, and the options and menu text redraw in Russian at
			// once.
			string russian = s.Do("tap 360 530", "show");
			Assert.Contains("Язык", russian);
			Assert.Contains("Другие игры", russian);
			Assert.Contains("LanguageRussian", russian);
			// 150 380 toggles sound off, and the click itself still plays. 360 380 pauses the menu
			// music, and 550 380 turns vibration on.
			Assert.Contains("sound: Button", s.Do("tap 150 380"));
			Assert.False(s.Find<Menu>("Menu").sound);
			Assert.Equal("music paused: MenuMusic\n", s.Do("tap 360 380"));
			Assert.Equal("vibrate\n", s.Do("tap 550 380"));
			// A drag on the tilt slider from 340 to 500 sets TiltSens to about 1.72.
			s.Do("drag 340 200 500 200");
			Assert.Equal(1.72f, PlayerPrefs.GetFloat("TiltSens"), 2);
			// The tap at 360 1000 closes options, and the toggles are then found in the prefs
			// file.
			s.Do("tap 360 1000", "wait 0.5");
			Assert.DoesNotContain("Menu/Options/", s.Do("show"));
			string saved = File.ReadAllText(s.prefs);
			Assert.Contains("Sound=0", saved);
			Assert.Contains("Music=0", saved);
			Assert.Contains("Vibration=1", saved);
			Assert.Contains("Language=Russian", saved);
		}
	}

	[Fact]
	public void OptionsCloseByTheCloseButtonOrBack() {
		using (Session s = AtMenu()) {
			// Both 360 50 and Escape close options back to useMenu.
			s.Do("tap 100 400", "wait 0.5", "tap 360 50", "wait 0.5");
			Assert.Equal(process.useMenu, s.Find<Menu>("Menu").processing);
			s.Do("tap 100 400", "wait 0.5", "key Escape", "wait 0.5");
			Assert.DoesNotContain("Menu/Options/", s.Do("show"));
		}
	}

	[Fact]
	public void RatePanelOpensTheStorePageAndLaterOrBackHidesIt() {
		using (Session s = AtMenu()) {
			// 570 400 opens the rate panel. On it, 200 150 opens the store page and 500 150 hides
			// the panel, as Escape also does.
			s.Do("tap 570 400", "wait 0.5");
			Assert.Contains("open url: market://details?id=", s.Do("tap 200 150"));
			Assert.DoesNotContain("Menu/Rate/", s.Do("tap 500 150", "wait 0.5", "show"));
			s.Do("tap 570 400", "wait 0.5", "key Escape", "wait 0.5");
			Assert.Equal(process.useMenu, s.Find<Menu>("Menu").processing);
		}
	}

	[Fact]
	public void ExitPanelQuitsOnYesAndHidesOnNoOrBack() {
		using (Session s = AtMenu()) {
			// In the exit panel 500 150 is No and 200 150 is Yes. A second Escape hides the panel
			// like No.
			Assert.DoesNotContain("Menu/ExitBack", s.Do("key Escape", "wait 0.5", "tap 500 150", "wait 0.5", "show"));
			s.Do("key Escape", "wait 0.5", "key Escape", "wait 0.5");
			Assert.Equal(process.useMenu, s.Find<Menu>("Menu").processing);
			Assert.Contains("quit", s.Do("key Escape", "wait 0.5", "tap 200 150"));
			Assert.True(Application.quitting);
		}
	}

	[Fact]
	public void TouchesOnARectsEdgeCountAndAReleaseOffEveryButtonDoesNothing() {
		using (Session s = AtMenu()) {
			Menu menu = s.Find<Menu>("Menu");
			// A press on Play that is dragged to 20 1200 and released there prints nothing and
			// changes nothing.
			Assert.Equal("", s.Do("down 360 600", "move 20 1200", "up"));
			Assert.Equal(process.useMenu, menu.processing);
			// Taps exactly on the corner x, y of options and on x + width, y + height of close
			// both hit, so both rect edges count as inside.
			s.Do(Tap(menu.optionsButtonRect), "wait 0.5");
			Assert.Equal(process.useOptions, menu.processing);
			s.Do(Tap(menu.closeButtonRect, menu.closeButtonRect.width, menu.closeButtonRect.height), "wait 0.5");
			Assert.Equal(process.useMenu, menu.processing);
		}
	}

	// From the menu to the droid selection.
	static Session AtSelection(string prefs = "") {
		Session s = AtMenu(prefs);
		// 360 600 is Play; 1.1 s covers the move to the selection screen.
		s.Do("tap 360 600", "wait 1.1");
		return s;
	}

	[Fact]
	public void SelectionShowsEachDroidTurnsTheModelAndGoesBack() {
		using (Session s = AtSelection()) {
			// The first droid has no previous button.
			Assert.DoesNotContain("Selection/PrevBtn", s.Do("show"));
			// 650 640 steps to the next droid; show and world print its name label, description,
			// and the mesh and texture placed under MeshHolder.
			string spark = s.Do("tap 650 640", "show", "world");
			Assert.Contains("BotName (360, 1075.6) size 72: Spark", spark);
			Assert.Contains("A quick droid with a bright spark.", spark);
			Assert.Contains("MeshHolder/Mesh at (0, 1, 0) scale (1, 1, 1) turn (0, 0, 0) color (1, 1, 1, 1) texture Spark mesh Spark", spark);
			Assert.Contains("Selection/PrevBtn", spark);
			Assert.Contains("Selection/NextBtn", spark);
			// A second step reaches the last droid, which has no next button.
			Assert.DoesNotContain("Selection/NextBtn", s.Do("tap 650 640", "show"));
			// The turn is the drag's share of the screen width times a full turn: 200/720 × 360 =
			// 100, to the left as -100.
			Assert.Contains("MeshHolder at (0, 1, 0) scale (1, 1, 1) turn (0, -100, 0)", s.Do("drag 100 900 300 900", "world"));
			s.Do("key Escape", "wait 1.1");
			Assert.Equal(process.useMenu, s.Find<Menu>("Menu").processing);
			Assert.Contains("Menu/Main/PlayGameButton", s.Do("show"));
		}
		// A narrower screen turns the model by the same share of a full turn per width.
		Screen.width = 300;
		try {
			using (Session s = AtMenu()) {
				// On the narrower screen, Play is hit at 150 250.
				s.Do("tap 150 250", "wait 1.1");
				Assert.Contains("MeshHolder at (0, 1, 0) scale (1, 1, 1) turn (0, -60, 0)", s.Do("drag 100 900 150 900", "world"));
			}
		} finally {
			Screen.width = 720;
		}
	}

	[Fact]
	public void ALockedDroidAtEitherEndShowsTheLockAndUnlockButton() {
		using (Session s = AtSelection()) {
			DroidSelection selection = s.Find<DroidSelection>("Menu");
			// The last droid is locked, so it shows the lock and Play shows the UnlockBtn texture.
			string titan = s.Do("tap 650 640", "tap 650 640", "show");
			Assert.Contains("Selection/Lock", titan);
			Assert.Contains("Selection/PlayBtn (394.3, 52.6, 257.1, 202.8) UnlockBtn", titan);
			// Pricing the first droid locks it too, so stepping back shows the lock again; locked
			// follows the droid on screen.
			selection.droidArray[0].droidPrice = 100;
			string first = s.Do("tap 60 640", "tap 60 640", "show");
			Assert.Contains("BotName (360, 1075.6) size 72: Bolt", first);
			Assert.Contains("Selection/Lock", first);
			Assert.DoesNotContain("Selection/PrevBtn", first);
			Assert.True(selection.locked);
		}
	}

	[Fact]
	public void UnlockingNeedsTheWholePrice() {
		using (Session s = AtSelection("Money=499\n")) {
			// 500 150 on a locked droid opens the unlock dialog with the current money and the
			// price; 499 is one short of 500.
			string dialog = s.Do("tap 650 640", "tap 500 150", "show");
			Assert.Contains("Dialog/Money (276.9, 726.5) size 34: 499", dialog);
			Assert.Contains("Unlock this droid for", dialog);
			Assert.Contains("Dialog/Cost (360, 574.2) size 57: 500?", dialog);
			// Confirming at 200 450 without enough money shows a message and saves no unlock.
			Assert.Contains("Not enough coins.", s.Do("tap 200 450", "show"));
			Assert.False(PlayerPrefs.HasKey("Sparkunlocked"));
			s.Do("key Escape");
			// Escape closes the dialog back to the droid view.
			Assert.Equal(process.showModels, s.Find<Menu>("Menu").processing);
		}
		// With money equal to the price the unlock goes through: 500 - 500 leaves 0, and
		// Sparkunlocked is saved.
		using (Session s = AtSelection("Money=500\n")) {
			string unlocked = s.Do("tap 650 640", "tap 500 150", "tap 200 450", "show");
			Assert.DoesNotContain("Menu/Dialog", unlocked);
			Assert.DoesNotContain("Selection/Lock", unlocked);
			Assert.Equal(0, PlayerPrefs.GetInt("Money"));
			Assert.Equal(1, PlayerPrefs.GetInt("Sparkunlocked"));
		}
	}

	[Fact]
	public void UpgradesAreBoughtLevelByLevelUpToFive() {
		using (Session s = AtSelection("Money=600\nNitroLevel=5\n")) {
			// 200 150 opens the upgrade panel; each scale's texture is numbered by that upgrade's
			// saved level.
			string panel = s.Do("tap 200 150", "wait 0.5", "show");
			Assert.Contains("Upgrade/Scales/Health (385, 218.2, 243.2, 57.1) Scale0", panel);
			Assert.Contains("Upgrade/Scales/Nitro (385, 131, 243.2, 57.1) Scale5", panel);
			// 500 240 picks health. Level 0 to 1 costs 100, so 600 leaves 500, and
			// HealthLevelValue becomes 120.
			string dialog = s.Do("tap 500 240", "show");
			Assert.Contains("Upgrade for", dialog);
			Assert.Contains("100?", dialog);
			Assert.Contains("Upgrade/Scales/Health (385, 218.2, 243.2, 57.1) Scale1", s.Do("tap 200 450", "show"));
			Assert.Equal(500, PlayerPrefs.GetInt("Money"));
			Assert.Equal(1, PlayerPrefs.GetInt("HealthLevel"));
			Assert.Equal(120f, PlayerPrefs.GetFloat("HealthLevelValue"));
			// Nitro is already at 5, so its confirm shows the top-level message, takes no money
			// and keeps the panel open.
			Assert.Contains("This is the highest level.", s.Do("tap 500 150", "show"));
			s.Do("tap 200 450");
			Assert.Equal(500, PlayerPrefs.GetInt("Money"));
			Assert.Equal(process.useUpgrade, s.Find<Menu>("Menu").processing);
			// 360 1000 closes the upgrade panel back to showModels.
			s.Do("tap 360 1000", "wait 0.5");
			Assert.Equal(process.showModels, s.Find<Menu>("Menu").processing);
			Assert.DoesNotContain("Menu/Upgrade", s.Do("show"));
		}
	}

	[Fact]
	public void TutorialFromTheMenuTurnsTwoPagesAndCloses() {
		using (Session s = AtMenu()) {
			// 360 400 opens the tutorial at its first English page; each tap at 360 500 turns a
			// page, and the tap after page two closes it.
			Assert.Contains("Tutorial/TutorialTexture (90.5, 38.4, 538.9, 1024) Tutorial1English", s.Do("tap 360 400", "wait 0.5", "show"));
			Assert.Contains("Tutorial2English", s.Do("tap 360 500", "show"));
			Assert.DoesNotContain("Menu/Tutorial", s.Do("tap 360 500", "show"));
			Assert.Equal(process.useMenu, s.Find<Menu>("Menu").processing);
			Assert.DoesNotContain("Menu/Tutorial", s.Do("tap 360 400", "wait 0.5", "key Escape", "show"));
			// Opening the tutorial from the menu doesn't set TutorialShowed.
			Assert.False(PlayerPrefs.HasKey("TutorialShowed"));
		}
	}

	[Fact]
	public void TheFirstPlayShowsTheTutorialThenStartsTheGame() {
		using (Session s = AtSelection()) {
			// Without TutorialShowed, Play shows the tutorial first; after both pages the Game
			// level loads and the flag is saved.
			Assert.Contains("Tutorial1English", s.Do("tap 500 150", "wait 0.5", "show"));
			Assert.Contains("level loaded: 1 Game", s.Do("tap 360 500", "tap 360 500", "wait 1"));
			Assert.Equal(1, PlayerPrefs.GetInt("TutorialShowed"));
		}
	}

	[Fact]
	public void PlayFadesToBlackStoresTheDroidAndLoadsTheGame() {
		using (Session s = AtSelection("TutorialShowed=1\nSparkunlocked=1\n")) {
			// With the tutorial seen and Spark unlocked, Play fades in a full-screen black,
			// already at an alpha from 0.1 up after 0.2 s.
			Assert.Matches("Menu/Black \\(0, 0, 720, 1280\\) Black alpha 0\\.[1-9]", s.Do("tap 650 640", "tap 500 150", "wait 0.2", "show"));
			Assert.Contains("level loaded: 1 Game", s.Do("wait 0.5"));
			// DroidToLoad is the index of the droid on screen, 1 after one step.
			Assert.Contains("DroidToLoad=1", File.ReadAllText(s.prefs));
			Assert.Equal(1, Application.loadedLevel);
		}
	}
}
