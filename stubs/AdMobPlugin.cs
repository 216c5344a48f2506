// Stand-in for the ad plug-in (not an ad service): it shows nothing and earns nothing; it keeps
// whether the ad would show and prints a line when that changes.
using System;

public class AdMobPlugin : UnityEngine.MonoBehaviour {
	public bool shown;

	void Show() {
		if (!shown) {
			Console.WriteLine("ad shown");
		}
		shown = true;
	}

	void Hide() {
		if (shown) {
			Console.WriteLine("ad hidden");
		}
		shown = false;
	}
}
