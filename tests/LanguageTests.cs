/*
 * Checks that TextManager returns per-language text by key. It also checks that a language with no
 * file is logged, and that lookups on that manager then throw.
 */
using UnityEngine;
using Xunit;

public class LanguageTests {
	[Fact]
	public void TextManagerReadsKeyAndTextLines() {
		using (new Session("Language=English\n")) {
			Assert.Equal("More games", new TextManager("English").GetText("MOREGAMES"));
			Assert.Equal("Другие игры", new TextManager("Russian").GetText("MOREGAMES"));
		}
	}

	[Fact]
	public void MissingLanguageFileIsLoggedAndGivesNoText() {
		using (Session s = new Session("Language=English\n")) {
			// This clears what the launch printed, so the next Do holds only the TextManager's log
			// line.
			s.Do();
			TextManager manager = new TextManager("Klingon");
			Assert.Contains("log: Languages/Klingon file not found.", s.Do());
			Assert.ThrowsAny<System.Exception>(() => manager.GetText("MOREGAMES"));
		}
	}
}
