/*
 * Builds the menu scene as one root object, Menu, which carries the AudioSource, Menu,
 * DroidSelection and TutorialScript components. Each screen is a child tree of GUI textures and
 * texts, and the camera and MeshHolder are separate roots. The language picker, splash, main
 * screen, dialog, upgrade screen and tutorial start inactive, while options, rate, exit and
 * selection start active. Upgrade fills DroidSelection's upgrade table with five levels per
 * upgrade.
 */
using UnityEngine;
using static Parts;

// Scene 0 "Menu": one object carrying Menu, DroidSelection and TutorialScript, the camera and the
// droid model, with the inspector data.
public static class MenuScene {
	public static void Build() {
		GameObject root = Obj("Menu", null, 0, 0, 0);
		// playOnAwake is left false, so Engine.StartAll does not start MenuMusic.
		root.AddComponent<AudioSource>().clip = Clip("MenuMusic", 60);
		root.AddComponent<Menu>();
		DroidSelection selection = root.AddComponent<DroidSelection>();
		root.AddComponent<TutorialScript>();
		selection.droidArray = Droids();
		// Health gives 120, 140, 160, 180, 200; Nitro gives 50 to 90; Restore counts down 8, 7, 6,
		// 5, 4. Each level costs from 100 up to 500.
		selection.upgradesArray = new UpgradeType[] {
			Upgrade("Health", "HealthLevel", 120, 20),
			Upgrade("Nitro", "NitroLevel", 50, 10),
			Upgrade("Restore", "RestoreLevel", 8, -1)
		};

		GameObject language = Obj("Language", root, 0, 0, 8);
		Tex("Russian", language, 0, "FlagRussian");
		Tex("English", language, 0, "FlagEnglish");
		language.SetActive(false);
		// Tex places Splash at (0, 0, 9); it is then raised to y 0.5 and keeps z 9.
		GameObject splash = Tex("Splash", root, 9, "Splash").gameObject;
		splash.transform.localPosition = new Vector3(0, 0.5f, 9);
		splash.SetActive(false);
		// Unlike the game's Black, this one sits behind the other GUI parts at z -1 and is fully
		// transparent.
		Tex("Black", root, -1, "Black").color = new Color(0, 0, 0, 0);

		GameObject main = Obj("Main", root, 0, 0, 1);
		Tex("MenuBack", main, 0, "MenuBack").transform.localPosition = new Vector3(0.5f, 0, 0);
		Tex("PlayGameButton", main, 1, "PlayGameButton");
		Tex("OptionsButton", main, 1, "OptionsButton");
		Tex("StatisticsButton", main, 1, "StatisticsButton");
		Tex("RateUsButton", main, 1, "RateUsButton");
		Tex("MoreGamesButton", main, 1, "MoreGamesButton");
		Tex("Light", main, 2, null);
		Text("MoreGamesText", main, 3);
		main.SetActive(false);

		// At y -1, GetScreenRect puts this screen's textures at y -1280 pixels, below the screen,
		// so Show leaves them out while they stay there.
		GameObject options = Obj("Options", root, 0, -1, 5);
		Tex("OptionsBack", options, 0, "OptionsBack");
		Tex("LanguageButton", options, 1, null);
		Tex("Sound", options, 1, null);
		Tex("Music", options, 1, null);
		Tex("Vibration", options, 1, null);
		Tex("Tilt", options, 1, "TiltBar");
		Tex("CloseButton", options, 1, "CloseButton");
		Tex("SensButton", options, 2, "SensButton");
		Text("LangText", options, 3);
		Text("TiltText", options, 3);
		Text("CloseText", options, 3);

		GameObject rate = Obj("Rate", root, 0, -1, 5);
		Tex("RateBackground", rate, 0, "RateBackground");
		Tex("RateButton", rate, 1, "RateButton");
		Tex("LaterButton", rate, 1, "LaterButton");
		Tex("Light", rate, 2, null);
		Text("RateUsText", rate, 3);
		Text("MoreText", rate, 3);
		Text("RateNow", rate, 3);
		Text("Later", rate, 3);

		// The exit screen is itself a texture, so its buttons and text are children of ExitBack.
		GameObject exit = Tex("ExitBack", root, 5, "ExitBack").gameObject;
		exit.transform.localPosition = new Vector3(0, -1, 5);
		Tex("YesButton", exit, 1, "Yes");
		Tex("NoButton", exit, 1, "Nope");
		Tex("Light", exit, 2, null);
		Text("ExitText", exit, 3);

		GameObject sel = Obj("Selection", root, 0, 1, 1);
		Tex("TextBack", sel, 0, "TextBack");
		Text("BotName", sel, 1);
		Text("BotDescript", sel, 1);
		Tex("UpgradeBtn", sel, 1, "UpgradeBtn");
		Tex("PlayBtn", sel, 1, "PlayBtn");
		Tex("NextBtn", sel, 1, "NextBtn");
		Tex("PrevBtn", sel, 1, "PrevBtn");
		Tex("Lock", sel, 1, "Lock");
		Tex("LightButton", sel, 2, "LightButton");

		GameObject dialog = Obj("Dialog", root, 0, 1, 10);
		Tex("DialogBackground", dialog, 0, "DialogBackground");
		Tex("OkButton", dialog, 1, "Yes");
		Tex("BackButton", dialog, 1, "Nope");
		Text("Money", dialog, 2);
		Text("Message", dialog, 2);
		Text("Cost", dialog, 2);
		// The dialog sits at z 10, in front of the other screens, and starts inactive.
		dialog.SetActive(false);

		GameObject upgrade = Obj("Upgrade", root, 0, -1, 6);
		Tex("Back", upgrade, 0, "UpgradeBack");
		Tex("ScaleDiscr", upgrade, 1, null);
		GameObject scales = Obj("Scales", upgrade, 0, 0, 1);
		Tex("Scale1", scales, 0, null);
		Tex("Scale2", scales, 0, null);
		Tex("Scale3", scales, 0, null);
		Tex("ScaleLight", upgrade, 2, "ScaleLight");
		upgrade.SetActive(false);

		GameObject tutorial = Obj("Tutorial", root, 0, 0, 12);
		// The tutorial has its own Black at alpha 0.8, which dims everything behind it.
		Tex("Black", tutorial, 0, "Black").color = new Color(0, 0, 0, 0.8f);
		Tex("TutorialTexture", tutorial, 1, null);
		tutorial.SetActive(false);

		Obj("Main Camera", null, 0, 0, -10);
		GameObject holder = Obj("MeshHolder", null, 0, 1, 0);
		// Mesh's renderer has no sharedMesh, so World prints it without a mesh.
		Obj("Mesh", holder, 0, 0, 0).AddComponent<SkinnedMeshRenderer>();
	}

	// Five steps: the price of each level and the value it stores.
	static UpgradeType Upgrade(string name, string key, float value, float step) {
		Vector2[] prices = new Vector2[5];
		// Level i costs 100 × (i + 1) and stores value + step × i; for Nitro, level 3 (i = 2)
		// costs 300 and stores 70.
		for (int i = 0; i < 5; i++) {
			prices[i] = new Vector2(100 * (i + 1), value + step * i);
		}
		return new UpgradeType { upgradeName = name, upgradeKey = key, upgradePrices = prices };
	}
}
