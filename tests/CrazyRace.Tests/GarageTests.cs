/*
 * Drives the game through its garage, buy, refit, store, gift, hotline and level-map pages by
 * sending text commands to Game.Do. Each test checks both the returned text and the static state
 * in GameConfig, Config and PlayerGameStatusSys. Each test builds a fresh game through Garage(),
 * which passes the newbie gift, or through Owner(), which then also buys the first moto.
 * Exceptions raised in the engine loop collect in errors through EngineLoop.ExceptionSink, and
 * most tests end by requiring that list to be empty.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;
using Xunit;

/// <summary>
/// The tests read and write static game state, so they share the xUnit collection named game, whose
/// tests never run in parallel; RaceTests joins the same collection.
/// </summary>
[Collection("game")]
public class GarageTests
{
	/// <summary>
	/// Buy button of the moto buy page; it buys the moto on show, or asks billing or opens the
	/// store when the price cannot be paid.
	/// </summary>
	const string Buy = "click Page10BuyMoto/Bottom/BuyButton";
	/// <summary>
	/// Centre of the store's debug button, whose rectangle the buttons command lists as 19.2 54.4
	/// 432 28.8: 19.2 + 432/2 = 235.2 and 54.4 + 28.8/2 = 68.8, truncated.
	/// </summary>
	const string DebugTap = "tap 235 68";
	/// <summary>
	/// xUnit builds a new class instance for each test, so each test starts with an empty list.
	/// </summary>
	readonly List<Exception> errors = new List<Exception>();

	/// <summary>A first start behind the newbie gift: the garage with 11000 gold, 5 emeralds, no moto.</summary>
	Game Garage()
	{
		Game game = new Game();
		EngineLoop.ExceptionSink = Game.Collect(errors);
		game.Do("page Page2NewbiePacks", "click Page2NewbiePacks/NewbiePacks/Accepted", "frames 110");
		return game;
	}

	/// <summary>The garage after buying moto 0 (8000 gold): 3000 gold left, back on the garage.</summary>
	Game Owner()
	{
		Game game = Garage();
		// Buying leaves the buy page up, so the last command returns to the garage.
		game.Do("click Page3ShowPage/ShowMotoButton", Buy, "page Page3ShowPage");
		return game;
	}

	static bool Enabled(string path)
	{
		return Scene.Lookup(path).GetComponent<UIButton>().isEnabled;
	}

	static bool Active(string path)
	{
		return Scene.Lookup(path).activeSelf;
	}

	[Fact]
	public void GarageButtonsOpenTheirPagesAndPlayAndRefitWaitForAMoto()
	{
		Game game = Garage();
		Assert.Contains("disabled: Page3ShowPage/GamePlayButton", game.Do("click Page3ShowPage/GamePlayButton"));
		Assert.Contains("disabled: Page3ShowPage/ShowRefitButton", game.Do("click Page3ShowPage/ShowRefitButton"));
		Assert.Contains("page: Page18StorePage", game.Do("click Page3ShowPage/ShowMallButton"));
		game.Do("page Page3ShowPage");
		Assert.Contains("page: Page10BuyMoto", game.Do("click Page3ShowPage/ShowMotoButton"));
		Assert.Empty(errors);
	}

	[Fact]
	public void BuyPageShowsEachMotoWithPriceStatsAndSkills()
	{
		Game game = Garage();
		string shown = game.Do("click Page3ShowPage/ShowMotoButton", "show Page10BuyMoto");
		Assert.Contains("Property/MotoName/Name: Gale", shown);
		Assert.Contains("Property/MotoName/Number: 01", shown);
		// Moto 01 costs 8000 of the start's 11000 gold, which leaves the 3000 that Owner() relies
		// on.
		Assert.Contains("Property/Price/Price: 8000", shown);
		Assert.Equal("common_icon_gold", Scene.Lookup("Page10BuyMoto/Property/Price/Sprite").GetComponent<UISprite>().spriteName);
		Assert.True(Scene.Lookup("Page10BuyMoto/Property/Property1/Bar1").GetComponent<UISlider>().value > 0);

		// One step left from 01 wraps to 06, which is priced at 300 emeralds, so the price icon
		// switches to the gem sprite.
		shown = game.Do("click Page10BuyMoto/CenterButton/LeftButton", "show Page10BuyMoto");
		Assert.Contains("Property/MotoName/Number: 06", shown);
		Assert.Contains("Property/Price/Price: 300", shown);
		Assert.Contains("Sprite3/Label: Missiles +1", shown);
		Assert.Equal("common_icon_gem", Scene.Lookup("Page10BuyMoto/Property/Price/Sprite").GetComponent<UISprite>().spriteName);
		Assert.Empty(errors);
	}

	[Fact]
	public void BuyingAMotoWithGoldEnablesPlayAndAnUnaffordableOneAsksBillingAndChangesNothing()
	{
		Game game = Garage();
		// The title bar's gold label reads 11000 - 8000 = 3000.
		string bought = game.Do("click Page3ShowPage/ShowMotoButton", Buy, "show TitleMenuButton");
		Assert.Contains("GoldButton/Label: 3000", bought);
		Assert.True(GameConfig.Motos[0].Unlocked);
		game.Do("page Page3ShowPage");
		Assert.True(Enabled("Page3ShowPage/GamePlayButton"));
		Assert.True(Enabled("Page3ShowPage/ShowRefitButton"));

		// Two steps right, with 51 frames before the second click, land on Blaze, which 3000 gold
		// cannot pay for: billing is asked for Product3, and unpaid, gold stays 3000 and Motos[1]
		// stays locked.
		game.Do("click Page3ShowPage/ShowMotoButton", "click Page10BuyMoto/CenterButton/RightButton", "frames 51",
			"click Page10BuyMoto/CenterButton/RightButton");
		Assert.Contains("Property/MotoName/Name: Blaze", game.Do("show Page10BuyMoto"));
		Assert.Contains("log: Billing: Product3 not paid", game.Do("log on", Buy));
		Assert.Equal(3000, GameConfig.Products.GoldCount);
		Assert.False(GameConfig.Motos[1].Unlocked);

		// Two steps back left reach a moto whose buy opens the store page instead of billing, and
		// the 5 emeralds stay untouched.
		game.Do("frames 51", "click Page10BuyMoto/CenterButton/LeftButton", "frames 51", "click Page10BuyMoto/CenterButton/LeftButton");
		Assert.Contains("page: Page18StorePage", game.Do(Buy));
		Assert.Equal(5, GameConfig.Products.EmeraldCount);

		// With gold raised to 60000 and emeralds to 100, the walk buys two more motos, Motos[2]
		// and Motos[3].
		GameConfig.Products.GoldCount = 60000;
		GameConfig.Products.EmeraldCount = 100;
		game.Do("page Page3ShowPage", "click Page3ShowPage/ShowMotoButton", "frames 51", "click Page10BuyMoto/CenterButton/LeftButton", "frames 51",
			"click Page10BuyMoto/CenterButton/LeftButton", "frames 51", Buy, "click Page10BuyMoto/CenterButton/LeftButton", "frames 51", Buy);
		Assert.True(GameConfig.Motos[2].Unlocked && GameConfig.Motos[3].Unlocked);
		// AwardValue is a five-field record separated by '#'; after these buys only the second and
		// third fields are 1.
		Assert.Equal("0#1#1#0#0", PlayerGameStatusSys.GetString("AwardValue", ""));
		Assert.Empty(errors);
	}

	[Fact]
	public void RefitWithGoldRaisesOneLevelAndRefusesWhenShortOrAtLevelFive()
	{
		Game game = Owner();
		// One gold upgrade takes moto 0 from level 0 to 1 and gold from 3000 to 1500, so the first
		// level costs 1500.
		string refit = game.Do("click Page3ShowPage/ShowRefitButton", "click Page11RefitPage/ChooseRefitButton/RightRefitButton", "show");
		Assert.Contains("LevelNumLabel: 1[ff9008] / 5[-]", refit);
		Assert.Contains("MsgInfo/Label1: Upgraded one level!", refit);
		Assert.Contains("GoldButton/Label: 1500", refit);

		// At 1500 gold the next level cannot be paid: billing is asked for Product1, and unpaid,
		// level and gold stay put.
		Assert.Contains("Billing: Product1 not paid", game.Do("log on", "click Page11RefitPage/ChooseRefitButton/RightRefitButton"));
		Assert.Equal(1, GameConfig.Motos[0].Level);
		Assert.Equal(1500, GameConfig.Products.GoldCount);

		GameConfig.Motos[0].Level = 5;
		GameConfig.Products.GoldCount = 50000;
		Assert.Contains("MsgInfo/Label1: This bike is already at max level.", game.Do("frames 100", "click Page11RefitPage/ChooseRefitButton/RightRefitButton", "show Page11RefitPage"));
		Assert.Equal(50000, GameConfig.Products.GoldCount);

		// A second moto at level 0 shows UpgradeCost[0] as its cost; moto 0, forced to level 5,
		// shows Max level instead.
		GameConfig.Motos[1].Unlocked = true;
		game.Do("page Page3ShowPage", "click Page3ShowPage/ShowRefitButton", "click Page11RefitPage/ChooseMotoButton/RightButton", "frames 51");
		Assert.Contains("RefitCostLabel/CountLabel: " + GameConfig.Motos[1].UpgradeCost[0], game.Do("show Page11RefitPage"));
		Assert.Contains("RefitCostLabel/CountLabel: Max level", game.Do("click Page11RefitPage/ChooseMotoButton/LeftButton", "show Page11RefitPage"));
		Assert.Empty(errors);
	}

	[Fact]
	public void RefitWithEmeraldsGoesToLevelFiveAndRefusesWhenShortOrAtLevelFive()
	{
		Game game = Owner();
		game.Do("click Page3ShowPage/ShowRefitButton");
		// Five emeralds do not cover the emerald refit, so billing is asked for Product4 and
		// nothing changes.
		Assert.Contains("Billing: Product4 not paid", game.Do("log on", "click Page11RefitPage/ChooseRefitButton/LeftRefitButton"));
		Assert.Equal(0, GameConfig.Motos[0].Level);
		Assert.Equal(5, GameConfig.Products.EmeraldCount);

		// With 45 emeralds one tap goes straight from level 0 to 5 and charges TopLevelCost once;
		// a second tap at level 5 charges nothing.
		GameConfig.Products.EmeraldCount = 45;
		string refit = game.Do("click Page11RefitPage/ChooseRefitButton/LeftRefitButton", "show Page11RefitPage");
		Assert.Contains("LevelNumLabel: 5[ff9008] / 5[-]", refit);
		Assert.Contains("MsgInfo/Label1: Upgraded to max level!", refit);
		Assert.Equal(45 - GameConfig.Motos[0].TopLevelCost, GameConfig.Products.EmeraldCount);

		Assert.Contains("already at max level", game.Do("frames 100", "click Page11RefitPage/ChooseRefitButton/LeftRefitButton", "show Page11RefitPage"));
		Assert.Equal(45 - GameConfig.Motos[0].TopLevelCost, GameConfig.Products.EmeraldCount);
		Assert.Empty(errors);
	}

	[Fact]
	public void EachStoreProductAsksBillingAndUnpaidChangesNothing()
	{
		Game game = Garage();
		game.Do("click Page3ShowPage/ShowMallButton", "log on");
		for (int i = 1; i <= 7; i++)
		{
			// Every product from 1 to 7 answers unpaid, so gold and emeralds still hold the
			// start's 11000 and 5 after the loop.
			Assert.Contains("Billing: Product" + i + " not paid", game.Do("click Page18StorePage/Products/Product" + i));
		}
		Assert.Equal(11000, GameConfig.Products.GoldCount);
		Assert.Equal(5, GameConfig.Products.EmeraldCount);
		Assert.Empty(errors);
	}

	[Fact]
	public void GiftOffersCloseUnpaidAndAPaidGiftGivesTheMotoAndTheMaxItTip()
	{
		Game game = Garage();
		// The garage's first-pay button and the store's FirstBuy entry both open PageAward.
		Assert.Contains("open: PageAward", game.Do("click Page3ShowPage/ShowFirstPayAward/BtnGift"));
		Assert.True(Active("PageAward/FirstAward"));
		Assert.Contains("Billing: Product5 not paid", game.Do("log on", "click PageAward/FirstAward/PropButton/Product5", "log off"));
		Assert.Contains("closed: PageAward", game.Do("click PageAward/FirstAward/CloseButton"));
		Assert.Contains("open: PageAward", game.Do("click Page3ShowPage/ShowMallButton", "click Page18StorePage/FirstBuy"));
		game.Do("page Page3ShowPage");

		Assert.Contains("Award/Title: Beginner Gift", game.Do("click Page3ShowPage/ShowGoodAward/BtnGoodGift", "show PageAward"));
		Assert.Contains("closed: PageAward", game.Do("click PageAward/Award/BuyButton"));
		Assert.False(GameConfig.Motos[2].Unlocked);
		Assert.Equal(11000, GameConfig.Products.GoldCount);

		// AnswerPaid is static, so finally turns it off again; left on, billing would answer paid
		// in later tests of the collection.
		BillingStandIn.AnswerPaid = true;
		string paid;
		try
		{
			paid = game.Do("log on", "click Page3ShowPage/ShowGoodAward/BtnGoodGift", "click PageAward/Award/BuyButton", "show PageAward");
		}
		finally
		{
			BillingStandIn.AnswerPaid = false;
		}
		// Once paid, the gift unlocks Motos[2], makes it current and adds gold. Its tip then
		// offers a max refit, which is unpaid again, closes the page and leaves level and emeralds
		// as they were.
		Assert.Contains("Billing: GiftBeginner paid", paid);
		Assert.True(GameConfig.Motos[2].Unlocked);
		Assert.Equal(2, GameConfig.Motos.CurrentIndex);
		Assert.True(GameConfig.Products.GoldCount > 11000);
		Assert.Contains("TipMessage/CenterLabel: You got the Thunder!", paid);
		int emeralds = GameConfig.Products.EmeraldCount;
		string max = game.Do("click PageAward/TipMessage/RefitButton");
		Assert.Contains("not paid", max);
		Assert.Contains("closed: PageAward", max);
		Assert.Equal(0, GameConfig.Motos[2].Level);
		Assert.Equal(emeralds, GameConfig.Products.EmeraldCount);
		Assert.Empty(errors);
	}

	[Fact]
	public void StoreDebugButtonAddsGoldAndEmeralds()
	{
		Game game = Garage();
		Assert.Contains("Debug版增加金币宝石 [19.2 54.4 432 28.8]", game.Do("click Page3ShowPage/ShowMallButton", "buttons"));
		// The tap lands inside the debug button; gold goes from 11000 to 21000 and emeralds from 5
		// to 25.
		Assert.Contains("GoldButton/Label: 21000", game.Do(DebugTap, "frames 1", "show TitleMenuButton"));
		Assert.Equal(25, GameConfig.Products.EmeraldCount);
		Assert.Empty(errors);
	}

	[Fact]
	public void HotlineButtonIsHiddenAndThePageDialsWhenOpenedAsTheCodeWould()
	{
		Game game = Garage();
		// The hotline button is inactive, so a click only reports that. The page's private
		// OnClickTelButton is invoked through reflection with a null argument to open
		// TelNumberPage.
		Assert.Contains("not active: Page3ShowPage/TelNumberButton", game.Do("click Page3ShowPage/TelNumberButton"));
		Component garage = Scene.Lookup("Page3ShowPage").GetComponent<Page3ShowPage>();
		garage.GetType().GetMethod("OnClickTelButton", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(garage, new object[] { null });
		Assert.Contains("客服热线:  " + Config.telNumber1, game.Do("frames 1", "show TelNumberPage"));
		Assert.Contains("log: Telephone: dial " + Config.telNumber1 + "-" + Config.telNumber2, game.Do("log on", "click TelNumberPage/Button"));
		Assert.Contains("closed: TelNumberPage", game.Do("click TelNumberPage/Header/CloseButton"));
		Assert.Empty(errors);
	}

	[Fact]
	public void LevelMapOpensLevelOneAndLockedOrCoolingLevelsRefuseWithTheirHint()
	{
		Game game = Owner();
		game.Do("click Page3ShowPage/GamePlayButton");
		// On a first start only Item0 is open; a locked item answers with a hint and keeps
		// LevelView hidden.
		Assert.False(Active("Page4LevelPage/Items/Item0/LevelCup/lock"));
		Assert.True(Active("Page4LevelPage/Items/Item1/LevelCup/lock"));
		Assert.True(Active("Page4LevelPage/Items/Item31/LevelCup/lock"));
		Assert.Contains("hint: Clear the previous level first.", game.Do("click Page4LevelPage/Items/Item1/ClickButton"));
		Assert.False(Active("Page4LevelPage/LevelView"));

		// Ranking 3 on the first eight levels still leaves Item8 asking for 4 gold cups, while
		// Item3 becomes reachable.
		for (int i = 0; i < 8; i++)
		{
			GameConfig.Levels[i].Ranking = 3;
		}
		Assert.Contains("hint: Win 4 gold cups to open this area.", game.Do("click Page4LevelPage/Items/Item8/ClickButton"));
		// GoldPlayStartTime[0] holds the last Gold Rush start: 59 minutes ago is refused and 61
		// minutes ago opens the brief, so the cool-down is one hour.
		Config.GoldPlayStartTime[0] = DateTime.Now.AddMinutes(-59);
		Assert.Contains("hint: Gold Rush can be played once an hour.", game.Do("click Page4LevelPage/Items/Item3/ClickButton"));
		Assert.False(Active("Page4LevelPage/LevelView"));
		Config.GoldPlayStartTime[0] = DateTime.Now.AddMinutes(-61);
		Assert.Contains("open: Page4LevelPage/LevelView", game.Do("click Page4LevelPage/Items/Item3/ClickButton"));
		Assert.Empty(errors);
	}

	[Fact]
	public void LevelBriefShowsModeTargetsAndRewardsAndStartPlays()
	{
		Game game = Owner();
		// Level 1 is a 1500 m ride: rank 1 needs 1500 m for x600 and rank 3 needs 800 m for x80,
		// and with no cup won yet MyCup stays hidden.
		string brief = game.Do("click Page3ShowPage/GamePlayButton", "click Page4LevelPage/Items/Item0/ClickButton", "show Page4LevelPage/LevelView");
		Assert.Contains("Title: Level 1", brief);
		Assert.Contains("Desc: Ride 1500 m to the finish.", brief);
		Assert.Contains("Rank1/Target: 1500 m", brief);
		Assert.Contains("Rank1/Reward: x600", brief);
		Assert.Contains("Rank3/Target: 800 m", brief);
		Assert.Contains("Rank3/Reward: x80", brief);
		Assert.False(Active("Page4LevelPage/LevelView/MyCup"));

		game.Do("click Page4LevelPage/LevelView/StartButton", "frames 55");
		Assert.False(Active("Page4LevelPage/LevelView"));
		Assert.Equal("Page17MainPage", Host.CurrentPage());
	}

	[Fact]
	public void BriefPropShopBuysForThreeThousandGoldAndRefusesWhenShort()
	{
		Game game = Owner();
		// Owner() leaves 3000 gold, exactly the price of prop 1; buying it brings the invincible
		// stock to 10 and gold to 0.
		game.Do("click Page3ShowPage/GamePlayButton", "click Page4LevelPage/Items/Item0/ClickButton", "click Page4LevelPage/LevelView/Downside/Prop1");
		string bought = game.Do("click Page4LevelPage/LevelView/Downside/BuyButton", "show");
		Assert.Contains("PropDesc: Crash through traffic for 12 s. You have: 10", bought);
		Assert.Contains("GoldButton/Label: 0", bought);

		// With 0 gold prop 2 asks billing for Product1; unpaid, missiles stay at 5 and invincible
		// at 10.
		Assert.Contains("Billing: Product1 not paid", game.Do("log on", "click Page4LevelPage/LevelView/Downside/Prop2", "click Page4LevelPage/LevelView/Downside/BuyButton"));
		Assert.Equal(5, PlayerGameStatusSys.GetInt("Missile"));
		Assert.Equal(10, PlayerGameStatusSys.GetInt("Invincible"));
		Assert.Equal(0, GameConfig.Products.GoldCount);
		Assert.Empty(errors);
	}

	[Fact]
	public void PrivilegePackBuyAnswersUnpaidAndCloses()
	{
		Game game = Owner();
		string offer = game.Do("click Page3ShowPage/GamePlayButton", "click Page4LevelPage/BuyPrivilegePacks", "show PagePrivilegePacks");
		Assert.Contains("Title: Supreme Suit", offer);
		Assert.Contains("NowPrice: Now: 10", offer);
		string buy = game.Do("log on", "click PagePrivilegePacks/BuyButton");
		Assert.Contains("Billing: SuitSpecial not paid", buy);
		Assert.Contains("closed: PagePrivilegePacks", buy);
		// The flag is read with a default of true and still comes back true after the unpaid
		// answer.
		Assert.True(PlayerGameStatusSys.GetBool("IsPrivilegePacks", true));
		Assert.Empty(errors);
	}

	[Fact]
	public void DebugBuildPlaysALockedLevelOnSecondTapAndTheBriefTogglesTestMode()
	{
		Game game = Owner();
		// Item4 is locked: the first tap leaves the brief hidden, and the second shows the debug
		// hint and opens the Level 5 brief.
		game.Do("click Page3ShowPage/GamePlayButton", "click Page4LevelPage/Items/Item4/ClickButton");
		Assert.False(Active("Page4LevelPage/LevelView"));
		Assert.Contains("hint: Debug版本测试", game.Do("click Page4LevelPage/Items/Item4/ClickButton"));
		Assert.Contains("Title: Level 5", game.Do("show Page4LevelPage/LevelView"));

		// tap 148 609 is the centre of the TestMode rectangle: 28.8 + 240/2 = 148.8 and 588.8 +
		// 41.6/2 = 609.6, truncated.
		Assert.Contains("TestMode [28.8 588.8 240 41.6]", game.Do("buttons"));
		game.Do("tap 148 609");
		Assert.True(Config.isTestMode);
		Assert.Empty(errors);
	}
}
