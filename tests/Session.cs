using System;
using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// A run of the example host on a prefs file of the test's own, with what it prints.
public class Session : IDisposable {
	public readonly Host host;
	public readonly string prefs = Path.GetTempFileName();
	readonly StringWriter output = new StringWriter();
	readonly TextWriter console = Console.Out;

	public Session(string prefsText = "", string scene = "0", int seed = 0) {
		File.WriteAllText(prefs, prefsText);
		Console.SetOut(output);
		host = new Host(scene, prefs, seed);
	}

	int seen;

	// Runs the commands and gives what was printed since the last call.
	public string Do(params string[] commands) {
		foreach (string c in commands) {
			host.Command(c);
		}
		string printed = output.ToString().Substring(seen);
		seen += printed.Length;
		return printed;
	}

	public T Find<T>(string name) where T : Component {
		return (T)GameObject.Find(name).GetComponent(typeof(T).Name);
	}

	public void Dispose() {
		Console.SetOut(console);
		File.Delete(prefs);
	}
}
