/*
 * Tests the reward window by driving a Game through text commands such as "click", "frames",
 * "show" and "net off", then checking the saved player values and GameConfig.Products counts. It
 * covers the daily login streak, online rewards, the lottery, exchange codes and the tab badges.
 * Start sets up the save before the window opens, and Prop reads saved integers back. Engine
 * exceptions go into the errors list, and each test ends by asserting that list is empty. The
 * "game" collection stops these tests running in parallel with others that share the same static
 * game state.
 */
using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using UnityEngine;
using Xunit;

[Collection("game")]
public class RewardTests
{
	const string Window = "Page3ShowPage/LoginAwardsWindow";
	const string Content = Window + "/ContentBgSprite/";
	/// <summary>
	/// Receive and Spin are complete click commands, while Item is a bare path so tests can append
	/// "/Button" or swap Item0 for another index.
	/// </summary>
	const string Receive = "click " + Content + "Content1/LoginAwards/ReceiveButton";
	const string Spin = "click " + Content + "Content4/Lottery/BtnLottery";
	const string Item = Content + "Content2/ScrollViewPanel/UIGrid/Item0/OnlineRewardSprite";

	/// <summary>
	/// xUnit makes a new instance for each test, so every test starts with an empty list.
	/// </summary>
	readonly List<Exception> errors = new List<Exception>();

	/// <summary>A start in this language, on a save whose last login prize was on awardDay with this streak (none when null), then the reward window.</summary>
	Game Start(string language, DateTime? awardDay = null, int streak = 0)
	{
		Game game = new Game();
		// The sink is set before any frames run, so exceptions raised while the window opens are
		// caught too.
		EngineLoop.ExceptionSink = Game.Collect(errors);
		if (awardDay != null)
		{
			// The nullable DateTime is stored as text using the current culture's format.
			PlayerGameStatusSys.SetString("IsTodayAward", awardDay.ToString());
			PlayerGameStatusSys.SetInt("CombeLoginTimes", streak);
		}
		game.Do("language " + language, "page Page3ShowPage", "click Page3ShowPage/RewardButton", "frames 5");
		return game;
	}

	static int Prop(GameDataKey key)
	{
		// The key is the enum member's name, so GameDataKey.Missile reads the value saved as
		// "Missile".
		return PlayerGameStatusSys.GetInt(key.ToString());
	}

	[Fact]
	public void DailyLoginGivesDayOneRefusesASecondClaimTheSameDayAndGivesDayTwoTheNextDay()
	{
		Game game = Start("English");
		// On a fresh save the first claim is day one: 1000 gold and a streak of 1.
		game.Do(Receive, "frames 60");
		Assert.Equal(1000, GameConfig.Products.GoldCount);
		Assert.Equal(1, Prop(GameDataKey.CombeLoginTimes));
		Assert.Contains("Msg/Label1: Reward claimed!", game.Do("show " + Content + "Content1"));

		// A second claim on the same day must change neither the gold nor the streak.
		game.Do("frames 100", Receive, "frames 60");
		Assert.Contains("Msg/Label1: You have already claimed today's reward.", game.Do("show " + Content + "Content1"));
		Assert.Equal(1000, GameConfig.Products.GoldCount);
		Assert.Equal(1, Prop(GameDataKey.CombeLoginTimes));

		// Both values are moved back so the next claim counts as the following day. The tick value
		// is the current TickCount in seconds (milliseconds / 1000) minus 3600, so one hour
		// earlier.
		PlayerGameStatusSys.SetString("IsTodayAward", DateTime.Today.AddDays(-1).ToString());
		PlayerGameStatusSys.SetInt("DailyLoginTicks", Environment.TickCount / 1000 - 3600);
		// Closing and reopening the window makes it read the back-dated save again.
		game.Do("click " + Window + "/Background/Header/CloseButton", "click Page3ShowPage/RewardButton", "frames 5", Receive, "frames 60");
		// Day two pays 10 missiles instead of gold, and the streak reaches 2.
		Assert.Equal(10, Prop(GameDataKey.Missile));
		Assert.Equal(2, Prop(GameDataKey.CombeLoginTimes));
		Assert.Empty(errors);
	}

	[Fact]
	public void TheStreakGoesOnNextDayRestartsAfterAMissedDayAndWrapsAfterDaySeven()
	{
		DateTime yesterday = DateTime.Today.AddDays(-1);
		// Each Start makes a new game. Here the last prize was yesterday with a streak of 2, so
		// this claim is day three: 3000 gold and a streak of 3.
		Start("English", yesterday, 2).Do(Receive, "frames 60");
		Assert.Equal(3000, GameConfig.Products.GoldCount);
		Assert.Equal(3, Prop(GameDataKey.CombeLoginTimes));

		// Yesterday with a streak of 6 makes this claim day seven, which pays 3 emeralds.
		Start("English", yesterday, 6).Do(Receive, "frames 60");
		Assert.Equal(3, GameConfig.Products.EmeraldCount);
		Assert.Equal(7, Prop(GameDataKey.CombeLoginTimes));

		// A streak of 7 from yesterday wraps back to day one: 1000 gold and a streak of 1.
		Start("English", yesterday, 7).Do(Receive, "frames 60");
		Assert.Equal(1000, GameConfig.Products.GoldCount);
		Assert.Equal(1, Prop(GameDataKey.CombeLoginTimes));

		// A last prize three days ago breaks the streak, so a streak of 3 restarts at day one.
		Start("English", DateTime.Today.AddDays(-3), 3).Do(Receive, "frames 60");
		Assert.Equal(1000, GameConfig.Products.GoldCount);
		Assert.Equal(1, Prop(GameDataKey.CombeLoginTimes));
		Assert.Empty(errors);
	}

	[Fact]
	public void OnlineRewardsArriveWithTheNetworkShowProgressAndAClaimIsKept()
	{
		Game game = new Game();
		EngineLoop.ExceptionSink = Game.Collect(errors);
		// With the network off, the online tab shows only a not-connected label until the reward
		// table arrives.
		game.Do("language Chinese", "net off", "page Page3ShowPage", "click Page3ShowPage/RewardButton", "click " + Window + "/Tab2", "frames 5");
		Assert.Contains("  Label: 网络未连接", game.Do("show " + Content + "Content2"));

		game.Do("net on", "frames 5");
		string list = game.Do("show " + Content + "Content2");
		Assert.Contains("Item0/OnlineRewardSprite/TitleLabel: 新手见面礼", list);
		Assert.Contains("Item0/OnlineRewardSprite/Button/Label: 领取", list);
		// Item1 starts at 0/10 progress, and the next line checks that its button refuses clicks.
		Assert.Contains("Item1/OnlineRewardSprite/CompleteLabel/ProgressLabel: 0/10", list);
		Assert.Contains("Item1/OnlineRewardSprite/Button/Label: 未达成", list);
		Assert.Contains("disabled", game.Do("click " + Item.Replace("Item0", "Item1") + "/Button"));

		game.Do("click " + Item + "/Button", "frames 2");
		Assert.Equal(1000, GameConfig.Products.GoldCount);
		Assert.Contains("Msg/Label1: 领取成功！", game.Do("show " + Content + "Content2"));
		// The HasReceivedSprite marks Item0 as claimed.
		Assert.True(Scene.Lookup(Item + "/HasReceivedSprite").activeSelf);

		PlayerGameStatusSys.SetInt("NearestPurGoldCount", 10000);
		// Restart checks that the Item0 claim outlives a new start.
		game = game.Restart();
		System.Globalization.CultureInfo culture = System.Globalization.CultureInfo.CurrentCulture;
		// Running under de-DE, whose decimal separator is a comma, checks the percentage label and
		// the claim under a non-English number format. The finally block puts the culture back for
		// later tests.
		System.Globalization.CultureInfo.CurrentCulture = new System.Globalization.CultureInfo("de-DE");
		try
		{
			game.Do("language Chinese", "page Page3ShowPage", "click Page3ShowPage/RewardButton", "click " + Window + "/Tab2", "frames 5");
			Assert.False(Scene.Lookup(Item + "/Button").activeSelf);
			Assert.Equal(1000, GameConfig.Products.GoldCount);
			Assert.Contains("Item7/OnlineRewardSprite/CountLabel: +20%", game.Do("show " + Content + "Content2"));
			game.Do("click " + Item.Replace("Item0", "Item7") + "/Button", "frames 2");
		}
		finally
		{
			System.Globalization.CultureInfo.CurrentCulture = culture;
		}
		// Gold rises from 1000 to 3000. The rise of 2000 equals 20% of the 10000
		// NearestPurGoldCount set before the restart.
		Assert.Equal(3000, GameConfig.Products.GoldCount);
		Assert.Empty(errors);
	}

	[Fact]
	public void TheLotterySpinsFreeOnceADayThenFor2000GoldAndRefusesWhenShort()
	{
		Game game = Start("English");
		GameConfig.Products.GoldCount = 2500;
		game.Do("click " + Window + "/Tab4");
		Assert.Contains("BtnLottery/Label: Free spin", game.Do("show " + Content + "Content4"));
		Assert.True(Scene.Lookup(Window + "/Tab4/Prompt").activeSelf);

		int gold = 2500;
		// The first spin of the day is free, and the second costs 2000 gold.
		foreach (int cost in new[] { 0, 2000 })
		{
			game.Do(Spin, "frames 160");
			// The group captures either "N gold" or some other prize text. Only gold prizes count
			// toward the expected total. For example, winning 500 gold on the free spin gives 2500
			// + 500 = 3000, and a non-gold prize on the paid spin then gives 3000 − 2000 = 1000.
			Match won = Regex.Match(game.Do("show Page3ShowPage/Tip"), @"Label: You won (\d+ gold|.*)!");
			Assert.True(won.Success);
			gold += -cost + (won.Groups[1].Value.EndsWith(" gold") ? int.Parse(won.Groups[1].Value.Split(' ')[0]) : 0);
			Assert.Equal(gold, GameConfig.Products.GoldCount);
			// Each spin stamps today's date, which turns the button label to "Spin" and hides the
			// Tab4 badge.
			Assert.Equal(DateTime.Today, PlayerGameStatusSys.Get<DateTime>("IsTodayFirstLottery", DateTime.MinValue).Date);
			Assert.Contains("BtnLottery/Label: Spin", game.Do("show " + Content + "Content4"));
			Assert.False(Scene.Lookup(Window + "/Tab4/Prompt").activeSelf);
		}

		// 1999 is one gold short of the 2000 price. The billing log shows the refusal, and neither
		// gold nor missiles change.
		GameConfig.Products.GoldCount = 1999;
		int missiles = Prop(GameDataKey.Missile);
		Assert.Contains("Billing: Product1 not paid", game.Do("log on", Spin, "frames 160"));
		Assert.Equal(1999, GameConfig.Products.GoldCount);
		Assert.Equal(missiles, Prop(GameDataKey.Missile));

		PlayerGameStatusSys.Set("IsTodayFirstLottery", DateTime.Today.AddDays(-1));
		// Flush stores the back-dated stamp before Restart, so the new start offers a free spin
		// again.
		PlayerGameStatusSys.Flush();
		game = game.Restart();
		game.Do("page Page3ShowPage", "click Page3ShowPage/RewardButton", "click " + Window + "/Tab4");
		Assert.Contains("BtnLottery/Label: Free spin", game.Do("show " + Content + "Content4"));
		Assert.Empty(errors);
	}

	[Fact]
	public void AGoodExchangeCodeGivesItsGoods()
	{
		Game game = Start("Chinese");
		// A single 16-character code grants 100 gold, 1 emerald and one each of nitrogen,
		// invincible and missile.
		game.Do("click " + Window + "/Tab3", "type " + Content + "Content3/ExchangeInput TESTCODEUNLIMITD", "click " + Content + "Content3/ExchangeButton");
		Assert.Contains("ResultLabel: 兑换成功：金币×100，宝石×1，氮气×1，无敌×1，导弹×1", game.Do("show " + Content + "Content3"));
		Assert.Equal(100, GameConfig.Products.GoldCount);
		Assert.Equal(1, GameConfig.Products.EmeraldCount);
		Assert.Equal(new[] { 1, 1, 1 }, new[] { Prop(GameDataKey.Nitrogen), Prop(GameDataKey.Invincible), Prop(GameDataKey.Missile) });
		Assert.Empty(errors);
	}

	[Fact]
	public void ABadCodeAUsedCodeAShortCodeOrNoNetworkAreRefusedAndGiveNothing()
	{
		Game game = Start("Chinese");
		game.Do("click " + Window + "/Tab3");
		string type = "type " + Content + "Content3/ExchangeInput ";
		string exchange = "click " + Content + "Content3/ExchangeButton";
		string show = "show " + Content + "Content3";
		// Each of these refusals must leave gold, emeralds and missiles at zero, as checked below.
		game.Do(type + "NOSUCHCODE000000", exchange);
		Assert.Contains("ResultLabel: 兑换码无效或已被使用", game.Do(show));
		// "SHORT" is rejected for its length before any lookup. The other codes here are 16
		// characters long.
		game.Do(type + "SHORT", exchange);
		Assert.Contains("ResultLabel: 请输入16位兑换码", game.Do(show));
		game.Do("net off", type + "VIPGIFT000000001", exchange);
		Assert.Contains("ResultLabel: 没有网络，请检查网络连接", game.Do(show));
		Assert.Equal(0, GameConfig.Products.GoldCount);
		Assert.Equal(0, GameConfig.Products.EmeraldCount);
		Assert.Equal(0, Prop(GameDataKey.Missile));

		game.Do("net on", type + "CRAZYRACEGEMS010", exchange);
		Assert.Equal(10, GameConfig.Products.EmeraldCount);
		// Redeeming the same code a second time is refused, and the emerald count stays at 10.
		game.Do(type + "CRAZYRACEGEMS010", exchange);
		Assert.Contains("ResultLabel: 兑换码无效或已被使用", game.Do(show));
		Assert.Equal(10, GameConfig.Products.EmeraldCount);
		Assert.Empty(errors);
	}

	[Fact]
	public void CodesRedeemedInOneStartAreRefusedInTheNext()
	{
		Game game = Start("Chinese");
		string type = "type " + Content + "Content3/ExchangeInput ", exchange = "click " + Content + "Content3/ExchangeButton";
		// The two codes together give 5000 gold.
		game.Do("click " + Window + "/Tab3", type + "PROPSPACK0000001", exchange, type + "CRAZYRACE2014GLD", exchange);
		Assert.Equal(5000, GameConfig.Products.GoldCount);
		game = game.Restart();
		game.Do("language Chinese", "page Page3ShowPage", "click Page3ShowPage/RewardButton", "click " + Window + "/Tab3");
		// A restart does not clear the record of used codes.
		foreach (string code in new[] { "PROPSPACK0000001", "CRAZYRACE2014GLD" })
		{
			game.Do(type + code, exchange);
			Assert.Contains("ResultLabel: 兑换码无效或已被使用", game.Do("show " + Content + "Content3"));
		}
		Assert.Empty(errors);
	}

	[Fact]
	public void TabsSwitchTheContentAndTheBadgesCountWhatIsLeftToClaim()
	{
		Game game = Start("English");
		Assert.False(Scene.Lookup(Window + "/Tab2").activeSelf);
		Assert.False(Scene.Lookup(Window + "/Tab3").activeSelf);
		// The RewardButton badge shows 2. The daily claim drops it to 1 and the free spin hides
		// it, so those are the two items counted here.
		Assert.Contains("RewardButton/Prompt/Label: 2", game.Do("show Page3ShowPage"));
		Assert.Contains("Tab1/Prompt/Label: 1", game.Do("show " + Window));

		game.Do(Receive, "frames 60");
		Assert.Contains("RewardButton/Prompt/Label: 1", game.Do("show Page3ShowPage"));
		Assert.False(Scene.Lookup(Window + "/Tab1/Prompt").activeSelf);

		game.Do("click " + Window + "/Tab4");
		Assert.True(Scene.Lookup(Content + "Content4").activeSelf);
		Assert.False(Scene.Lookup(Content + "Content1").activeSelf);
		game.Do(Spin, "click " + Window + "/Tab1");
		Assert.True(Scene.Lookup(Content + "Content1").activeSelf);
		Assert.False(Scene.Lookup("Page3ShowPage/RewardButton/Prompt").activeSelf);

		game.Do("click " + Window + "/Background/Header/CloseButton");
		Assert.False(Scene.Lookup(Window).activeSelf);
		game = game.Restart();
		// With nothing left to claim, the page does not reopen the window on a new start.
		Assert.DoesNotContain("open: " + Window, game.Do("page Page3ShowPage", "frames 60"));
		Assert.False(Scene.Lookup("Page3ShowPage/RewardButton/Prompt").activeSelf);
		Assert.Empty(errors);
	}

	[Fact]
	public void InChineseTheBadgeCountsTheOnlineRewardsOnceTheirTableArrives()
	{
		Game game = new Game();
		EngineLoop.ExceptionSink = Game.Collect(errors);
		// The daily prize and the lottery are marked as done today, so the badge count of 1 can
		// only come from the online rewards once their table loads within three frames.
		PlayerGameStatusSys.SetString("IsTodayAward", DateTime.Today.ToString());
		PlayerGameStatusSys.Set("IsTodayFirstLottery", DateTime.Today);
		game.Do("language Chinese", "page Page3ShowPage", "frames 3");
		Assert.Contains("RewardButton/Prompt/Label: 1", game.Do("show Page3ShowPage"));
		Assert.Empty(errors);
	}
}
