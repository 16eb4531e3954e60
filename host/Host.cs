// The start's command loop: runs the frames, feeds the input and prints what changes on screen (pages, popups, hints, IMGUI labels).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;

public class Host
{
	/// <summary>
	/// Set by Start, so it always points at the last started host; the HintAnimation script prints
	/// its hints through it.
	/// </summary>
	public static Host Current;

	readonly string dataPath;
	readonly TextWriter output;
	/// <summary>
	/// Starts empty, so the first Report after Start prints the page the scene opened on.
	/// </summary>
	string lastPage = "";
	/// <summary>
	/// Starts empty, so ReportGui prints nothing until an IMGUI label actually appears.
	/// </summary>
	string lastGui = "";
	/// <summary>
	/// Popup path mapped to the activeSelf value seen in the last frame. It is what Report compares
	/// against.
	/// </summary>
	readonly Dictionary<string, bool> popups = new Dictionary<string, bool>();
	bool logOn;

	public Host(string dataPath, TextWriter output)
	{
		this.dataPath = dataPath;
		this.output = output;
	}

	public void Start()
	{
		// Set before Scene.Build, so scripts that wake while the scene is built can already print
		// through Host.Current.
		Current = this;
		// Created first because Build hands this folder to the game as
		// Application.persistentDataPath.
		Directory.CreateDirectory(dataPath);
		Scene.Build(dataPath, Log);
		// Two frames are run before any command is read, so the opening page and popups are
		// reported first.
		Frames(2);
	}

	/// <summary>Debug.Log lines: all of them with `log on`; else only what the billing, ad, dialler, share and Android stand-ins would put on screen.</summary>
	void Log(string text)
	{
		if (logOn)
		{
			output.WriteLine("log: " + text);
		}
		else if (text.StartsWith("Billing:") || text.StartsWith("Recommend: open") || text.StartsWith("Telephone:") || text.StartsWith("Share:") || text.StartsWith("Android:"))
		{
			output.WriteLine(text);
		}
	}

	/// <summary>The end of the start: the player data is written, as Unity does when the application quits.</summary>
	public void Stop()
	{
		PlayerGameStatusSys.Flush();
		Scene.Stop();
	}

	public void Run(TextReader input)
	{
		string line;
		while ((line = input.ReadLine()) != null)
		{
			// Only parse, argument and index errors become "bad command" here, and the loop goes
			// on. For example, "frames x" throws a FormatException and "axis" with no values
			// throws an IndexOutOfRangeException. Any other exception leaves Run.
			try
			{
				if (!Execute(line))
				{
					break;
				}
			}
			catch (Exception e) when (e is FormatException || e is OverflowException || e is ArgumentException || e is IndexOutOfRangeException)
			{
				output.WriteLine("bad command: " + line.Trim() + " (" + e.Message + ")");
			}
		}
	}

	public void Print(string text)
	{
		output.WriteLine(text);
	}

	public void Frames(int count)
	{
		// Stops early once the game asks to quit. Report runs after every frame, so each change is
		// printed in the frame it happened; ReportGui runs once, after the last frame.
		for (int i = 0; i < count && !Application.QuitRequested; i++)
		{
			EngineLoop.Frame();
			Report();
		}
		ReportGui();
	}

	/// <summary>Runs one typed command; false when the start should end.</summary>
	public bool Execute(string line)
	{
		// A null separator splits on any whitespace, and RemoveEmptyEntries drops the empty pieces
		// that runs of spaces would leave.
		string[] words = line.Trim().Split((char[])null, StringSplitOptions.RemoveEmptyEntries);
		if (words.Length == 0 || words[0].StartsWith("#"))
		{
			return true;
		}
		// The argument is the rest of the line with its inner spaces kept. For example, "  click
		// A B " trims to "click  A B", and the part after "click" trims to "A B".
		string arg = words.Length > 1 ? line.Trim().Substring(words[0].Length).Trim() : "";
		switch (words[0])
		{
			case "frames":
				// "frames" with no count leaves arg empty, so int.Parse throws and the command is
				// reported as bad.
				Frames(int.Parse(arg));
				break;
			case "click":
				Click(arg);
				Frames(1);
				break;
			case "key":
				EngineLoop.PressKey(ParseKey(arg));
				Frames(1);
				break;
			case "hold":
				EngineLoop.HoldKey(ParseKey(arg));
				Frames(1);
				break;
			case "release":
				EngineLoop.ReleaseKey(ParseKey(arg));
				Frames(1);
				break;
			case "axis":
				// The invariant culture makes "0.5" parse the same way on every locale; a missing
				// value throws IndexOutOfRangeException.
				EngineLoop.SetAxis(words[1], float.Parse(words[2], CultureInfo.InvariantCulture));
				Frames(1);
				break;
			case "tilt":
				EngineLoop.Tilt(float.Parse(arg, CultureInfo.InvariantCulture));
				Frames(1);
				break;
			case "tap":
				EngineLoop.Tap(float.Parse(words[1], CultureInfo.InvariantCulture), float.Parse(words[2], CultureInfo.InvariantCulture));
				Frames(1);
				break;
			case "page":
				// Unlike ParseKey, this parse is case-sensitive. An unknown page name throws
				// ArgumentException.
				UISwitcher.SwitchPage((UIPageName)Enum.Parse(typeof(UIPageName), arg));
				Frames(1);
				break;
			case "show":
				// Runs no frame; it only prints the current state.
				Show(arg);
				break;
			case "buttons":
				foreach (string button in EngineLoop.GuiButtons)
				{
					output.WriteLine("  " + button);
				}
				break;
			case "net":
				// Any argument other than "off", including none at all, makes the network
				// reachable.
				Application.internetReachability = arg == "off" ? NetworkReachability.NotReachable : NetworkReachability.ReachableViaLocalAreaNetwork;
				output.WriteLine("network " + arg);
				break;
			case "language":
				Localization.language = arg;
				output.WriteLine("language " + arg);
				break;
			case "log":
				// Any argument other than "off", including none at all, turns full logging on.
				logOn = arg != "off";
				break;
			case "quit":
				return false;
			default:
				if (!Scene.Command(words, arg))
				{
					output.WriteLine("unknown command: " + words[0]);
				}
				break;
		}
		// Checked after every command, so a quit started by any command, or by its frames, ends
		// the loop.
		if (Application.QuitRequested)
		{
			output.WriteLine("application quit");
			return false;
		}
		return true;
	}

	static KeyCode ParseKey(string name)
	{
		// Ignores case, so "space" and "Space" both parse to KeyCode.Space.
		return (KeyCode)Enum.Parse(typeof(KeyCode), name, true);
	}

	/// <summary>An NGUI click: the object's UIEventListener.onClick, or the message the scene wired with UIButtonMessage.</summary>
	void Click(string path)
	{
		GameObject go = Scene.Lookup(path);
		if (go == null)
		{
			output.WriteLine("no object: " + path);
			return;
		}
		if (!go.activeInHierarchy)
		{
			output.WriteLine("not active: " + path);
			return;
		}
		UIButton button = go.GetComponent<UIButton>();
		// The checks follow NGUI's order: the object exists, it is active in the hierarchy, and
		// its button is enabled.
		if (button != null && !button.isEnabled)
		{
			output.WriteLine("disabled: " + path);
			return;
		}
		bool clicked = false;
		UIEventListener listener = go.GetComponent<UIEventListener>();
		if (listener != null && listener.onClick != null)
		{
			listener.onClick(go);
			clicked = true;
		}
		// Runs even after the listener has fired, so one click can reach both the listener and
		// every UIButtonMessage.
		foreach (UIButtonMessage message in go.GetComponents<UIButtonMessage>())
		{
			message.Send();
			clicked = true;
		}
		if (!clicked)
		{
			output.WriteLine("nothing answers: " + path);
		}
	}

	void Show(string path)
	{
		output.WriteLine("page: " + CurrentPage());
		// With an empty path the whole Pages tree is listed.
		GameObject found = path.Length > 0 ? Scene.Lookup(path) : Scene.Pages.gameObject;
		if (found == null)
		{
			output.WriteLine("no object: " + path);
			return;
		}
		ShowLabels(found.transform, "");
		foreach (string gui in EngineLoop.GuiLabels)
		{
			output.WriteLine("  gui: " + gui);
		}
	}

	void ShowLabels(Transform tr, string prefix)
	{
		for (int i = 0; i < tr.childCount; i++)
		{
			Transform child = tr.GetChild(i);
			// Skipping before the recursion also hides the whole subtree of an inactive child.
			if (!child.gameObject.activeSelf)
			{
				continue;
			}
			string path = prefix + child.name;
			UILabel label = child.GetComponent<UILabel>();
			if (label != null && label.enabled && !string.IsNullOrEmpty(label.text))
			{
				// Multi-line text is printed on one line, with " / " between the lines.
				output.WriteLine("  " + path + ": " + label.text.Replace("\n", " / "));
			}
			ShowLabels(child, path + "/");
		}
	}

	static readonly FieldInfo currPageName = typeof(UISwitcher).GetField("currPageName", BindingFlags.Static | BindingFlags.NonPublic);

	public static string CurrentPage()
	{
		// The field is static, so GetValue takes no instance.
		return currPageName.GetValue(null).ToString();
	}

	/// <summary>Popups: objects under Pages that are not pages and hold a game script, or sit right under Pages or a page.</summary>
	void ReportPopups(Transform tr, string prefix, int depth)
	{
		for (int i = 0; i < tr.childCount; i++)
		{
			Transform child = tr.GetChild(i);
			string path = prefix + child.name;
			// Only direct children of Pages can be pages. They are left out of the popup check but
			// are still searched below.
			bool isPage = depth == 0 && Enum.IsDefined(typeof(UIPageName), child.name);
			// Objects at depth 0 or 1 are always tracked; deeper ones only when they carry a
			// script from the game's own assembly.
			if (!isPage && (depth <= 1 || child.GetComponents<MonoBehaviour>().Any(script => script.GetType().Assembly == typeof(UISwitcher).Assembly)))
			{
				bool active = child.gameObject.activeSelf;
				bool before;
				// The first time a path is seen its state is only recorded, so the starting state
				// is not printed as an open or close.
				if (popups.TryGetValue(path, out before) && before != active)
				{
					output.WriteLine((active ? "open: " : "closed: ") + path);
				}
				popups[path] = active;
			}
			// Children at depth 3, with four names in the path, are the deepest ones checked.
			if (depth < 3)
			{
				ReportPopups(child, path + "/", depth + 1);
			}
		}
	}

	/// <summary>Prints what changed in a frame: the page and the popups under Pages.</summary>
	void Report()
	{
		string page = CurrentPage();
		if (page != lastPage)
		{
			lastPage = page;
			output.WriteLine("page: " + page);
		}
		ReportPopups(Scene.Pages, "", 0);
	}

	/// <summary>The IMGUI labels, when they changed since the last command.</summary>
	void ReportGui()
	{
		// lastGui is kept across commands, so an unchanged set of labels is printed only once.
		string gui = string.Join(" | ", EngineLoop.GuiLabels);
		if (gui != lastGui)
		{
			lastGui = gui;
			// When all labels disappear, lastGui becomes empty without printing anything.
			if (gui.Length > 0)
			{
				output.WriteLine("gui: " + gui);
			}
		}
	}
}
