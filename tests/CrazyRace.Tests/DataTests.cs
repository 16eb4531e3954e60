/*
 * Checks that saved data survives a restart and drives the newbie gift, the title bar, the
 * settings and the level selection. Newbie starts a fresh game and accepts the newbie gift, which
 * lands the player in the garage. Most tests start from Newbie, change values, then call Restart.
 * Restart stops the host and starts a new one on the same save folder, and the tests then read the
 * reloaded static state.
 */
using UnityEngine;
using Xunit;

[Collection("game")]
public class DataTests
{
	/// <summary>
	/// Path prefix of the settings panel under the title bar.
	/// </summary>
	const string settings = "TitleMenuButton/SettingPage/";

	/// <summary>Behind the home page's expiry check, the way the code switches: the newbie page, claimed.</summary>
	public static Game Newbie()
	{
		Game game = new Game();
		// 110 frames let the claim finish and the garage open.
		game.Do("page Page2NewbiePacks", "click Page2NewbiePacks/NewbiePacks/Accepted", "frames 110");
		return game;
	}

	[Fact]
	public void NewbieGiftIsClaimedOnceSavedAndLeadsToTheGarage()
	{
		Game game = Newbie();
		Assert.Equal("Page3ShowPage", Host.CurrentPage());
		// The gift gives 11000 gold, 5 emeralds, and 5, 5 and 3 of the three props.
		Assert.Equal(11000, GameConfig.Products.GoldCount);
		Assert.Equal(5, GameConfig.Products.EmeraldCount);
		Assert.Equal(new[] { 5, 5, 3 }, new[] { PlayerGameStatusSys.GetInt("Missile"), PlayerGameStatusSys.GetInt("Invincible"), PlayerGameStatusSys.GetInt("Nitrogen") });

		GameConfig.Products.GoldCount = 500;
		// A second claim finds the button disabled. Gold set through GoldCount reads back from the
		// saved Gold key.
		Assert.Contains("disabled", game.Do("page Page2NewbiePacks", "click Page2NewbiePacks/NewbiePacks/Accepted"));
		Assert.Equal(500, PlayerGameStatusSys.GetInt("Gold"));

		// The returned game is dropped; the checks read the static state reloaded from the same
		// save.
		game.Restart();
		Assert.Equal("YES", PlayerGameStatusSys.GetString("IsNewbiePacks"));
		Assert.Equal(500, GameConfig.Products.GoldCount);
	}

	[Fact]
	public void TitleBarFollowsTheCountsAndOpensTheStore()
	{
		Game game = Newbie();
		Assert.Contains("GoldButton/Label: 11000", game.Do("show TitleMenuButton"));
		PlayerGameStatusSys.SetInt("Gold", 250);
		GameConfig.Products.EmeraldCount = 7;
		string shown = game.Do("frames 1", "show TitleMenuButton");
		Assert.Contains("GoldButton/Label: 250", shown);
		Assert.Contains("DiamondButton/Label: 7", shown);
		Assert.Contains("CupButton/Label: 0/" + GameConfig.Levels.Count, shown);

		game.Do("click TitleMenuButton/TitleButton/DiamondButton");
		Assert.Equal("Page18StorePage", Host.CurrentPage());
		game.Do("page Page3ShowPage", "click TitleMenuButton/TitleButton/GoldButton");
		Assert.Equal("Page18StorePage", Host.CurrentPage());
	}

	[Fact]
	public void SettingsAreSavedAndInForceOnTheNextStart()
	{
		Game game = Newbie();
		// Toggles sound, shake, the camera setting and left-hand control, then closes the panel.
		game.Do("click TitleMenuButton/TitleButton/SettingButton", "click " + settings + "Other/Sound", "click " + settings + "Other/Tremor",
			"click " + settings + "Other/FocalDistance", "click " + settings + "Control/L", "click " + settings + "CloseButton");
		Assert.False(Scene.Pages.FindChild("TitleMenuButton/SettingPage").gameObject.activeSelf);
		Assert.Equal(0f, AudioListener.volume);

		game = game.Restart();
		Assert.Equal(0f, AudioListener.volume);
		game.Do("page Page3ShowPage", "click TitleMenuButton/TitleButton/SettingButton");
		Assert.False(Config.isPlaySound);
		Assert.False(Config.isShake);
		Assert.True(Config.isCameraHorizontal);
		Assert.True(Config.isLeftHandMode);
		// The left-hand button's sprite follows the setting loaded at the new start.
		Assert.Equal("setting_btn_left_on", Scene.Pages.FindChild(settings + "Control/L").GetComponent<UISprite>().spriteName);
	}

	[Fact]
	public void ProgressSurvivesARestart()
	{
		Game game = Newbie();
		GameConfig.Motos[0].Unlocked = true;
		GameConfig.Motos[0].Level = 2;
		GameConfig.Levels[0].Ranking = 1;
		GameConfig.Products.GoldCount = 1234;
		// A DateTime array goes through the typed Set and Get pair and must come back equal.
		PlayerGameStatusSys.Set("GoldPlayStartTime", new[] { new System.DateTime(2026, 1, 2, 3, 4, 5) });

		game.Restart();
		Assert.True(GameConfig.Motos[0].Unlocked);
		Assert.Equal(2, GameConfig.Motos[0].Level);
		Assert.Equal(1, GameConfig.Levels[0].Ranking);
		// Ranking 1 on level 0 leaves level 1 unlocked after the restart.
		Assert.True(GameConfig.Levels[1].IsUnlocked);
		Assert.Equal(1234, GameConfig.Products.GoldCount);
		Assert.Equal(new System.DateTime(2026, 1, 2, 3, 4, 5), PlayerGameStatusSys.Get<System.DateTime[]>("GoldPlayStartTime")[0]);
		// PersonName was never set, so GetString without a default returns null.
		Assert.Null(PlayerGameStatusSys.GetString("PersonName"));
	}

	[Fact]
	public void LevelIndexSetsSceneAndMode()
	{
		new Game();
		// The level index is scene times Modes.Count plus mode, so Modes.Count + 3 gives scene 1,
		// mode 3.
		GameConfig.Levels.CurrentIndex = GameConfig.Modes.Count + 3;
		Assert.Equal(1, GameConfig.Scenes.CurrentIndex);
		Assert.Equal(3, GameConfig.Modes.CurrentIndex);
		Assert.Same(GameConfig.Levels[1, 3], GameConfig.Levels.Current);
		Assert.Equal(GameConfig.Modes[3].ModeType, GameConfig.Modes.CurrentType);
	}
}
