/*
 * Runs races from a fresh game and checks driving, traffic, win and loss rules, HUD, pause,
 * camera, road, guides, sound, props, pickups and the boss through Game.Do and the static Config
 * and GameConfig state. Race() buys the first moto, runs any extra garage commands, opens a level
 * item and presses Start. Ride() then plays like a driver, picking one of three lanes every few
 * frames and holding or releasing W. The error sink is assigned after Start, and NoErrors ends
 * most tests.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>
/// Shares the game collection with GarageTests, so the two never run in parallel over the same
/// static state.
/// </summary>
[Collection("game")]
public class RaceTests
{
	/// <summary>
	/// A digit is appended: 1 starts the invincible shield, 2 fires a missile, 3 uses nitrogen, as
	/// the tests below show.
	/// </summary>
	const string Props = "click Page17MainPage/MainInfo/PanelProp/PropButton";
	/// <summary>
	/// Name prefixes of road pickups; the pickup test also tells the effects apart by these
	/// prefixes.
	/// </summary>
	static readonly string[] pickupNames = { "danqi", "xitieshi", "dunpai", "jiasudai", "baoxiang", "baoshi" };
	readonly List<Exception> errors = new List<Exception>();
	/// <summary>
	/// Output of Start and the 55 frames after it, read by the tests that check the first page and
	/// guide messages.
	/// </summary>
	string started;

	/// <summary>A first start that buys moto 0, runs the garage commands, chooses the level item (a locked one by the debug second tap) and presses the brief's Start.</summary>
	Game Race(int item, params string[] garage)
	{
		Game game = new Game();
		game.Do("page Page2NewbiePacks", "click Page2NewbiePacks/NewbiePacks/Accepted", "frames 110",
			"click Page3ShowPage/ShowMotoButton", "click Page10BuyMoto/Bottom/BuyButton", "page Page3ShowPage");
		game.Do(garage);
		game.Do("click Page3ShowPage/GamePlayButton", "click Page4LevelPage/Items/Item" + item + "/ClickButton");
		// A locked item shows no brief on the first tap and opens on the second in the debug
		// build, so the tap is repeated only while LevelView is hidden.
		if (!Scene.Lookup("Page4LevelPage/LevelView").activeSelf)
		{
			game.Do("click Page4LevelPage/Items/Item" + item + "/ClickButton");
		}
		started = game.Do("click Page4LevelPage/LevelView/StartButton", "frames 55");
		EngineLoop.ExceptionSink = Game.Collect(errors);
		return game;
	}

	static MotorAI Moto { get { return ComponentFactory.Get<MotorAI>(); } }

	static Vector3 At { get { return Moto.transform.position; } }

	/// <summary>The car the moto passed last: the nearest behind it.</summary>
	static Vector3 Passed
	{
		// Cars behind the moto, sorted by z descending, so First gives the nearest; First throws
		// when no car is behind.
		get { return GameObject.FindGameObjectsWithTag("car").Select(c => c.transform.position).Where(c => c.z < At.z).OrderByDescending(c => c.z).First(); }
	}

	static IEnumerable<GameObject> Pickups()
	{
		return EngineLoop.RootObjects.Where(g => g.activeInHierarchy && pickupNames.Any(n => g.name.StartsWith(n)));
	}

	/// <summary>Rides with W held, steering like a player to a lane free of cars and bombs (with pickups: toward coins and pickups, cars ignored under a shield).</summary>
	internal static string Ride(Game game, int frames, bool pickups = false, bool throttle = true)
	{
		string output = "";
		// Each pass adds 3 to f but runs 2 frames, so Ride(game, 30) makes 10 passes and 20
		// frames; it also stops once the race leaves MainPlayMode.
		for (int f = 0; f < frames && Config.CurrentMode == GameMode.MainPlayMode; f += 3)
		{
			Vector3 p = At;
			// In pickup mode with the shield active only boss bombs count as obstacles.
			List<Vector3> blocks = GameObject.FindGameObjectsWithTag("car").Concat(GameObject.FindGameObjectsWithTag("BossBoom"))
				.Where(o => !pickups || !StaticObstacleGen.isInvincibleActive || o.tag == "BossBoom").Select(o => o.transform.position).ToList();
			List<Vector3> goals = pickups ? GameObject.FindGameObjectsWithTag("gold").Concat(Pickups()).Select(o => o.transform.position).ToList() : new List<Vector3>();
			// Lane is x clamped to -2..2 and rounded to a multiple of 2: x = 1.3 gives 0.65, then
			// 1, so lane 2. Math.Round rounds halves to even, so x = 1 stays in lane 0.
			float current = (float)Math.Round(Mathf.Clamp(p.x, -2f, 2f) / 2f) * 2f, target = current, best = float.MinValue;
			// The current lane is scored first, and another lane must score strictly higher, so
			// ties keep the moto where it is.
			foreach (float lane in new[] { current, 0f, -2f, 2f })
			{
				float low = Mathf.Min(current, lane), high = Mathf.Max(current, lane);
				// A change scores -1000 when an obstacle lies between the lanes or within 1.6
				// beyond them, not within 1 of the current lane, and from 4 behind to 22 ahead.
				bool crossing = lane != current && blocks.Any(c => c.x > low - 1.6f && c.x < high + 1.6f && Mathf.Abs(c.x - current) > 1f && c.z > p.z - 4 && c.z < p.z + 22);
				float free = blocks.Where(c => Mathf.Abs(c.x - lane) < 1.8f && c.z > p.z - 3).Select(c => c.z - p.z).DefaultIfEmpty(200f).Min();
				// Free road counts up to 70, plus 5 for each goal within 0.6 of the lane and 80
				// ahead: a car 20 ahead scores 20, and an empty lane with two coins scores 80.
				float score = crossing ? -1000 : Mathf.Min(free, 70f) + 5 * goals.Count(c => Mathf.Abs(c.x - lane) < 0.6f && c.z > p.z && c.z < p.z + 80);
				if (score > best)
				{
					best = score;
					target = lane;
				}
			}
			// Steering grows with the lane error, is damped by sideways speed and is clamped to
			// ±0.6; from x = 0 to lane 2 at rest it is 0.4.
			float axis = Mathf.Clamp((target - p.x) * 0.2f - Moto.rigidbody.velocity.x * 0.03f, -0.6f, 0.6f);
			bool close = blocks.Any(c => Mathf.Abs(c.x - p.x) < 1.6f && c.z > p.z - 2 && c.z < p.z + 14);
			if (close && !StaticObstacleGen.isInvincibleActive && PlayerGameStatusSys.GetInt("Invincible") > 0)
			{
				output += game.Do(Props + 1);
			}
			// W is released when the best lane scores under 35, which means an obstacle nearer
			// than 35 with no goals to offset it.
			output += game.Do(best < 35 || !throttle ? "release W" : "hold W", "axis Horizontal " + axis.ToString(CultureInfo.InvariantCulture), "frames 2");
		}
		return output;
	}

	void NoErrors()
	{
		// Exceptions are turned into strings so that a failure prints their full text.
		Assert.Empty(errors.Select(e => e.ToString()));
	}

	[Fact]
	public void BriefStartShowsRoadMotoAndHudAndTheCountdownHoldsTheMoto()
	{
		Game game = Race(0);
		Assert.Contains("page: Page17MainPage", started);
		Assert.Contains("guide: ready", started);
		Assert.NotNull(GameObject.Find("ROAD3_Park(Clone)"));
		Assert.Equal("moto01(Clone)", Moto.name);
		Assert.Contains("MainInfo/CommonMode/PanelInfo/LabelName: Distance", game.Do("show Page17MainPage"));
		// During the countdown W is held for 40 frames, yet the moto stays at z = 6 until the go
		// guide.
		game.Do("hold W", "frames 40");
		Assert.Equal(6f, At.z);
		Assert.False(Config.isMotoStarted);
		Assert.Contains("guide: go", game.Do("frames 60"));
		Assert.True(Config.isMotoStarted);
		Assert.True(At.z > 6f);
		NoErrors();
	}

	[Fact]
	public void ThrottleSteeringJoystickAndTheSwitchButtonDriveWithinTheMotosSpeeds()
	{
		Game game = Race(0);
		game.Do("frames 150");
		// The speeds are divided by 3.6 to compare with GetCurrentSpeed; without throttle the
		// speed settles at the minimum, to 2 decimals.
		float min = GameConfig.Motos[0].MinSpeed / 3.6f, max = GameConfig.Motos[0].MaxSpeed / 3.6f;
		Assert.Equal(min, Moto.GetCurrentSpeed(), 2);
		game.Do("axis Horizontal 0.3", "frames 20", "axis Horizontal 0");
		Assert.True(At.x > 0.5f);
		float right = At.x;
		game.Do("tilt -0.3", "frames 20", "tilt 0");
		Assert.True(At.x < right - 0.5f);

		// Switchover toggles joystick control; a push both steers and accelerates, and on release
		// the speed falls back to the minimum.
		game.Do("click Page17MainPage/MainInfo/Switchover");
		Assert.True(Config.isJoystick);
		Assert.True(Scene.Lookup("Page17MainPage/MainInfo/Joy").activeSelf);
		float x = At.x;
		game.Do("joystick -0.9 1", "frames 20");
		Assert.True(At.x < x);
		Assert.True(Moto.GetCurrentSpeed() > min);
		game.Do("joystick 0 0", "frames 100");
		Assert.Equal(min, Moto.GetCurrentSpeed(), 2);
		game.Do("click Page17MainPage/MainInfo/Switchover");
		Assert.False(Config.isJoystick);

		game.Do("hold W", "frames 20");
		Assert.True(Moto.GetCurrentSpeed() > min);
		List<float> speeds = new List<float>();
		for (int i = 0; i < 10; i++)
		{
			Ride(game, 30);
			speeds.Add(Moto.GetCurrentSpeed());
		}
		Assert.Equal(max, speeds.Max(), 2);
		Assert.True(speeds.Min() >= min);
		NoErrors();
	}

	[Fact]
	public void TrafficSpawnsAheadAndOvertakesWinTheOverCarLevelAndOnlyNearMissesArePerfect()
	{
		Game game = Race(1);
		game.Do("frames 150");
		Assert.Contains(GameObject.FindGameObjectsWithTag("car"), c => c.transform.position.z > At.z + 40);
		// Item1 is won by 20 overtakes without a crash, with finishStatus 1 and cup type 0.
		string output = Ride(game, 3000);
		Assert.False(Config.isCrash);
		Assert.Equal(20, Config.currentPlayOverCar);
		Assert.Equal(1, Config.finishStatus);
		Assert.Equal(0, Config.currentCupType);
		Assert.Contains("MainInfo/CommonMode/PanelInfo/LabelValue: 20/20", game.Do("show Page17MainPage"));
		Assert.Contains("page: Page7GameOver", output + game.Do("frames 120"));

		game = Race(1);
		game.Do("frames 150");
		for (int f = 0; f < 500 && Config.currentPlayOverCar == 0; f++)
		{
			game.Do("frames 1");
		}
		// The first overtake, made straight, passes 2 apart in x and is not perfect; passing the
		// next car 1.5 apart counts as perfect.
		Assert.Equal(2f, At.x - Passed.x);
		Assert.Equal(0, Config.currentProfectOverCar);
		game.Do("frames 20");
		for (int f = 0; f < 200 && Config.currentPlayOverCar == 1 && !Config.isCrash; f++)
		{
			// Steers toward x = -1.5, one frame at a time, until the second overtake or a crash.
			float axis = Mathf.Clamp((-1.5f - At.x) * 0.5f - Moto.rigidbody.velocity.x * 0.05f, -0.5f, 0.5f);
			game.Do("axis Horizontal " + axis.ToString(CultureInfo.InvariantCulture), "frames 1");
		}
		Assert.False(Config.isCrash);
		Assert.Equal(1.5f, Passed.x - At.x, 2);
		Assert.Equal(1, Config.currentProfectOverCar);
		NoErrors();
	}

	[Fact]
	public void CrashIntoACarOrTheRoadsideStopsTheRaceAndOffersSaveMe()
	{
		Game game = Race(1);
		// Holding W straight ends in a crash near the centre of the road, with finishStatus 0 and
		// the again button shown.
		string output = game.Do("hold W", "frames 2000");
		Assert.True(Config.isCrash);
		Assert.True(Mathf.Abs(At.x) < 1);
		Assert.Equal(0, Config.finishStatus);
		Assert.Contains("page: Page7GameOver", output);
		Assert.True(Scene.Lookup("Page7GameOver/again").activeSelf);

		game = Race(1);
		// Full right steering runs the moto off the road, and it crashes beyond x = 2.
		output = game.Do("frames 120", "axis Horizontal 1", "frames 100");
		Assert.True(Config.isCrash);
		Assert.True(At.x > 2f);
		Assert.Contains("page: Page7GameOver", output + game.Do("frames 120"));
		NoErrors();
	}

	[Fact]
	public void ModesAreWonOrLostByTheirRuleWithTheCupEarned()
	{
		Game game = Race(0);
		List<int> cups = new List<int>();
		for (int i = 0; i < 30 && Config.CurrentMode == GameMode.MainPlayMode; i++)
		{
			// Item0's cup type, sampled after each ride, steps through 4, 3, 2 and 1 to 0 as
			// distance grows toward 1500 m.
			Ride(game, 60);
			cups.Add(Config.currentCupType);
		}
		Assert.Equal(new[] { 4, 3, 2, 1, 0 }, cups.Distinct());
		Assert.True(Config.currentPlayDistance >= 1500);
		Assert.Equal(1, Config.finishStatus);
		Assert.Contains("page: Page7GameOver", game.Do("frames 120"));
		Assert.True(Scene.Lookup("Page7GameOver/success").activeSelf);

		// On Item3, held throttle wins with at least 500 gold and cup type 1. Without throttle,
		// 3100 frames are 62 s at 50 frames per second, and the level fails with under 500 gold.
		game = Race(3);
		game.Do("hold W", "frames 2500");
		Assert.Equal(1, Config.finishStatus);
		Assert.True(Config.GoldByPlaying >= 500);
		Assert.Equal(1, Config.currentCupType);

		game = Race(3);
		game.Do("frames 3100");
		Assert.False(Config.isCrash);
		Assert.Equal(-1, Config.finishStatus);
		Assert.True(Config.currentPlayTime > 60 && Config.GoldByPlaying < 500);
		Assert.Contains("page: Page7GameOver", game.Do("frames 120"));
		Assert.True(Scene.Lookup("Page7GameOver/failed").activeSelf);
		NoErrors();
	}

	[Fact]
	public void HudShowsTimeDistanceScoreGearAndCup()
	{
		Game game = Race(2);
		string hud = game.Do("show Page17MainPage");
		Assert.Contains("MainInfo/CommonMode/PanelTime/LabelValue: 150", hud);
		Assert.Contains("MainInfo/CommonMode/PanelInfo/LabelValue: 0/3000", hud);
		Assert.True(Scene.Lookup("Page17MainPage/MainInfo/CommonMode/PanelCup/Cup1").activeSelf);
		Ride(game, 500);
		hud = game.Do("show Page17MainPage");
		// The timer shows 150 - currentPlayTime + 1, truncated: after 10.4 s it reads 140.
		Assert.Contains("MainInfo/CommonMode/PanelTime/LabelValue: " + (int)(150 - Config.currentPlayTime + 1), hud);
		Assert.True(Config.currentPlayTime > 5);
		Assert.Contains("MainInfo/CommonMode/PanelInfo/LabelValue: " + (int)Config.currentPlayDistance + "/3000", hud);
		Assert.Contains("gui: " + (int)Config.currentPlayScore, hud);
		Assert.True(Config.currentPlayScore > 1000);
		Assert.Equal(5, Moto.GetGear());
		NoErrors();
	}

	[Fact]
	public void PauseByButtonBackKeyAndAppPauseThenGoOn()
	{
		Game game = Race(0);
		game.Do("hold W", "frames 150");
		Assert.Contains("open: Page17MainPage/GamePause", game.Do("click Page17MainPage/MainInfo/PauseButton"));
		float z = At.z;
		game.Do("frames 50");
		Assert.Equal(z, At.z);
		Assert.Equal(GameMode.PauseMode, Config.CurrentMode);
		game.Do("click Page17MainPage/GamePause/BtnContinue", "frames 10");
		Assert.True(At.z > z);
		Assert.Equal(GameMode.MainPlayMode, Config.CurrentMode);
		game.Do("key Escape");
		// Escape sets timeScale to 0. An app pause and resume between Continue presses keeps it at
		// 0, and only the last Continue restores 1.
		Assert.Equal(0f, Time.timeScale);
		game.Do("click Page17MainPage/GamePause/BtnContinue", "pause");
		Assert.Equal(0f, Time.timeScale);
		game.Do("resume", "frames 10");
		Assert.Equal(0f, Time.timeScale);
		game.Do("click Page17MainPage/GamePause/BtnContinue", "frames 10");
		Assert.Equal(1f, Time.timeScale);
		NoErrors();
	}

	[Fact]
	public void CameraFollowsByTheViewSettingTunnelsAndCrashShake()
	{
		Game game = Race(1);
		Transform cam = Camera.main.transform;
		game.Do("hold W", "frames 100");
		// The camera sits 7 above and 3.5 behind the moto. Its status is 1 and horizontal by z =
		// 900, 2 by 1100, 3 on a crash and 4 thirty frames later.
		Assert.Equal(7f, cam.position.y, 1);
		Assert.Equal(At.z - 3.5f, cam.position.z, 1);
		while (At.z < 900)
		{
			Ride(game, 30);
		}
		Assert.Equal(1, ComponentFactory.Get<CameraControl>().GetCameraStatus());
		Assert.True(CameraControl.IsCameraHorizontal);
		while (At.z < 1100)
		{
			Ride(game, 30);
		}
		Assert.Equal(2, ComponentFactory.Get<CameraControl>().GetCameraStatus());
		Assert.False(CameraControl.IsCameraHorizontal);
		game.Do("axis Horizontal 1");
		while (!Config.isCrash)
		{
			game.Do("frames 1");
		}
		Assert.Equal(3, ComponentFactory.Get<CameraControl>().GetCameraStatus());
		game.Do("frames 30");
		Assert.Equal(4, ComponentFactory.Get<CameraControl>().GetCameraStatus());

		// The FocalDistance setting turns on the horizontal view before the race, which lowers the
		// camera to 1.6.
		game = Race(0, "click TitleMenuButton/TitleButton/SettingButton", "click TitleMenuButton/SettingPage/Other/FocalDistance", "click TitleMenuButton/SettingPage/CloseButton");
		Assert.True(Config.isCameraHorizontal);
		game.Do("frames 100");
		Assert.Equal(1.6f, Camera.main.transform.position.y, 1);
		NoErrors();
	}

	[Fact]
	public void RoadPiecesMoveAheadAndTheTimedDistanceLevelIsWonByTime()
	{
		Game game = Race(2);
		Transform road = GameObject.Find("ROAD3_Park(Clone)").transform;
		// Road pieces move ahead as the moto advances: Parklake goes from -1920 to 1280, 3200
		// further on.
		Assert.Equal(-1920f, road.FindChild("Parklake").position.z);
		for (int i = 0; i < 20 && Config.CurrentMode == GameMode.MainPlayMode; i++)
		{
			Ride(game, 200);
		}
		Assert.Equal(1280f, road.FindChild("Parklake").position.z);
		Assert.Equal(1920f, road.FindChild("Parkprecipice").position.z);
		Assert.Equal(1, Config.finishStatus);
		Assert.True(Config.currentPlayTime <= 100);
		Assert.Equal(0, Config.currentCupType);
		NoErrors();
	}

	[Fact]
	public void GuidesShowReadyGoTapTurnAndTheStoryHint()
	{
		Game game = Race(0);
		string output = started + game.Do("frames 300");
		// Guide messages from Start through the next 300 frames, in order.
		Assert.Equal(new[] { "guide: ready", "guide: go", "guide: tap", "guide: tapWord", "guide: turn" },
			output.Split('\n').Where(l => l.StartsWith("guide:")).Select(l => l.Trim()).ToArray());
		Assert.Contains("MainInfo/PlayHint/BgInfo/LbPlayHint: Ride [ffffff]1500[-] m, no time limit", game.Do("show Page17MainPage"));
		game.Do("click Page17MainPage/MainInfo/PlayHint/BgInfo/ImgBtnClose");
		Assert.False(Scene.Lookup("Page17MainPage/MainInfo/PlayHint/BgInfo").activeSelf);
		NoErrors();
	}

	[Fact]
	public void TheCloseOvertakeHintHoldsTheRaceUntilItIsClosed()
	{
		Game game = Race(4);
		// On Item4 the close-overtake hint holds distance and score at 0 until it is closed.
		game.Do("hold W", "frames 250");
		Assert.True(Scene.Lookup("Page17MainPage/MainInfo/PlayHint/PerfectOverCar").activeSelf);
		Assert.Equal(0f, Config.currentPlayDistance);
		Assert.Equal(0f, Config.currentPlayScore);
		game.Do("click Page17MainPage/MainInfo/PlayHint/BgInfo/ImgBtnClose", "frames 250");
		Assert.True(Config.currentPlayDistance > 0);
		NoErrors();
	}

	[Fact]
	public void EngineSoundFollowsThrottleAndTheSoundSetting()
	{
		Game game = Race(0);
		// The engine clip is idling during the countdown, gameBg after it and motoSpeedUp under
		// throttle; with Sound off it stays silent and the listener volume is 0.
		Assert.Equal("idling", Moto.audio.clip.name);
		game.Do("frames 150");
		Assert.Equal("gameBg", Moto.audio.clip.name);
		game.Do("hold W", "frames 50");
		Assert.Equal("motoSpeedUp", Moto.audio.clip.name);
		Assert.True(Moto.audio.isPlaying);

		game = Race(0, "click TitleMenuButton/TitleButton/SettingButton", "click TitleMenuButton/SettingPage/Other/Sound", "click TitleMenuButton/SettingPage/CloseButton");
		Assert.False(Config.isPlaySound);
		game.Do("hold W", "frames 200");
		Assert.False(Moto.audio.isPlaying);
		Assert.Equal(0f, AudioListener.volume);
		NoErrors();
	}

	[Fact]
	public void HudPropsTakeStockRunTheirTimeAndOfferAPackWhenNoneIsLeft()
	{
		Game game = Race(1);
		game.Do("frames 150");
		// The shield drops its stock to 4; cars hit under it get a CarFly, and it is over after
		// 600 frames.
		Assert.Contains("PropButton1/PropCount/Label: 4", game.Do(Props + 1, "show Page17MainPage"));
		Assert.True(StaticObstacleGen.isInvincibleActive);
		game.Do("hold W", "frames 500");
		Assert.False(Config.isCrash);
		Assert.Contains(EngineLoop.RootObjects, g => g.GetComponent<CarFly>() != null);
		game.Do("frames 100");
		Assert.False(StaticObstacleGen.isInvincibleActive);

		float max = GameConfig.Motos[0].MaxSpeed / 3.6f;
		string shown = game.Do(Props + 3, "frames 2", "show Page17MainPage");
		Assert.False(Config.isCrash, shown);
		Assert.True(shown.Contains("PropButton3/PropCount/Label: 2"), shown);
		// Nitrogen lifts the speed to 1.3 times the maximum; NitrogenTime is counted at 50 frames
		// per second, plus 10 frames.
		Assert.Equal(max * 1.3f, Moto.GetCurrentSpeed(), 1);
		game.Do("frames " + (int)(GameConfig.Motos.Current.NitrogenTime * 50 + 10));
		Assert.DoesNotContain(PropType.Nitrogen, Config.useItemTypeList);
		Assert.True(Moto.GetCurrentSpeed() <= max + 0.01f);

		// Five missiles empty the stock; one more press opens PropSuit, freezes time, and an
		// unpaid buy closes it.
		for (int i = 0; i < 5; i++)
		{
			game.Do(Props + 2, "frames 45");
		}
		Assert.Equal(0, PlayerGameStatusSys.GetInt("Missile"));
		Assert.Contains("open: Page17MainPage/PropSuit", game.Do(Props + 2) + game.Do("frames 1"));
		Assert.True(Scene.Lookup("Page17MainPage/PropSuit").activeSelf);
		Assert.Equal(0f, Time.timeScale);
		game.Do("click Page17MainPage/PropSuit/BuyButton");
		Assert.False(Scene.Lookup("Page17MainPage/PropSuit").activeSelf);
		Assert.Equal(0, PlayerGameStatusSys.GetInt("Missile"));
		NoErrors();
	}

	[Fact]
	public void RoadPickupsAndCoinsAreCollectedWithTheirEffects()
	{
		Game game = Race(0);
		int emeralds = PlayerGameStatusSys.GetInt("Emerald");
		List<string> taken = new List<string>();
		List<bool> effects = new List<bool>();
		for (int i = 0; i < 100 && Config.CurrentMode == GameMode.MainPlayMode; i++)
		{
			// Pickups within 30 ahead are noted before each ride, and those inactive afterwards
			// count as taken, with the effect checked by name prefix.
			List<GameObject> near = Pickups().Where(g => g.transform.position.z - At.z < 30).ToList();
			Ride(game, 15, true);
			foreach (GameObject g in near.Where(g => !g.activeSelf))
			{
				taken.Add(g.name);
				effects.Add(g.name.StartsWith("baoshi") ? PlayerGameStatusSys.GetInt("Emerald") > emeralds
					: g.name.StartsWith("xitieshi") ? Config.useItemTypeList.Contains(PropType.Lodestone)
					: g.name.StartsWith("dunpai") ? StaticObstacleGen.isInvincibleActive
					: g.name.StartsWith("baoxiang") ? Config.useItemTypeList.Count > 0 || EngineLoop.RootObjects.Any(o => o.name.StartsWith("TianLei"))
					: InputController.isN2o);
			}
		}
		Assert.NotEmpty(taken);
		Assert.DoesNotContain(false, effects);
		Assert.True(Config.GoldByPlaying > 20);
		NoErrors();
	}

	[Fact]
	public void BossLevelShowsTheBossAndMissilesBeatIt()
	{
		// The garage commands open the locked Item7 with two taps and buy prop 2 with the
		// remaining 3000 gold, which raises missiles from 5 to 20.
		Game game = Race(7, "click Page3ShowPage/GamePlayButton", "click Page4LevelPage/Items/Item7/ClickButton", "click Page4LevelPage/Items/Item7/ClickButton",
			"click Page4LevelPage/LevelView/Downside/Prop2", "click Page4LevelPage/LevelView/Downside/BuyButton", "page Page3ShowPage");
		Assert.Equal(20, PlayerGameStatusSys.GetInt("Missile"));
		Boss boss = ComponentFactory.Get<Boss>();
		Assert.Equal(20, Config.currentBossHP);
		// The boss warning freezes time; the race is ridden until it does, then run in 10-frame
		// steps until time resumes.
		while (Time.timeScale > 0)
		{
			Ride(game, 3);
		}
		Assert.True(Scene.Lookup("Page17MainPage/MainInfo/BossWarnning").activeSelf);
		while (Time.timeScale == 0)
		{
			game.Do("frames 10");
		}
		Assert.True(Scene.Lookup("Page17MainPage/MainInfo/BossHP").activeSelf);
		Assert.False(Scene.Lookup("Page17MainPage/MainInfo/BossWarnning").activeSelf);
		bool bombs = false;
		// The shield is kept up, and a missile is fired on every ninth pass with the boss under 20
		// ahead, for at most 540 passes.
		for (int i = 0; i < 540 && Config.currentBossHP > 0 && Config.CurrentMode == GameMode.MainPlayMode; i++)
		{
			if (!StaticObstacleGen.isInvincibleActive)
			{
				game.Do(Props + 1);
			}
			game.Do(i % 9 == 0 && boss.transform.position.z - At.z < 20 ? Props + 2 : "hold W", "hold W", "frames 5");
			bombs |= GameObject.FindGameObjectsWithTag("BossBoom").Length > 0;
		}
		Assert.True(bombs, Config.isCrash + " " + Config.currentBossHP + " " + At + " " + ComponentFactory.Get<Boss>().transform.position);
		Assert.True(Config.currentBossHP == 0, Config.isCrash + " " + Config.CurrentMode + " " + Config.finishStatus + " " + Time.timeScale + " " + Host.CurrentPage() + At + " t=" + Config.currentPlayTime);
		Assert.Contains("MainInfo/BossHP/Text: 0%", game.Do("show Page17MainPage"));
		Assert.Equal(1, Config.finishStatus);
		float y = boss.transform.position.y;
		game.Do("frames 10");
		Assert.True(boss.transform.position.y > y);
		game.Do("frames 80");
		// Unity's == reports the destroyed boss as null.
		Assert.True(boss == null);
		NoErrors();
	}

	[Fact]
	public void MissilesKnockCarsAway()
	{
		Game game = Race(1);
		game.Do("hold W", "frames 150");
		int hits = PlayerGameStatusSys.GetInt("UseMissileCar", 0);
		for (int i = 0; i < 5; i++)
		{
			game.Do(Props + 2, "frames 50");
		}
		Assert.True(PlayerGameStatusSys.GetInt("UseMissileCar", 0) > hits);
		NoErrors();
	}
}
