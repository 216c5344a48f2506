using System;

// The start: Unity's part for the player. Options: --scene INDEX|NAME, --prefs FILE, --seed N.
public static class Program {
	public static void Main(string[] args) {
		string scene = "0";
		string prefs = "prefs.txt";
		int seed = 0;
		for (int i = 0; i + 1 < args.Length; i += 2) {
			if (args[i] == "--scene") {
				scene = args[i + 1];
			} else if (args[i] == "--prefs") {
				prefs = args[i + 1];
			} else if (args[i] == "--seed") {
				seed = int.Parse(args[i + 1]);
			}
		}
		Host host = new Host(scene, prefs, seed);
		string line;
		while ((line = Console.ReadLine()) != null && host.Command(line)) {
		}
		host.Stop();
	}
}
