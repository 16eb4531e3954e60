/*
 * Plays races to their end and checks the game-over pages: win rewards, save-me prices, the
 * test-drive offer, achievements, the online ranking panel, sharing, and cup-dependent boxes.
 * NewPlayer runs any setup commands first, then claims the newbie gift and buys a moto. Race opens
 * a level from the level map and hands over to Drive. Drive holds W and, when dodging, steers
 * toward the free lane until the race page closes. Label pulls a value out of the text printed by
 * show. Two tests use RaceTests.Ride to reach the finish.
 */
using System.Linq;
using UnityEngine;
using Xunit;

[Collection("game")]
public class GameOverTests
{
	const string Over = "Page7GameOver/";

	/// <summary>
	/// first runs before the gift claim, so settings such as net off or the language apply to
	/// everything after it.
	/// </summary>
	static Game NewPlayer(params string[] first)
	{
		Game game = new Game();
		game.Do(first);
		game.Do("page Page2NewbiePacks", "click Page2NewbiePacks/NewbiePacks/Accepted", "frames 110",
			"click Page3ShowPage/ShowMotoButton", "click Page10BuyMoto/Bottom/BuyButton", "page Page3ShowPage");
		return game;
	}

	/// <summary>Level map, the level's brief, Start; then the race with W held, dodging the traffic or not, until the game-over page.</summary>
	static string Race(Game game, int level, bool dodge)
	{
		// 60 frames let the race start before Drive reads the moto.
		string output = game.Do("click Page3ShowPage/GamePlayButton", "click Page4LevelPage/Items/Item" + level + "/ClickButton",
			"click Page4LevelPage/LevelView/StartButton", "frames 60");
		return output + Drive(game, dodge);
	}

	/// <summary>Holds W and steers into the lane whose next car is farthest (typed axis commands) until the race leaves Page17MainPage.</summary>
	static string Drive(Game game, bool dodge)
	{
		string output = game.Do("hold W");
		// Fetched once, so every step reads this same object.
		MotorAI moto = ComponentFactory.Get<MotorAI>();
		float axis = 0, lastX = moto.transform.position.x;
		// Up to 3000 steps of 2 frames each, ending as soon as the current page is no longer
		// Page17MainPage.
		for (int i = 0; i < 3000 && Host.CurrentPage() == "Page17MainPage"; i++)
		{
			Vector3 m = moto.transform.position;
			if (dodge)
			{
				// Only cars from 3 behind to 60 ahead of the moto count.
				Vector3[] cars = GameObject.FindGameObjectsWithTag("car").Select(c => c.transform.position).Where(p => p.z > m.z - 3 && p.z < m.z + 60).ToArray();
				// Each lane scores the distance to its nearest car within 1.2, or 99 when it has
				// none; the farthest score wins, and ties go to the lane nearest the moto. For
				// example, at x 0 with a car 20 ahead in lane 0, lanes -2 and 2 both score 99 and
				// are both 2 away, so -2 wins by coming first.
				float lane = new[] { 0f, -2f, 2f }.OrderByDescending(l => cars.Where(p => Mathf.Abs(p.x - l) < 1.2f).Select(p => p.z - m.z).DefaultIfEmpty(99).Min())
					.ThenBy(l => Mathf.Abs(l - m.x)).First();
				// Steers toward the lane minus a damping term on the last step's sideways move,
				// clamped to ±1 and rounded to quarters. For example, aiming for lane 2 from x 1.5
				// at rest gives 0.6, then 2.4 quarters, rounded to 0.5.
				float want = (float)System.Math.Round(Mathf.Clamp((lane - m.x) * 1.2f - (m.x - lastX) * 2.5f, -1f, 1f) * 4) / 4;
				lastX = m.x;
				// An axis command is typed only when the rounded value changes.
				if (want != axis)
				{
					axis = want;
					output += game.Do("axis Horizontal " + axis);
				}
			}
			output += game.Do("frames 2");
		}
		// Releasing the controls and running 200 more frames let the game-over panel open.
		return output + game.Do("axis Horizontal 0", "release W", "frames 200");
	}

	static int Gold { get { return GameConfig.Products.GoldCount; } }

	static string Label(string shown, string name)
	{
		// Takes the last line that contains name followed by ": " and returns the text after the
		// first ": ", trimmed. Throws if no line matches. For example, "goldAward: 200" gives
		// "200".
		return shown.Split('\n').Last(l => l.Contains(name + ": ")).Split(new[] { ": " }, 2, System.StringSplitOptions.None)[1].Trim();
	}

	[Fact]
	public void WinShowsTheCupCountsUpAndBanksTheGoldThenContinueGoesToTheNextLevel()
	{
		Game game = NewPlayer("net off");
		int before = Gold;
		string output = Race(game, 0, true);
		Assert.Contains("open: Page7GameOver/success", output);
		Assert.Contains("sprite: Title1 win_cup1", output);
		string shown = game.Do("frames 100", "show Page7GameOver/success");
		// The award is 200 and the boxes show 100, 200 and 300, so goldSum is goldCount plus 800,
		// and all of it is banked.
		Assert.Equal("200", Label(shown, "goldAward"));
		Assert.Equal(new[] { "100", "200", "300" }, new[] { 1, 2, 3 }.Select(i => Label(shown, "box" + i + "/Label")));
		int sum = int.Parse(Label(shown, "goldSum"));
		Assert.Equal(int.Parse(Label(shown, "goldCount")) + 200 + 600, sum);
		Assert.Equal(before + sum, Gold);
		// Ranking 0 is the best cup; in the timed-level test, lower cup values replace higher
		// ones.
		Assert.Equal(0, GameConfig.Levels[0].Ranking);

		// Finish goes to the level page with mode 1 selected, and the banked gold is still there
		// after a restart.
		game.Do("click Page7GameOver/success/hintInfo/BtnFinish", "frames 5");
		Assert.Equal("Page4LevelPage", Host.CurrentPage());
		Assert.Equal(1, GameConfig.Modes.CurrentIndex);
		Assert.Equal(before + sum, Gold);
		game.Restart();
		Assert.Equal(before + sum, Gold);
	}

	[Fact]
	public void SaveMePaysRisingEmeraldsAndDrivesOnRefusesWhenShortAndSkipFails()
	{
		Game game = NewPlayer("net off", "log on");
		// 28 emeralds pay exactly the four rising prices, 3 + 6 + 9 + 10.
		GameConfig.Products.EmeraldCount = 28;
		string output = Race(game, 0, false);
		int[] paid = { 3, 6, 9, 10 };
		foreach (int price in paid)
		{
			Assert.Equal("×" + price, Label(game.Do("show Page7GameOver/again"), "lbzh"));
			int emeralds = GameConfig.Products.EmeraldCount;
			game.Do("click Page7GameOver/again/hintInfo/BtnSaveMe");
			Assert.Equal("Page17MainPage", Host.CurrentPage());
			Assert.Equal(emeralds - price, GameConfig.Products.EmeraldCount);
			output = Drive(game, false);
			Assert.Equal("Page7GameOver", Host.CurrentPage());
		}
		Assert.Equal("×10", Label(game.Do("show Page7GameOver/again"), "lbzh"));
		Assert.Equal(0, GameConfig.Products.EmeraldCount);
		// At 0 emeralds the click is not paid and the page stays open; the saved save-me count is
		// 4.
		Assert.Contains("not paid", game.Do("click Page7GameOver/again/hintInfo/BtnSaveMe"));
		Assert.Equal("Page7GameOver", Host.CurrentPage());
		Assert.Equal(4, PlayerGameStatusSys.GetInt(GameDataKey.SaveMeCount.ToString()));

		int before = Gold;
		output = game.Do("click Page7GameOver/again/hintInfo/BtnSkip", "frames 100");
		Assert.Contains("open: Page7GameOver/failed", output);
		// Skipping banks only GoldByPlaying, which is also the failed page's total.
		Assert.Equal(before + Config.GoldByPlaying, Gold);
		string shown = game.Do("show Page7GameOver/failed");
		Assert.Matches("lbHint: So close! Only [0-9]+m to go.", shown);
		Assert.Equal(Config.GoldByPlaying.ToString(), Label(shown, "goldSum"));
		game.Do("click PageAward/Award/CloseButton", "click Page7GameOver/failed/hintInfo/BtnAgain", "frames 5");
		Assert.Equal("Page4LevelPage", Host.CurrentPage());
		Assert.Equal(before + Config.GoldByPlaying, Gold);
	}

	[Fact]
	public void FailedRacesOfferTheTestDriveOfMoto5AndThenItsPurchase()
	{
		Game game = NewPlayer("net off");
		string output = "";
		// Up to 8 failed races until the test drive is offered; between tries the award and failed
		// pages are closed and the garage is reopened.
		for (int i = 0; i < 8 && !output.Contains("open: Page7GameOver/TestDrive"); i++)
		{
			Race(game, 0, false);
			output = game.Do("click Page7GameOver/again/hintInfo/BtnSkip", "frames 50");
			if (!output.Contains("TestDrive"))
			{
				game.Do("click PageAward/Award/CloseButton", "click Page7GameOver/failed/hintInfo/BtnAgain", "frames 5", "page Page3ShowPage");
			}
		}
		Assert.Contains("open: Page7GameOver/TestDrive", output);
		Assert.Contains("TestDriveBtn/Label: Test drive", game.Do("show Page7GameOver/TestDrive"));

		output = game.Do("click Page7GameOver/TestDrive/DriveMoto/TestDriveBtn", "frames 60");
		Assert.Equal("Page17MainPage", Host.CurrentPage());
		// The test drive races on Config.TestDriveMoto.
		Assert.Equal(Config.TestDriveMoto, GameConfig.Motos.Current.NameKey);
		Drive(game, false);
		output = game.Do("click Page7GameOver/again/hintInfo/BtnSkip", "frames 50");
		Assert.Contains("open: PageAward", output);
		// After the test drive the award is Best and the tag asks for a purchase. Upgrade then
		// leads to the refit page with a different moto current.
		Assert.Equal(AwardType.Best, Config.CurrentAwardType);
		Assert.Equal(Config.TagStatus.TagByPurchase, Config.TestDriveTag);

		game.Do("click PageAward/Award/CloseButton", "click Page7GameOver/failed/hintInfo/UpgradeMoto", "frames 5");
		Assert.Equal("Page11RefitPage", Host.CurrentPage());
		Assert.NotEqual(Config.TestDriveMoto, GameConfig.Motos.Current.NameKey);
	}

	[Fact]
	public void AChineseRaceEndsWithTheAchievementPopupThatOpensTheListWhereTheRewardIsClaimed()
	{
		Game game = NewPlayer("language Chinese", "net off");
		// With 19 races saved, this race makes 20 and completes the achievement in row 6 (20/20).
		PlayerGameStatusSys.SetInt(GameDataKey.PlayCount.ToString(), 19);
		Race(game, 0, false);
		game.Do("click Page7GameOver/again/hintInfo/BtnSkip", "frames 50", "click PageAward/Award/CloseButton");
		string output = game.Do("click Page7GameOver/failed/hintInfo/BtnAgain", "frames 5");
		Assert.Contains("open: Page7GameOver/Achievement", output);
		Assert.Contains("Label: [乐此不疲]", game.Do("show Page7GameOver/Achievement"));

		output = game.Do("click Page7GameOver/Achievement/BtnGet", "frames 5");
		Assert.Equal("Page3ShowPage", Host.CurrentPage());
		Assert.Contains("open: Page13Achievement", output);
		string row = game.Do("show Page13Achievement/Grid/Item6");
		Assert.Contains("Progress: 20/20", row);
		// Row 7's button is disabled. Row 6 pays 2000 gold only once, and the seventh '#' field of
		// the saved status becomes 2.
		Assert.Contains("disabled", game.Do("click Page13Achievement/Grid/Item7/Button"));
		int gold = Gold;
		Assert.Contains("Msg/Label:", game.Do("click Page13Achievement/Grid/Item6/Button", "show Page13Achievement"));
		Assert.Equal(gold + 2000, Gold);
		Assert.Contains("not active", game.Do("click Page13Achievement/Grid/Item6/Button"));
		Assert.Equal("2", PlayerGameStatusSys.GetString(GameDataKey.AchievementsStatus.ToString()).Split('#')[6]);
	}

	[Fact]
	public void AFinishedRaceOnlineShowsTheScoreRankingPanel()
	{
		Game game = NewPlayer("net on");
		string output = Race(game, 0, true);
		Assert.Contains("open: Page7GameOver/ScoreRanking", output);
		string shown = game.Do("show Page7GameOver/ScoreRanking");
		// Holds exactly when the upper score label equals the saved BestScore.
		Assert.Equal(int.Parse(Label(shown, "RankingDown/ScoreLabel")) - int.Parse(Label(shown, "RankingUp/ScoreLabel")) + PlayerGameStatusSys.GetInt(GameDataKey.BestScore.ToString()),
			int.Parse(Label(shown, "RankingDown/ScoreLabel")));
		Assert.Contains("closed: Page7GameOver/ScoreRanking", game.Do("click Page7GameOver/ScoreRanking/ScoreRankingBg/RankingButton"));
		Assert.False(Config.isScoreRanking);
	}

	[Fact]
	public void SharingAChineseWinPaysThreeEmeraldsFirstThenGoldThreeTimesADay()
	{
		Game game = NewPlayer("language Chinese", "net off", "log on");
		Race(game, 0, true);
		string shown = game.Do("frames 100", "show Page7GameOver/success/hintInfo");
		// The first share pays 3 emeralds. The next three pay 200 gold each, 600 in all, and hide
		// the gift mark.
		Assert.Contains("lbCount: ×3", shown);
		int emeralds = GameConfig.Products.EmeraldCount, gold = Gold;
		string output = game.Do("click Page7GameOver/success/hintInfo/BtnShare");
		Assert.Contains("Share: WeChat picture", output);
		Assert.Equal(emeralds + 3, GameConfig.Products.EmeraldCount);
		Assert.Contains("lbCount: ×300", game.Do("show Page7GameOver/success/hintInfo"));
		game.Do("click Page7GameOver/success/hintInfo/BtnShare", "click Page7GameOver/success/hintInfo/BtnShare", "click Page7GameOver/success/hintInfo/BtnShare");
		Assert.Equal(gold + 600, Gold);
		Assert.False(Scene.Lookup("Page7GameOver/success/hintInfo/ShareLiBao").activeSelf);
		game.Do("click Page7GameOver/success/hintInfo/BtnFinish", "page Page3ShowPage", "click Page3ShowPage/GamePlayButton",
			"click Page4LevelPage/Items/Item0/ClickButton", "click Page4LevelPage/LevelView/StartButton", "frames 60");
		// A second win on the same level still leaves the gift mark hidden.
		RaceTests.Ride(game, 8000);
		game.Do("frames 400");
		Assert.Equal(1, Config.finishStatus);
		Assert.False(Scene.Lookup("Page7GameOver/success/hintInfo/ShareLiBao").activeSelf);
	}

	[Fact]
	public void OnATimedLevelTheCupDecidesTheBoxesAndASecondWinKeepsTheBetterRankingAndTime()
	{
		Game game = NewPlayer("net off");
		LevelAttribute level = GameConfig.Levels[2];
		// Four runs on level 2 coast the given number of frames without throttle before riding to
		// the finish, which sets the time and so the cup (0 is best). Run 1 earns cup 1 and boxes
		// 1 and 3, run 2 earns cup 0 and all three boxes, and run 4 earns cup 3 and no box.
		int[] coasts = { 3400, 0, 4000, 4500 }, cups = { 1, 0, 2, 3 };
		string[] boxes = { "box1: 150, box3: 200", "box1: 200, box2: 300, box3: 400", "box2: 100", "" };
		int ranking = 4, best = 0;
		for (int i = 0; i < coasts.Length; i++)
		{
			PlayerGameStatusSys.SetInt("Invincible", 99);
			game.Do("page Page3ShowPage", "click Page3ShowPage/GamePlayButton", "click Page4LevelPage/Items/Item2/ClickButton");
			if (!Scene.Lookup("Page4LevelPage/LevelView").activeSelf)
			{
				game.Do("click Page4LevelPage/Items/Item2/ClickButton");
			}
			game.Do("click Page4LevelPage/LevelView/StartButton", "frames 60");
			RaceTests.Ride(game, coasts[i], throttle: false);
			string output = RaceTests.Ride(game, 8000) + game.Do("frames 250"), shown = game.Do("show " + Over + "success");
			Assert.Equal(1, Config.finishStatus);
			Assert.Equal(cups[i], Config.currentCupType);
			Assert.Contains("sprite: Title1 win_cup" + (cups[i] + 1), output);
			Assert.Equal(boxes[i], string.Join(", ", new[] { 1, 2, 3 }.Where(b => Scene.Lookup(Over + "success/hintInfo/boxAward/box" + b).activeSelf)
				.Select(b => "box" + b + ": " + Label(shown, "box" + b + "/Label"))));
			// The record panel shows only when the cup beats the best so far; ranking starts at 4,
			// above any cup.
			Assert.Equal(cups[i] < ranking, Scene.Lookup(Over + "success/hintBg/infoRightBg").activeSelf);
			// best keeps the time of the last run that improved the cup, so runs 3 and 4 (cups 2
			// and 3) leave ranking 0 and run 2's time saved.
			best = cups[i] < ranking ? (int)Config.currentPlayTime : best;
			ranking = System.Math.Min(ranking, cups[i]);
			Assert.Equal(ranking, level.Ranking);
			Assert.Equal(best, level.Score);
			game.Do("click " + Over + "success/hintInfo/BtnFinish", "frames 5");
		}
	}
}
