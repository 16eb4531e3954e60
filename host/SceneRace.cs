// The scene's part for area E, F (the race, props, pickups, gold, boss): objects, scripts, tags and colliders the scene and prefabs held.
using System.Globalization;
using UnityEngine;

public static partial class Scene
{
	/// <summary>Scene objects of the race: name, scripts.</summary>
	static readonly string[][] raceObjects =
	{
		new[] { "Race", "TaskSystem", "MotorGen", "RoadHandler", "MovableObstacleGen", "InputController", "StaticObstacleGen" },
		new[] { "BgSoundSys", "BgSoundSys" },
		new[] { "MessageSys", "MessageSys" },
		new[] { "Panel", "Panel" },
	};

	/// <summary>Road prefabs: path, sub-roads in order; tunnel sub-roads hold IntoHole/OutHole; the gold road holds the gold doors.</summary>
	static readonly string[][] roadTable =
	{
		new[] { "Roads_V2/ROAD3_Park", "Parklake", "Parkprecipice", "ParkTunnel", "Parkice", "ParkGrass" },
		new[] { "Roads_V2/ROAD1_XueShan", "a", "b", "c", "d", "e" },
		new[] { "Roads_V2/ROAD2_Town", "ShopRoad", "BridgeRoad", "SuidaoRoad", "WaterRoad", "HouseRoad" },
		new[] { "Roads_V2/ROAD4_MoRi", "A", "B", "C", "D", "E" },
		new[] { "Roads_V2/ROAD5_Gold", "a", "b" },
	};

	static readonly string[] tunnels = { "ParkTunnel", "SuidaoRoad" };

	/// <summary>Traffic prefabs: path, collider length (m).</summary>
	static readonly string[][] carTable =
	{
		new[] { "CarObject/ClosedCar", "4" },
		new[] { "CarObject/PickUpCar", "5" },
		new[] { "CarObject/FreightCar", "9" },
		new[] { "CarObject/FireTruck", "7" },
		new[] { "CarObject/PikaCar", "7" },
		new[] { "CarObject/SchoolBus", "9" },
	};

	static readonly string[] pickups = { "danqi", "xitieshi", "dunpai", "jiasudai", "baoxiang", "baoshi" };

	const float subRoadLength = 640f;
	const float roadsideX = 3.5f;

	/// <summary>
	/// Creates the race's scene objects and attaches their scripts in table order, then sets up the
	/// main camera and the Page17MainPage race view. BgSoundSys gets its four AudioSource children
	/// before BgSoundSys is attached, so they exist when that script wakes.
	/// </summary>
	static void BuildRace()
	{
		foreach (string[] row in raceObjects)
		{
			GameObject go = EngineLoop.CreateSceneObject(row[0], null);
			if (row[0] == "BgSoundSys")
			{
				foreach (string source in new[] { "goldSource", "letterSource", "overCarSource", "GameOver" })
				{
					go.transform.FindChild(source).gameObject.AddComponent<AudioSource>();
				}
			}
			for (int i = 1; i < row.Length; i++)
			{
				Component script = Attach(go, row[i]);
				// Panel receives its five gear textures (gear0 to gear4) right after Attach.
				if (script is Panel)
				{
					((Panel)script).gears = Textures("gear", 5);
				}
				if (script is MessageSys)
				{
					// Every public field of MessageSys that holds a GUITexture gets an Animation
					// and a GuideReport. The GetComponent check stops a second pair being added
					// when two fields share one object.
					foreach (System.Reflection.FieldInfo field in typeof(MessageSys).GetFields())
					{
						GUITexture gui = field.GetValue(script) as GUITexture;
						if (gui != null && gui.GetComponent<GuideReport>() == null)
						{
							gui.gameObject.AddComponent<Animation>();
							gui.gameObject.AddComponent<GuideReport>();
						}
					}
				}
			}
		}

		GameObject cam = EngineLoop.CreateSceneObject("Main Camera", null);
		// The camera is tagged MainCamera and given its Camera before CameraControl is attached.
		cam.tag = "MainCamera";
		cam.AddComponent<Camera>();
		Attach(cam, "CameraControl");

		Transform page = Pages.FindChild("Page17MainPage");
		Page17MainPage main = page.GetComponent<Page17MainPage>();
		main.playLines = Textures("playLine", 3);
		main.playLines2 = Textures("playLine2_", 3);
		// The page's explosion object is destroyed and replaced with the object loaded from
		// Props/Detonator.
		Object.Destroy(main.explosion);
		main.explosion = (GameObject)Resources.Load("Props/Detonator");
		// The pause panel is turned off before GamePause is attached, so that script does not wake
		// until the game shows the panel.
		GameObject pause = page.FindChild("GamePause").gameObject;
		pause.SetActive(false);
		pause.transform.FindChild("BtnContinue");
		Attach(pause, "GamePause");
		page.FindChild("MainInfo/PauseButton");
		Attach(page.FindChild("MainInfo/BossHP").gameObject, "BossHP");
		foreach (string label in new[] { "MainInfo/CommonMode/PanelInfo/LabelName", "MainInfo/CommonMode/PanelInfo/LabelValue",
			"MainInfo/CommonMode/PanelTime/LabelValue", "MainInfo/PlayHint/BgInfo/LbPlayHint", "MainInfo/SaveMeTime",
			"MainInfo/PanelProp/PropButton1/PropCount/Label", "MainInfo/PanelProp/PropButton2/PropCount/Label",
			"MainInfo/PanelProp/PropButton3/PropCount/Label", "MainInfo/BossHP/Text", "PropSuit/Title" })
		{
			page.FindChild(label).GetComponent<UILabel>();
		}
		// These overlays, and the three prop progress bars below, all start hidden.
		foreach (string hidden in new[] { "PropSuit", "MainInfo/PlayHint/BgInfo", "MainInfo/PlayHint/PerfectOverCar", "MainInfo/BossHP",
			"MainInfo/BossWarnning", "MainInfo/CompetitionInfo", "MainInfo/Joy" })
		{
			page.FindChild(hidden).gameObject.SetActive(false);
		}
		for (int i = 1; i <= 3; i++)
		{
			page.FindChild("MainInfo/PanelProp/PropButton" + i + "/Progress").gameObject.SetActive(false);
		}
	}

	/// <summary>
	/// Each texture is 64 by 64 and named with its index appended, so Textures("playLine", 3) gives
	/// playLine0, playLine1 and playLine2.
	/// </summary>
	static Texture2D[] Textures(string name, int count)
	{
		Texture2D[] textures = new Texture2D[count];
		for (int i = 0; i < count; i++)
		{
			textures[i] = new Texture2D(64, 64);
			textures[i].name = name + i;
		}
		return textures;
	}

	/// <summary>
	/// Returns an off/on pair. Because Textures appends an index, CarTextures("car1Light") names
	/// them car1Light0 and car1Light_on0.
	/// </summary>
	static Texture[] CarTextures(string name)
	{
		return new Texture[] { Textures(name, 1)[0], Textures(name + "_on", 1)[0] };
	}

	static BoxCollider Box(GameObject go, Vector3 center, Vector3 size, bool trigger)
	{
		BoxCollider box = go.AddComponent<BoxCollider>();
		box.center = center;
		box.size = size;
		box.isTrigger = trigger;
		return box;
	}

	/// <summary>
	/// Finds a direct child by name, moves it to the given local position, and returns it.
	/// </summary>
	static GameObject Child(GameObject parent, string name, Vector3 position)
	{
		GameObject go = parent.transform.FindChild(name).gameObject;
		go.transform.localPosition = position;
		return go;
	}

	/// <summary>
	/// Only paths under "Resources/" are handled. Once that prefix is stripped, every branch
	/// compares the rest of the path, and name holds its last segment.
	/// </summary>
	static void PrefabRace(GameObject go, string path)
	{
		if (!path.StartsWith("Resources/"))
		{
			return;
		}
		path = path.Substring("Resources/".Length);
		string name = path.Substring(path.LastIndexOf('/') + 1);
		// The moto box is centred 0.75 up with a height of 1.5, so it spans 0 to 1.5 above the
		// origin. The fire child is tagged Fire1 and placed 1 m ahead.
		if (path.StartsWith("Moto_V2/moto"))
		{
			go.tag = GameObjectTagName.MotorAI.ToString();
			go.AddComponent<Rigidbody>();
			Box(go, new Vector3(0, 0.75f, 0), new Vector3(0.8f, 1.5f, 2f), false);
			go.AddComponent<AudioSource>();
			go.transform.FindChild("shadow");
			go.transform.FindChild("rotateMagnet").gameObject.SetActive(false);
			GameObject fire = Child(go, "fire", new Vector3(0, 0.5f, 1f));
			fire.tag = GameObjectTagName.Fire1.ToString();
			fire.AddComponent<ParticleAnimator>();
			fire.AddComponent<ParticleEmitter>();
			Attach(fire, "PaticleSystem");
		}
		else if (path.StartsWith("CarObject/"))
		{
			// If a car path is missing from carTable, the length stays 5. For CarObject/FreightCar
			// the length is 9: the box is 9 long and both light children sit at z = 4.5. The
			// invariant culture makes the parse independent of the machine's locale.
			float length = 5f;
			foreach (string[] row in carTable)
			{
				if (row[0] == path)
				{
					length = float.Parse(row[1], CultureInfo.InvariantCulture);
				}
			}
			go.tag = GameObjectTagName.car.ToString();
			Box(go, new Vector3(0, 0.75f, 0), new Vector3(1.6f, 1.5f, length), false);
			go.AddComponent<Renderer>();
			Child(go, "car_left", new Vector3(-0.7f, 0.5f, length / 2)).AddComponent<Renderer>();
			Child(go, "car_right", new Vector3(0.7f, 0.5f, length / 2)).AddComponent<Renderer>();
			CarAI car = (CarAI)Attach(go, "CarAI");
			car.car1Light = CarTextures("car1Light");
			car.car2Light = CarTextures("car2Light");
			car.car3Light = CarTextures("car3Light");
			car.car4FireTruckLight = CarTextures("car4FireTruckLight");
			car.car5PikaLight = CarTextures("car5PikaLight");
			car.car6SchoolBusLight = CarTextures("car6SchoolBusLight");
			car.explosion.GetComponent<Detonator>();
		}
		else if (path.StartsWith("Roads_V2/"))
		{
			// Each sub-road k (1-based, in table order) gets a RoadEnd trigger at z = 600 with
			// MoveRoad index k. It also gets two walls at x = ±3.5, centred at z = 320 and 640
			// long, so together they cover 0 to 640.
			foreach (string[] row in roadTable)
			{
				if (row[0] != path)
				{
					continue;
				}
				for (int k = 1; k < row.Length; k++)
				{
					GameObject road = go.transform.FindChild(row[k]).gameObject;
					GameObject end = Child(road, "RoadEnd", new Vector3(0, 0, subRoadLength - 40f));
					Box(end, Vector3.zero, new Vector3(20f, 20f, 2f), true);
					end.AddComponent<MoveRoad>().index = k;
					foreach (float side in new[] { -1f, 1f })
					{
						GameObject wall = Child(road, side < 0 ? "RoadsideLeft" : "RoadsideRight", new Vector3(side * roadsideX, 0, subRoadLength / 2));
						wall.tag = GameObjectTagName.road.ToString();
						Box(wall, Vector3.zero, new Vector3(1f, 6f, subRoadLength), false);
					}
					// Only sub-roads listed in tunnels get an IntoHole trigger at z = 200 and an
					// OutHole trigger at z = 440.
					if (System.Array.IndexOf(tunnels, row[k]) >= 0)
					{
						Box(Child(road, "TunnelIn", new Vector3(0, 0, 200f)), Vector3.zero, new Vector3(6f, 6f, 1f), true);
						road.transform.FindChild("TunnelIn").gameObject.AddComponent<IntoHole>();
						Box(Child(road, "TunnelOut", new Vector3(0, 0, 440f)), Vector3.zero, new Vector3(6f, 6f, 1f), true);
						road.transform.FindChild("TunnelOut").gameObject.AddComponent<OutHole>();
					}
					// On the gold road, the door of sub-road a (k = 1) sits at z = 20 with
					// isShowCar false. The door of b (k = 2) sits at z = 580 with isShowCar true.
					if (path == "Roads_V2/ROAD5_Gold")
					{
						GameObject door = Child(road, "GoldDoor", new Vector3(0, 0, k == 1 ? 20f : subRoadLength - 60f));
						Box(door, Vector3.zero, new Vector3(6f, 6f, 1f), true);
						door.AddComponent<GoldDoorCollider>().isShowCar = k > 1;
					}
				}
				// The finish trigger goes only on the last sub-road of the row, at z = 620. Its
				// renderer is disabled.
				GameObject last = go.transform.FindChild(row[row.Length - 1]).gameObject;
				GameObject finish = Child(last, "Finish", new Vector3(0, 0, subRoadLength - 20f));
				Box(finish, Vector3.zero, new Vector3(6f, 6f, 1f), true);
				finish.AddComponent<Renderer>().enabled = false;
				finish.AddComponent<CompletedTrigger>();
			}
		}
		else if (path == "Props/PropsGIft/gold" || path == "Props/PropsGIft/biggold")
		{
			go.tag = GameObjectTagName.gold.ToString();
			Box(go, Vector3.zero, new Vector3(1f, 2f, 1f), true);
			go.AddComponent<Renderer>();
			Attach(go, "GoldTrigger");
		}
		else if (path.StartsWith("Props/PropsGIft/") && System.Array.IndexOf(pickups, name) >= 0)
		{
			Box(go, Vector3.zero, new Vector3(1.5f, 2f, 1.5f), true);
			go.AddComponent<Renderer>();
		}
		else if (path == "Props/PropsGIft/TianLei")
		{
			go.tag = GameObjectTagName.Daodan.ToString();
			Box(go, Vector3.zero, new Vector3(0.5f, 0.5f, 1.5f), true);
			go.AddComponent<Rigidbody>().useGravity = false;
			Attach(go, "MissileFly");
		}
		else if (path == "Props/Detonator")
		{
			go.AddComponent<Detonator>();
		}
		else if (path == Config.ResourcePath.invincible)
		{
			go.AddComponent<Renderer>();
			Attach(go, "AlphaFlash");
		}
		else if (path.StartsWith("Boss/Boss") && !path.StartsWith("Boss/BossTianLei"))
		{
			Rigidbody body = go.AddComponent<Rigidbody>();
			body.useGravity = false;
			Box(go, new Vector3(0, 1f, 0), new Vector3(4f, 3f, 3f), true);
			Child(go, "HP", new Vector3(0, 3f, 0));
			for (int i = 1; i <= 3; i++)
			{
				Child(go, "boomPos" + i, new Vector3((i - 2) * 2f, 0.5f, 2f));
			}
			Attach(go, "Boss");
		}
		else if (path == "Boss/BossTianLei/BossBoom")
		{
			go.tag = GameObjectTagName.BossBoom.ToString();
			Box(go, Vector3.zero, new Vector3(1f, 2f, 1f), true);
			go.AddComponent<Detonator>();
		}
	}

	/// <summary>Race switches: `joystick X Y` (0 0 lets it go), `pause` / `resume` of the app.</summary>
	static bool RaceCommand(string[] words, string arg)
	{
		// An unrecognised verb returns false, so Scene.Command goes on to RewardCommand. The
		// joystick verb needs two numbers: a missing word throws IndexOutOfRangeException, and a
		// non-number throws FormatException.
		switch (words[0])
		{
			case "joystick":
				float x = float.Parse(words[1], CultureInfo.InvariantCulture);
				float y = float.Parse(words[2], CultureInfo.InvariantCulture);
				// Exactly 0 0 releases the stick. Any other pair, even a tiny one, moves it.
				if (x == 0 && y == 0)
				{
					EasyJoystick.FireEnd("MoveJoystick");
				}
				else
				{
					EasyJoystick.Fire("MoveJoystick", new Vector2(x, y));
				}
				// One frame runs after each switch, so the game sees the new input before the next
				// command.
				Host.Current.Frames(1);
				return true;
			case "pause":
			case "resume":
				// "pause" passes true and "resume" passes false.
				EngineLoop.ApplicationPause(words[0] == "pause");
				Host.Current.Frames(1);
				return true;
		}
		return false;
	}
}

/// <summary>An overlay of the race (READY, GO, TAP, TURN, BE CAREFUL): prints its name when it shows during the race.</summary>
public class GuideReport : MonoBehaviour
{
	void OnEnable()
	{
		// Prints only during MainPlayMode and only once a host exists. Every "GUI", "_EN" and
		// "(Clone)" is removed from the name, so "GUIGo_EN(Clone)" prints as "guide: Go".
		if (Config.CurrentMode == GameMode.MainPlayMode && Host.Current != null)
		{
			Host.Current.Print("guide: " + gameObject.name.Replace("GUI", "").Replace("_EN", "").Replace("(Clone)", ""));
		}
	}
}
