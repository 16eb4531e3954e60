/*
 * Tests the game shell through Game and Host: the starting page, the expired debug build refusing
 * to start, rejection of bad commands, the back key with the quit dialog and page history, the
 * hidden version tap and the recommendation link. ButtonTap turns a button listed by the "buttons"
 * command into a tap at that button's center.
 */
using System.Linq;
using System.Text.RegularExpressions;
using UnityEngine;
using Xunit;

[Collection("game")]
public class ShellTests
{
	static string ButtonTap(Game game, string name)
	{
		// The last listed line whose text contains "(" plus the name is used. So passing "button)"
		// matches only a button named exactly "button".
		string line = game.Do("buttons").Split('\n').Last(l => l.Contains("(" + name));
		Match m = Regex.Match(line, @"\[([\d.]+) ([\d.]+) ([\d.]+) ([\d.]+)\]");
		// The bracket holds x, y, width and height, and the tap goes to the center. For example,
		// [10 20 100 40] becomes "tap 60 40".
		float x = float.Parse(m.Groups[1].Value) + float.Parse(m.Groups[3].Value) / 2;
		float y = float.Parse(m.Groups[2].Value) + float.Parse(m.Groups[4].Value) / 2;
		return "tap " + x + " " + y;
	}

	[Fact]
	public void StartShowsHomePageAndTheExpiredDebugBuildRefusesStart()
	{
		Game game = new Game();
		Assert.Equal("Page1HomePage", Host.CurrentPage());
		Assert.False(Scene.Pages.FindChild("TitleMenuButton").gameObject.activeSelf);

		string output = game.Do("click Page1HomePage/ButtonStart", "frames 5");
		Assert.Equal("Page1HomePage", Host.CurrentPage());
		Assert.Contains("Debug版本已过期", game.Do("show"));

		System.IO.StringWriter typed = new System.IO.StringWriter();
		Host host = new Host(game.DataPath, typed);
		host.Start();
		// "frames x", "axis Horizontal" and "page Nowhere" are each rejected, while the last
		// command opens the page.
		host.Run(new System.IO.StringReader("frames x\naxis Horizontal\npage Nowhere\npage Page3ShowPage"));
		Assert.Equal(3, Regex.Matches(typed.ToString(), "bad command: ").Count);
		Assert.Contains("page: Page3ShowPage", typed.ToString());
	}

	[Fact]
	public void BackKeyOpensTheQuitDialogAndBackFromAPageReturns()
	{
		Game game = new Game();
		game.Do("key Escape");
		Assert.True(Config.showQuit);
		Assert.Contains("(cancelBtnStyle_en)", game.Do("buttons"));
		game.Do(ButtonTap(game, "cancelBtnStyle"));
		Assert.False(Config.showQuit);

		game.Do("key Escape");
		game.Do(ButtonTap(game, "exitBtnStyle"));
		Assert.True(Application.QuitRequested);

		game = new Game();
		// Each Escape goes back one page, from Page4 to Page3 and then to Page1.
		game.Do("page Page3ShowPage", "page Page4LevelPage", "key Escape");
		Assert.Equal("Page3ShowPage", Host.CurrentPage());
		game.Do("key Escape");
		Assert.Equal("Page1HomePage", Host.CurrentPage());
	}

	[Fact]
	public void FourTapsOnTheCornerShowTheVersionAndTheRecommendationOpens()
	{
		Game game = new Game();
		Assert.DoesNotContain(" V", game.Do("show"));
		string tap = ButtonTap(game, "button)");
		// Three taps on the corner are not enough to show the version; the fourth tap shows it.
		game.Do(tap, tap, tap);
		Assert.DoesNotContain("IAB V", game.Do("show"));
		game.Do(tap);
		Assert.Contains("IAB V" + Config.appVersion, game.Do("show"));

		string log = game.Do("log on", ButtonTap(game, "recommendCorner"));
		Assert.Contains("Recommend: open", log);
		Assert.Contains("Android: showAboutDialog", game.Do("click Page1HomePage/ButtonAbout"));
	}
}
