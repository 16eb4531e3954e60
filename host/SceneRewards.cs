// The scene's part for area H (reward window): objects, scripts, tags and colliders the scene and prefabs held.
using System.IO;
using UnityEngine;

public static partial class Scene
{
	/// <summary>
	/// Holds the exchange server started by BuildRewards until StopRewards stops it; null while
	/// none runs.
	/// </summary>
	static ExchangeServer exchangeServer;

	/// <summary>
	/// Child names of the seven daily slots under LoginAwards/Center; BuildRewards sets the
	/// fillAmount of each slot's OK and Next sprites to 0.
	/// </summary>
	static readonly string[] rewardDays = { "OneDay", "TwoDay", "ThreeDay", "FourDay", "FiveDay", "SixDay", "SevenDay" };

	/// <summary>Objects of the reward window (from Page3ShowPage/LoginAwardsWindow) that the scene held inactive.</summary>
	static readonly string[] rewardInactive =
	{
		"ContentBgSprite/Content1",
		"ContentBgSprite/Content2",
		"ContentBgSprite/Content3",
		"ContentBgSprite/Content4",
		"ContentBgSprite/Content1/LoginAwards/Msg",
		"ContentBgSprite/Content2/MsgPanel/Msg",
		"ContentBgSprite/Content4/Lottery/BtnLottery/gold",
	};

	/// <summary>The online-reward row Item0 that the page clones, pre-built under OnlineRewardSprite.</summary>
	static readonly string[] rewardItem =
	{
		"TitleLabel", "DescLabel", "CountLabel", "CountLabel/CoinSprite", "CountLabel/JewelSprite", "CountLabel/ShieldSprite",
		"CountLabel/MissileSprite", "CountLabel/NitrogenSprite", "CompleteLabel/ProgressLabel", "Button/Label", "HasReceivedSprite",
	};

	static void BuildRewards()
	{
		// Stops any server from an earlier build first, so rebuilding does not leave the old
		// server running beside the new one.
		StopRewards();
		exchangeServer = ExchangeServer.Start(Path.Combine(Application.persistentDataPath, "exchange-redeemed.txt"));
		// Points GameExchange at the local server's BaseUrl, so the exchange page's code lookups
		// and posts go to it.
		GameExchange.URLConvert = exchangeServer.BaseUrl;
		// Set to a reachable value so the NotReachable check in GameExchangePage.OnClickExchange
		// lets a code through to GameExchange.
		Application.internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;

		Transform window = Pages.FindChild("Page3ShowPage/LoginAwardsWindow");
		window.gameObject.SetActive(false);
		foreach (string day in rewardDays)
		{
			Transform tr = window.FindChild("ContentBgSprite/Content1/LoginAwards/Center/" + day);
			tr.FindChild("OK").GetComponent<UISprite>().fillAmount = 0;
			tr.FindChild("Next").GetComponent<UISprite>().fillAmount = 0;
		}
		foreach (string label in new[] { "Label1", "Label2" })
		{
			window.FindChild("ContentBgSprite/Content1/LoginAwards/Msg/" + label).GetComponent<UILabel>();
			window.FindChild("ContentBgSprite/Content2/MsgPanel/Msg/" + label).GetComponent<UILabel>();
		}
		Transform item = window.FindChild("ContentBgSprite/Content2/ScrollViewPanel/UIGrid/Item0/OnlineRewardSprite");
		foreach (string path in rewardItem)
		{
			item.FindChild(path);
		}
		item.FindChild("Button").GetComponent<UIButton>();
		// item.parent is the Item0 row; it is deactivated, so only copies made from it show.
		item.parent.gameObject.SetActive(false);
		window.FindChild("ContentBgSprite/Content3/ExchangeInput").GetComponent<UIInput>();
		window.FindChild("ContentBgSprite/Content3/ResultLabel").GetComponent<UILabel>();
		Transform lottery = window.FindChild("ContentBgSprite/Content4/Lottery");
		// The turntable's rotation tween is disabled so the wheel stays still until something
		// enables it.
		lottery.FindChild("Turntable").GetComponent<TweenRotation>().enabled = false;
		lottery.FindChild("BtnLottery/Label").GetComponent<UILabel>();
		foreach (string path in rewardInactive)
		{
			window.FindChild(path).gameObject.SetActive(false);
		}
		// These scripts go on the window root because GameExchangePage, for one, resolves
		// ContentBgSprite/Content3 relative to its own transform.
		foreach (string script in new[] { "Page12ChangeControl", "Page12LoginAwards", "OnlineRewardPage", "GameExchangePage" })
		{
			Attach(window.gameObject, script);
		}
		// LotteryPage goes on the Lottery node, not the window root.
		Attach(lottery.gameObject, "LotteryPage");
	}

	/// <summary>
	/// Handles "type &lt;object&gt; &lt;text&gt;" and returns false for any other command so the
	/// caller can try other handlers; it returns true once the command is recognised, even if the
	/// object or its input is missing.
	/// </summary>
	static bool RewardCommand(string[] words, string arg)
	{
		if (words[0] != "type" || words.Length < 2)
		{
			return false;
		}
		// The text is arg with the object name cut off its front and then trimmed, e.g. arg "Input
		// hello world" with words[1] "Input" gives "hello world"; this relies on arg starting with
		// words[1].
		string text = arg.Substring(words[1].Length).Trim();
		GameObject go = Lookup(words[1]);
		if (go == null)
		{
			Host.Current.Print("no object: " + words[1]);
		}
		else if (go.GetComponents<UIInput>().Length == 0)
		{
			Host.Current.Print("no input: " + words[1]);
		}
		else
		{
			// Only the first UIInput on the object receives the text.
			go.GetComponents<UIInput>()[0].value = text;
			Host.Current.Frames(1);
		}
		return true;
	}

	/// <summary>
	/// Can be called when no server runs; nulling the field keeps a later call from stopping the
	/// same server twice.
	/// </summary>
	static void StopRewards()
	{
		if (exchangeServer != null)
		{
			exchangeServer.Stop();
			exchangeServer = null;
		}
	}
}
