using System.IO;
using UnityEngine;
using Xunit;

public class MenuTests {
	[Fact]
	public void FirstLaunchShowsFlagsAndATapSavesTheLanguageAndPlaysTheSplash() {
		using (Session s = new Session()) {
			string flags = s.Do("show");
			Assert.Contains("Menu/Language/Russian", flags);
			Assert.Contains("Menu/Language/English", flags);
			string splash = s.Do("tap 360 700", "show");
			Assert.Contains("Language=Russian", File.ReadAllText(s.prefs));
			Assert.DoesNotContain("Menu/Language/", splash);
			Assert.Contains("Menu/Splash", splash);
			string menu = s.Do("wait 4", "show");
			Assert.Contains("Menu/Main/PlayGameButton", menu);
			Assert.Contains("Другие игры", menu);
		}
	}
}
