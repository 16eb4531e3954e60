// The scene's part, played by the start: the objects, scripts, tags and colliders the scene and the prefabs held (no art, no layout).
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Reflection.Emit;
using UnityEngine;

public static partial class Scene
{
	public static GameObject Root;
	public static Transform Pages;

	static readonly Assembly game = typeof(UISwitcher).Assembly;

	/// <summary>Pages and popups under Camera/Pages: path, active at start, scripts the scene attached.</summary>
	static readonly string[][] pageTable =
	{
		new[] { "Page1HomePage", "Page1HomePage" },
		new[] { "Page2NewbiePacks", "Page2NewbiePacks" },
		new[] { "Page3ShowPage", "Page3ShowPage" },
		new[] { "Page4LevelPage", "Page4LevelPage" },
		new[] { "Page7GameOver", "Page7GameOver" },
		new[] { "Page10BuyMoto", "Page10BuyMoto" },
		new[] { "Page11RefitPage", "Page11RefitPage" },
		new[] { "Page17MainPage", "Page17MainPage" },
		new[] { "Page18StorePage", "Page18StorePage" },
		new[] { "TitleMenuButton", "TitleMenuButton" },
		new[] { "TitleMenuButton/SettingPage", "SettingPage" },
		new[] { "PageAward", "PageAward" },
		new[] { "TelNumberPage", "TelNumberPage" },
		new[] { "PagePrivilegePacks", "PagePrivilegePacks" },
		new[] { "Page13Achievement", "AchievementRewardPage" },
		new[] { "ChampionshipGameOver", "ChampionshipGameOver" },
	};

	/// <summary>Buttons the scene wired with UIButtonMessage: button path, target path, function.</summary>
	static readonly string[][] messageTable =
	{
		new[] { "TitleMenuButton/SettingPage/Other/FocalDistance", "TitleMenuButton/SettingPage", "UIActive" },
		new[] { "TitleMenuButton/SettingPage/Other/Sound", "TitleMenuButton/SettingPage", "UIActive" },
		new[] { "TitleMenuButton/SettingPage/Other/Tremor", "TitleMenuButton/SettingPage", "UIActive" },
		new[] { "TitleMenuButton/SettingPage/Control/L", "TitleMenuButton/SettingPage", "UIActive" },
		new[] { "TitleMenuButton/SettingPage/Control/R", "TitleMenuButton/SettingPage", "UIActive" },
		new[] { "TitleMenuButton/SettingPage/CloseButton", "TitleMenuButton/SettingPage", "UIActive" },
		new[] { "Page18StorePage/FirstBuy", "Page18StorePage", "ShowFirstBuy" },
		new[] { "Page1HomePage/ButtonAbout", "Page1HomePage", "onClickButtonAbout" },
	};

	/// <summary>Scene objects outside the pages that hold the game's singletons.</summary>
	static readonly string[][] objectTable =
	{
		new[] { "FingerConduct", "FingerConduct" },
		new[] { "SoundManager", "SoundManager" },
		new[] { "MotoList", "LoadResourcesMoto" },
	};

	public static void Build(string dataPath, Action<string> log)
	{
		ResetStatics();
		EngineLoop.Reset();
		UnityEngine.Random.seed = 1;
		Application.persistentDataPath = dataPath;
		EngineLoop.LogSink = log;
		EngineLoop.PlaceholderCreated = OnPlaceholder;
		Config.appVersion = typeof(Scene).Assembly.GetName().Version.ToString(2);
		EngineLoop.ResourceKind = path => path.StartsWith("Sound/") ? typeof(AudioClip) : typeof(GameObject);

		foreach (string[] row in objectTable)
		{
			GameObject go = EngineLoop.CreateSceneObject(row[0], null);
			for (int i = 1; i < row.Length; i++)
			{
				Attach(go, row[i]);
			}
		}

		Root = EngineLoop.CreateSceneObject("UI Root", null);
		Pages = Root.transform.FindChild("Camera/Pages");
		Place(pageTable);
		foreach (string[] row in messageTable)
		{
			UIButtonMessage message = Pages.FindChild(row[0]).gameObject.AddComponent<UIButtonMessage>();
			message.target = Pages.FindChild(row[1]).gameObject;
			message.functionName = row[2];
		}

		SetField(Pages.FindChild("TitleMenuButton"), "setting", Pages.FindChild("TitleMenuButton/SettingPage").gameObject);
		BuildPublic(Root.transform.FindChild("Camera/Public"));
		BuildGarage();
		BuildRace();
		BuildGameOver();
		BuildRewards();
		BuildChampionship();
		Attach(Root, "UISwitcher");
	}

	/// <summary>Objects under Camera/Pages (path, then scripts): all made inactive first, then their scripts attached, so none wakes before it is shown.</summary>
	static void Place(string[][] table)
	{
		foreach (string[] row in table)
		{
			Pages.FindChild(row[0]).gameObject.SetActive(false);
		}
		foreach (string[] row in table)
		{
			GameObject go = Pages.FindChild(row[0]).gameObject;
			for (int i = 1; i < row.Length; i++)
			{
				Attach(go, row[i]);
			}
		}
	}

	public static void Stop()
	{
		StopRewards();
	}

	/// <summary>UIPublic: the hints and the sprite bank (heads, moto pictures).</summary>
	static void BuildPublic(Transform pub)
	{
		foreach (string hint in new[] { "HintDefault", "HintMove", "HintScale", "HintStretch" })
		{
			GameObject go = pub.FindChild("Hint/" + hint).gameObject;
			go.transform.FindChild("Label").GetComponent<UILabel>();
			go.SetActive(false);
			Attach(go, "UIHintEvent");
			go.AddComponent<HintAnimation>();
		}
		List<string> sprites = new List<string>();
		for (int i = 1; i <= 10; i++)
		{
			sprites.Add("competitive_head_" + i);
		}
		for (int i = 1; i <= 6; i++)
		{
			sprites.Add("bbuymoto_moto" + i);
		}
		foreach (string name in sprites)
		{
			pub.FindChild("Sprites/" + name).GetComponent<UISprite>().spriteName = name;
		}
		Attach(pub.gameObject, "UIPublic");
	}

	static void OnPlaceholder(GameObject go, string path)
	{
		PrefabGarage(go, path);
		PrefabRace(go, path);
	}

	/// <summary>Attaches a game script by name, as the scene did.</summary>
	public static Component Attach(GameObject go, string script)
	{
		return EngineLoop.AttachScript(go, game.GetType(script, true));
	}

	/// <summary>Points an inspector field of the named script on the object at what the scene had there.</summary>
	public static void SetField(Transform tr, string field, object value)
	{
		foreach (MonoBehaviour script in tr.GetComponents<MonoBehaviour>())
		{
			FieldInfo f = script.GetType().GetField(field, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
			if (f != null)
			{
				f.SetValue(script, value);
				return;
			}
		}
		throw new ArgumentException("no field " + field + " on " + tr.name);
	}

	/// <summary>Finds an object by path from Camera/Pages (or from the UI root, or a root object), creating nothing.</summary>
	public static GameObject Lookup(string path)
	{
		Transform found = Find(Pages, path) ?? Find(Root.transform, path);
		if (found == null)
		{
			foreach (GameObject root in EngineLoop.RootObjects)
			{
				string[] parts = path.Split(new[] { '/' }, 2);
				if (root.name == parts[0])
				{
					found = parts.Length == 1 ? root.transform : Find(root.transform, parts[1]);
					if (found != null)
					{
						break;
					}
				}
			}
		}
		return found == null ? null : found.gameObject;
	}

	static Transform Find(Transform tr, string path)
	{
		foreach (string part in path.Split('/'))
		{
			Transform next = null;
			for (int i = 0; i < tr.childCount && next == null; i++)
			{
				if (tr.GetChild(i).name == part)
				{
					next = tr.GetChild(i);
				}
			}
			if (next == null)
			{
				return null;
			}
			tr = next;
		}
		return tr;
	}

	/// <summary>Switches that only the stand-ins need.</summary>
	public static bool Command(string[] words, string arg)
	{
		return RaceCommand(words, arg) || RewardCommand(words, arg);
	}

	/// <summary>A new start in the same process: the game's static fields go back to their first values, as a new run of the player has them.</summary>
	static void ResetStatics()
	{
		foreach (Assembly asm in new[] { game, typeof(UILabel).Assembly })
		{
			Type[] types = asm.GetTypes().Where(t => !t.IsGenericTypeDefinition).ToArray();
			foreach (Type t in types)
			{
				foreach (FieldInfo f in t.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					if (!f.IsLiteral && !f.IsInitOnly)
					{
						f.SetValue(null, f.FieldType.IsValueType ? Activator.CreateInstance(f.FieldType) : null);
					}
				}
			}
			foreach (Type t in types)
			{
				if (t.TypeInitializer != null)
				{
					DynamicMethod rerun = new DynamicMethod("rerun", null, Type.EmptyTypes, t.Module, true);
					ILGenerator il = rerun.GetILGenerator();
					il.Emit(OpCodes.Call, t.TypeInitializer);
					il.Emit(OpCodes.Ret);
					((Action)rerun.CreateDelegate(typeof(Action)))();
				}
			}
		}
	}
}

/// <summary>The hint's animation in the scene: prints the hint, and at the end of the clip sends Close to UIHintEvent.</summary>
public class HintAnimation : MonoBehaviour
{
	void OnEnable()
	{
		Host.Current.Print("hint: " + transform.FindChild("Label").GetComponent<UILabel>().text);
		Invoke("End", 2f);
	}

	void End()
	{
		SendMessage("Close");
	}
}
