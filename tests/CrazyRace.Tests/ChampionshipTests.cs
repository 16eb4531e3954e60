/*
 * Drives the championship screens of the garage page through Game's typed commands and checks the
 * save values and counts the game keeps. Garage builds a fresh game with a chosen gold count, name
 * and unlocked motos, and routes frame-loop exceptions into the shared errors list, which each
 * test checks is empty at its end. Find, Open and Label resolve paths relative to the championship
 * panel. Tip reads and then clears the toast label, so a later read shows only a new message. Ride
 * and Crash move the race forward: Ride steers toward free lanes, while Crash steers off the road
 * until Config.isCrash is set.
 */
using System;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>
/// Joins the "game" collection, whose definition turns off parallel runs, because these tests share
/// static state such as GameConfig, the save and the errors list.
/// </summary>
[Collection("game")]
public class ChampionshipTests
{
	/// <summary>
	/// Prefix that Find puts in front of any path not already rooted at the garage page or at the
	/// championship game-over page.
	/// </summary>
	const string C = "Page3ShowPage/Championship/";
	/// <summary>
	/// Garage clears this list, so it holds only exceptions logged during the current test.
	/// </summary>
	static readonly System.Collections.Generic.List<Exception> errors = new System.Collections.Generic.List<Exception>();

	/// <summary>The garage with the tutorial done (FingerConduct step 11 passed), the save a player has there.</summary>
	static Game Garage(int gold, bool named, bool twoMotos)
	{
		// The Game constructor starts the host on a new temporary save folder, so the values set
		// below go into a fresh save.
		Game game = new Game();
		errors.Clear();
		// Set after Clear and before any page opens, so exceptions logged while the garage loads
		// are also counted.
		EngineLoop.ExceptionSink = Game.Collect(errors);
		// A FingerConduct value past the tutorial's last step, so the garage opens without the
		// guided steps.
		PlayerGameStatusSys.SetInt("FingerConduct", 12);
		GameConfig.Products.GoldCount = gold;
		// Moto 0 is unlocked in every case. With twoMotos false, choosing Petition2 first opens
		// Win4MototJudgment, as the second test shows.
		GameConfig.Motos[0].Unlocked = true;
		if (twoMotos)
		{
			GameConfig.Motos[1].Unlocked = true;
		}
		if (named)
		{
			// Without a saved PersonName, the championship button opens the rename window instead
			// of the competition select.
			PlayerGameStatusSys.SetString("PersonName", "Rider_7");
		}
		// The garage page opens last, after all the save values are in place.
		game.Do("page Page3ShowPage");
		return game;
	}

	static GameObject Find(string path)
	{
		// Paths rooted at either top-level object pass through unchanged; any other path is taken
		// as relative to C. For example, "Win2Rename" becomes
		// "Page3ShowPage/Championship/Win2Rename".
		return Scene.Lookup(path.StartsWith("Page3ShowPage/") || path.StartsWith("ChampionshipGameOver/") ? path : C + path);
	}

	static bool Open(string path)
	{
		GameObject go = Find(path);
		// False both when the object is absent and when it or one of its parents is inactive.
		return go != null && go.activeInHierarchy;
	}

	static string Tip()
	{
		// The toast path is fixed and not relative to C. Returning "" when it is absent lets a
		// test expect an empty tip.
		GameObject go = Scene.Lookup("Page3ShowPage/Tip/Anim/Label");
		if (go == null)
		{
			return "";
		}
		UILabel label = go.GetComponent<UILabel>();
		string text = label.text;
		// Clearing the text after reading it makes the next Tip call return "" unless a new
		// message was shown, which the refused-name loop relies on.
		label.text = "";
		return text;
	}

	static string Label(string path)
	{
		// Throws, and so fails the test, if the path does not resolve or has no UILabel.
		return Find(path).GetComponent<UILabel>().text;
	}

	/// <summary>Rides with W held, steering to the lane with no car close ahead, until done or the frames run out.</summary>
	static void Ride(Game game, int frames, Func<bool> done)
	{
		// W stays held for the whole loop; only the horizontal axis changes from step to step.
		game.Do("hold W");
		// done is checked before every step, and each step runs one frame.
		for (int f = 0; f < frames && !done(); f += 2)
		{
			MotorAI moto = ComponentFactory.Get<MotorAI>();
			Vector3 p = moto.transform.position;
			// Each lane costs 0.1 per unit of distance from the moto, plus 100 - (car z - moto z)
			// for every car within 1.8 of the lane and between 8 behind and 60 ahead. The cheapest
			// lane wins. For example, with the moto at x 0, z 0 and a car in lane 0 at z 20: lane
			// 0 costs 80, lanes -2 and 2 cost 0.2 each, and -2 wins because it comes first.
			float lane = new[] { 0f, -2f, 2f }.OrderBy(l => Mathf.Abs(l - p.x) * 0.1f + GameObject.FindGameObjectsWithTag("car")
				.Select(c => c.transform.position).Where(c => Mathf.Abs(c.x - l) < 1.8f && c.z > p.z - 8 && c.z < p.z + 60).Sum(c => 100 - (c.z - p.z))).First();
			// A pull toward the lane minus a damping term on sideways speed, clamped to ±0.6. For
			// example, aiming for lane -2 from x 0 at rest gives -2 * 0.2 = -0.4.
			float axis = Mathf.Clamp((lane - p.x) * 0.2f - moto.rigidbody.velocity.x * 0.03f, -0.6f, 0.6f);
			// InvariantCulture keeps a dot as the decimal point whatever the machine's locale, so
			// the typed command reads the same everywhere.
			game.Do("axis Horizontal " + axis.ToString(System.Globalization.CultureInfo.InvariantCulture), "frames 1");
		}
	}

	/// <summary>Steers off the road (or, while the save-me shield lasts, rides on into the traffic) until the race stops.</summary>
	static string Crash(Game game)
	{
		// 150 frames at full right steer take the moto off the road; the axis then goes back to 0
		// so the later frames only roll on.
		string output = game.Do("hold W", "axis Horizontal 1", "frames 150", "axis Horizontal 0");
		// Waits up to 4000 frames in 50-frame chunks, for the case where the save-me shield keeps
		// the race going. The output is collected so callers can search it for pages opened on the
		// way.
		for (int f = 0; f < 4000 && !Config.isCrash; f += 50)
		{
			output += game.Do("frames 50");
		}
		Assert.True(Config.isCrash);
		// The extra 100 frames let the game-over panel open before the caller looks for it.
		return output + game.Do("frames 100");
	}

	[Fact]
	public void NameRefusesEmptyTooLongBannedOrMalformedAndKeepsTheChosenAvatar()
	{
		// With no gold, no name and one moto, the championship button must open the rename window.
		Game game = Garage(0, false, false);
		game.Do("click Page3ShowPage/ChampionButton");
		Assert.True(Open("Win2Rename"));

		// Each row is an input and the tip expected after OK. The empty input shows no tip, 13
		// characters gets the length message, and the word admin, a single character, a space or a
		// symbol each get the general name error.
		string[][] refused =
		{
			new[] { "", "" },
			new[] { "Abcdefghijklm", Localization.Get("InvalidNameLen") },
			new[] { "admin", Localization.Get("NameErr") },
			new[] { "a", Localization.Get("NameErr") },
			new[] { "a b", Localization.Get("NameErr") },
			new[] { "a#bc", Localization.Get("NameErr") },
		};
		foreach (string[] row in refused)
		{
			game.Do("type " + C + "Win2Rename/InputName " + row[0], "click " + C + "Win2Rename/BtnOk");
			Assert.Equal(row[1], Tip());
			Assert.True(Open("Win2Rename"));
			// After each refusal the window stays open and nothing is saved as PersonName.
			Assert.Equal("", PlayerGameStatusSys.GetString("PersonName", ""));
		}

		// Ico is clicked before the valid name is entered; the check below requires the icon child
		// for the saved PersonIndex to be the active one.
		game.Do("click " + C + "Win2Rename/Ico", "type " + C + "Win2Rename/InputName Rider_7", "click " + C + "Win2Rename/BtnOk");
		Assert.True(Open("Win3CompetitionSelect"));
		Assert.Equal("Rider_7", PlayerGameStatusSys.GetString("PersonName", ""));
		int avatar = PlayerGameStatusSys.GetInt("PersonIndex", -1);
		Assert.True(Scene.Lookup(C + "Win2Rename/Ico/Ico/ico" + avatar).activeSelf);
		Assert.Empty(errors);
	}

	[Fact]
	public void FirstCompetitionMotoThenASceneUnlockThatRefusesWhenShort()
	{
		// 35000 gold and only moto 0, so choosing Petition2 first asks to take moto 1.
		Game game = Garage(35000, true, false);
		game.Do("click Page3ShowPage/ChampionButton", "click " + C + "Win3CompetitionSelect/Petition2");
		Assert.True(Open("Win4MototJudgment"));
		game.Do("click " + C + "Win4MototJudgment/BtnYes", "frames 1");
		Assert.True(GameConfig.Motos[1].Unlocked);
		Assert.Equal(1, GameConfig.Motos.CurrentIndex);
		Assert.True(Open("Win5GameCome"));

		// Once the gold entry is paid and scene 2 is chosen, no gold is left, which sets up the
		// refusal below.
		game.Do("click " + C + "Win5GameCome/ElitePK/GoldCome/BtnGoldCome", "click " + C + "Win6ScenesSelect/BtnScenes2");
		Assert.Equal(0, GameConfig.Products.GoldCount);
		Assert.True(Open("Win7UnlockScenes"));
		// With 0 gold, Yes must not unlock the scene. The logged output shows a billing step, and
		// the window stays open.
		string log = game.Do("log on", "click " + C + "Win7UnlockScenes/BtnYes", "frames 2");
		Assert.Contains("Billing", log, StringComparison.OrdinalIgnoreCase);
		Assert.False(GameConfig.Scenes[1].Unlocked);
		Assert.True(Open("Win7UnlockScenes"));

		// With 20000 gold, the same click unlocks scene 2, takes all 20000, selects the scene and
		// moves on to the random-player panel.
		GameConfig.Products.GoldCount = 20000;
		game.Do("click " + C + "Win7UnlockScenes/BtnYes", "frames 1");
		Assert.True(GameConfig.Scenes[1].Unlocked);
		Assert.Equal(0, GameConfig.Products.GoldCount);
		Assert.Equal(1, GameConfig.Scenes.CurrentIndex);
		Assert.True(Open("RandomPlayer"));
		Assert.Empty(errors);
	}

	[Fact]
	public void GoldLeagueTakesTheFeeOncePerRoundShowsThePlaceAndCountdownAndPaysATop3PrizeOnce()
	{
		// The gold league fee shown is 3000, so 7000 of the 10000 gold is left after entering.
		Game game = Garage(10000, true, true);
		game.Do("click Page3ShowPage/ChampionButton", "click " + C + "Win3CompetitionSelect/Petition1");
		Assert.Equal("×3000 Enter", Label("Win5GameCome/WholePeople/GoldCome/BtnGoldCome/Label"));
		game.Do("click " + C + "Win5GameCome/WholePeople/GoldCome/BtnGoldCome");
		Assert.Equal(7000, GameConfig.Products.GoldCount);
		Assert.True(Open("Win6ScenesSelect"));

		// Leaving and coming back within the same round shows HasJoined, and entering again takes
		// no second fee.
		game.Do("click " + C + "PanelLong/btnClose", "click Page3ShowPage/ChampionButton", "click " + C + "Win3CompetitionSelect/Petition1");
		Assert.Equal(Localization.Get("HasJoined"), Label("Win5GameCome/WholePeople/GoldCome/BtnGoldCome/Label"));
		game.Do("click " + C + "Win5GameCome/WholePeople/GoldCome/BtnGoldCome", "click " + C + "Win6ScenesSelect/BtnScenes1");
		Assert.Equal(7000, GameConfig.Products.GoldCount);
		Assert.True(Open("Win8BeginGame"));
		// After 260 frames the begin-game window has given way to the waiting rank list.
		game.Do("frames 260");
		Assert.True(Open("TimeWaitRank"));
		string rank = game.Do("show " + C + "TimeWaitRank");
		// The player sits in row 19, placed 20th, and the countdown shows 10 or 11 hours.
		Assert.Contains("ItemRank19/RankIco/Ico5/Label: 20", rank);
		Assert.Contains("ItemRank19/LbName: Rider_7", rank);
		Assert.Matches(@"LbTime: 1[01]:\d\d:\d\d", rank);

		// 3 emeralds pay for exactly one save-me, so the second save-me goes to billing.
		GameConfig.Products.EmeraldCount = 3;
		Assert.Contains("page: Page17MainPage", game.Do("click " + C + "TimeWaitRank/BtnStart", "frames 10"));
		Assert.Contains("LabelDesc: " + Localization.Get("NextPlayerDistance"), game.Do("show Page17MainPage/MainInfo/CompetitionInfo"));
		Crash(game);
		// FailedInWholePeople is a format string; its placeholder is filled with \d+ so any number
		// matches.
		Assert.Matches(string.Format(Localization.Get("FailedInWholePeople"), @"\d+"), Label("ChampionshipGameOver/CompSaveMe/hintInfo/lbInfoShow/Label"));
		// 250 frames run on the save-me shield, and the race must still be on afterwards.
		game.Do("click ChampionshipGameOver/CompSaveMe/hintInfo/btnSaveMe", "frames 250");
		Assert.Equal(0, GameConfig.Products.EmeraldCount);
		Assert.False(Config.isCrash);
		Crash(game);
		string log = game.Do("log on", "click ChampionshipGameOver/CompSaveMe/hintInfo/btnSaveMe", "log off");
		Assert.Contains("Billing", log);
		game.Do("click ChampionshipGameOver/CompSaveMe/btnSkip");
		Assert.True(Open("ChampionshipGameOver/GameOver/CompWait"));
		// The distance shown is the player's ranking score cast to int, and it must be positive.
		int score = (int)RankingControl.Myself.Score;
		Assert.True(score > 0);
		Assert.Equal(score.ToString(), Label("ChampionshipGameOver/GameOver/CompWait/LbInfoShow/LbJuli"));
		// Skipping banks GoldByPlaying on top of the 7000 left after the fee.
		Assert.Equal(7000 + Config.GoldByPlaying, GameConfig.Products.GoldCount);
		Assert.Contains("LbName: Rider_7", game.Do("show ChampionshipGameOver/GameOver/CompWait/RankShow"));
		Assert.Matches(@"LbTime: 1[01]:\d\d:\d\d", game.Do("frames 60", "show ChampionshipGameOver/GameOver/CompWait/TimeWait"));
		game.Do("click ChampionshipGameOver/GameOver/PanelLong/btnClose");
		Assert.Equal("Page3ShowPage", Host.CurrentPage());
		int gold = GameConfig.Products.GoldCount;

		// Rewriting the part of the saved round before the first ';' and moving the clock 13 hours
		// ahead makes the next visit open the prize window.
		string round = PlayerGameStatusSys.GetString("PeopleRaceRanking_Gold", "");
		// round must contain a ';'; otherwise IndexOf gives -1 and Substring throws.
		PlayerGameStatusSys.SetString("PeopleRaceRanking_Gold", "90000" + round.Substring(round.IndexOf(';')));
		NetService.ClockOffset = TimeSpan.FromHours(13);
		game.Do("click " + C + "PanelLong/btnClose", "click Page3ShowPage/ChampionButton", "click " + C + "Win3CompetitionSelect/Petition1");
		Assert.True(Open("Win9SuccessHint"));
		Assert.True(Scene.Lookup(C + "Win9SuccessHint/SpAward/SpriteG0").activeSelf);
		// Opening the window pays a prize of 30000 gold.
		Assert.Equal(gold + 30000, GameConfig.Products.GoldCount);
		game.Do("click " + C + "Win9SuccessHint/BtnAward");
		// After the prize the fee label is back, so a new round can be entered.
		Assert.Equal("×3000 Enter", Label("Win5GameCome/WholePeople/GoldCome/BtnGoldCome/Label"));

		// A further visit opens the entry window directly and pays nothing more, so the prize is
		// paid only once.
		game.Do("click " + C + "PanelLong/btnClose", "click Page3ShowPage/ChampionButton", "click " + C + "Win3CompetitionSelect/Petition1");
		Assert.True(Open("Win5GameCome"));
		Assert.Equal(gold + 30000, GameConfig.Products.GoldCount);
		Assert.Empty(errors);
	}

	[Fact]
	public void DuelShowsTheRivalAndIsWonOnlyWhenTheRivalCrashedFirst()
	{
		// The 5000 gold is used up by the elite gold entry, the 10 emeralds cover the later jewel
		// entry, and Invincible is set to 12 before the duel races.
		Game game = Garage(5000, true, true);
		GameConfig.Products.EmeraldCount = 10;
		PlayerGameStatusSys.SetInt("Invincible", 12);
		game.Do("click Page3ShowPage/ChampionButton", "click " + C + "Win3CompetitionSelect/Petition2",
			"click " + C + "Win5GameCome/ElitePK/GoldCome/BtnGoldCome", "click " + C + "Win6ScenesSelect/BtnScenes1");
		Assert.Equal(0, GameConfig.Products.GoldCount);
		// Until the rival loads, the name label shows the loading text; after 320 frames it shows
		// the rival's name and the race page is open.
		Assert.Equal(Localization.Get("GetRandomPlayerData"), Label("RandomPlayer/PlayName"));
		Assert.Contains("page: Page17MainPage", game.Do("frames 320"));
		Assert.Equal(RankingControl.PKPlayer.Name, Label("RandomPlayer/PlayName"));
		Assert.Contains("LabelName: " + RankingControl.PKPlayer.Name, game.Do("show Page17MainPage/MainInfo/CompetitionInfo"));

		// Crashing while the rival is still playing loses the duel.
		Assert.Contains("open: ChampionshipGameOver", Crash(game));
		Assert.True(RankingControl.PKPlayer.isPlaying);
		Assert.Equal(Localization.Get("FailedInElitePK"), Label("ChampionshipGameOver/CompSaveMe/hintInfo/lbInfoShow/Label"));
		game.Do("click ChampionshipGameOver/CompSaveMe/btnSkip");
		Assert.True(Open("ChampionshipGameOver/GameOver/CompFailed"));
		Assert.Equal(RankingControl.PKPlayer.Name, Label("ChampionshipGameOver/GameOver/CompFailed/Other/LbName"));

		// Again leads back to the entry window. This second entry is paid in emeralds, which
		// leaves 0 of them.
		game.Do("click ChampionshipGameOver/GameOver/CompFailed/BtnAgain");
		Assert.True(Open("Win5GameCome"));
		game.Do("click " + C + "Win5GameCome/ElitePK/JewelCome/BtnJewelCome", "click " + C + "Win6ScenesSelect/BtnScenes1", "frames 320");
		Assert.Equal(0, GameConfig.Products.EmeraldCount);
		int gold = GameConfig.Products.GoldCount;
		// Each pass uses prop button 1 and rides up to 100 frames, stopping early once the rival
		// stops playing or the player crashes. There are at most 80 passes.
		for (int i = 0; i < 80 && RankingControl.PKPlayer.isPlaying && !Config.isCrash; i++)
		{
			game.Do("click Page17MainPage/MainInfo/PanelProp/PropButton1");
			Ride(game, 100, () => !RankingControl.PKPlayer.isPlaying || Config.isCrash);
		}
		// The player must outlast the rival; the Dead marker then shows in the competition info.
		Assert.False(Config.isCrash);
		game.Do("frames 1");
		Assert.True(Scene.Lookup("Page17MainPage/MainInfo/CompetitionInfo/Dead").activeSelf);
		// Crashing after the rival stopped counts as a win.
		Crash(game);
		Assert.Equal(Localization.Get("SuccessInElitePK"), Label("ChampionshipGameOver/CompSaveMe/hintInfo/lbInfoShow/Label"));
		game.Do("click ChampionshipGameOver/CompSaveMe/btnSkip");
		Assert.True(Open("ChampionshipGameOver/GameOver/CompSuccess"));
		Assert.Equal(gold + Config.GoldByPlaying, GameConfig.Products.GoldCount);
		// The win pays 30 emeralds on top of the 0 left, and the shown award is 30.
		Assert.Equal(30, GameConfig.Products.EmeraldCount);
		Assert.Equal("30", Label("ChampionshipGameOver/GameOver/CompSuccess/LbInfoShow/LbAward"));
		Assert.Empty(errors);
	}

	[Fact]
	public void WorldRankingAndAroundMeRefuseWithoutNetworkOrName()
	{
		// Without a name, the ranking button shows TipMsg2.
		Game game = Garage(0, false, true);
		game.Do("click Page3ShowPage/RankingButton");
		Assert.Equal(Localization.Get("TipMsg2"), Tip());

		game = Garage(0, true, true);
		// After each network change the garage is left and reopened before the ranking button is
		// clicked.
		game.Do("net off", "page Page4LevelPage", "page Page3ShowPage", "click Page3ShowPage/RankingButton");
		Assert.Equal(Localization.Get("NetworkAgain"), Tip());
		Assert.False(Open("Page3ShowPage/RankingView"));

		game.Do("net on", "page Page4LevelPage", "page Page3ShowPage");
		// A saved total of 15000 must appear as the player's score on the around-me tab.
		PlayerGameStatusSys.SetInt("TotalRankingScore", 15000);
		game.Do("click Page3ShowPage/RankingButton", "frames 110");
		// The last grid item, Item49, holds rank 1.
		string top = game.Do("show Page3ShowPage/RankingView/Body/ScrollView/UIGrid/Item49");
		Assert.Contains("Number/Label: 1", top);

		string me = game.Do("click Page3ShowPage/RankingView/Body/Tab2", "show Page3ShowPage/RankingView/Body/ScrollView/UIGrid/Item29");
		Assert.Contains("NameLabel: Rider_7", me);
		Assert.Contains("ScoreLabel: 15000", me);
		Assert.Contains("NumberLabel: ", me);

		// Points ServerPath at a file of three tab-separated rows in the save folder. The list
		// then fills only Item47 to Item49, with C at Item47, and Item46 stays inactive.
		RankingAttributeConfig.ServerPath = System.IO.Path.Combine(game.DataPath, "ranking.txt");
		System.IO.File.WriteAllLines(RankingAttributeConfig.ServerPath, new[] { "A\t30000\t1", "B\t20000\t2", "C\t10000\t3" });
		game.Do("click Page3ShowPage/RankingView/Header/CloseButton", "click Page3ShowPage/RankingButton", "frames 110");
		Assert.Contains("NameLabel: C", game.Do("show Page3ShowPage/RankingView/Body/ScrollView/UIGrid/Item47"));
		Assert.False(Scene.Lookup("Page3ShowPage/RankingView/Body/ScrollView/UIGrid/Item46").activeSelf);
		Assert.Empty(errors);
	}
}
