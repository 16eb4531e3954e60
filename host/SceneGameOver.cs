// The scene's part for area G (game over pages, achievements): objects, scripts, tags and colliders the scene and prefabs held.
using UnityEngine;

public static partial class Scene
{
	/// <summary>Objects under Pages/Page7GameOver: path, active at start.</summary>
	static readonly string[][] gameOverTable =
	{
		new[] { "again", "0" },
		new[] { "again/hintInfo/SaveMe/Star", "1" },
		new[] { "again/hintInfo/BtnSkip/Background_EN", "0" },
		new[] { "again/hintInfo/hintTitle/Title_EN", "0" },
		new[] { "failed", "0" },
		new[] { "failed/hintInfo/hintTitle/Title_EN", "0" },
		new[] { "success", "0" },
		new[] { "success/hintBg", "0" },
		new[] { "success/hintBg/infoRightBg", "0" },
		new[] { "success/Star", "0" },
		new[] { "success/hintInfo/BtnFinish", "0" },
		new[] { "success/hintInfo/BtnShare", "0" },
		new[] { "success/hintInfo/ShareLiBao", "0" },
		new[] { "success/hintInfo/hintTitle/Title3_EN", "0" },
		new[] { "success/hintInfo/boxAward/box1", "0" },
		new[] { "success/hintInfo/boxAward/box2", "0" },
		new[] { "success/hintInfo/boxAward/box3", "0" },
		new[] { "ScoreRanking", "0" },
		new[] { "ScoreRanking/ScoreRankingBg/RankingShow/RankingDesc/RankingTxt1_EN", "0" },
		new[] { "ScoreRanking/ScoreRankingBg/RankingShow/RankingDesc/RankingTxt2_EN", "0" },
		new[] { "TestDrive", "0" },
		new[] { "Achievement", "0" },
	};

	/// <summary>Labels the game-over panels show: path under Page7GameOver.</summary>
	static readonly string[] gameOverLabels =
	{
		"again/hintInfo/SaveMe/lbzh", "again/hintInfo/lbInfoShow/Label",
		"failed/hintBg/lbInfoShow/goldCount", "failed/hintBg/lbInfoShow/goldAward", "failed/hintBg/lbInfoShow/goldSum",
		"failed/hintInfo/lbHint", "failed/hintInfo/lbInfoShow/hint",
		"success/hintBg/lbInfoShow/goldSkill", "success/hintBg/lbInfoShow/goldCount", "success/hintBg/lbInfoShow/goldAward",
		"success/hintBg/lbInfoShow/goldSum", "success/hintInfo/ShareLiBao/lbPanel/lbCount",
		"success/hintInfo/boxAward/box1/Label", "success/hintInfo/boxAward/box2/Label", "success/hintInfo/boxAward/box3/Label",
		"ScoreRanking/ScoreRankingBg/RankingShow/RankingDown/ScoreLabel", "ScoreRanking/ScoreRankingBg/RankingShow/RankingUp/ScoreLabel",
		"TestDrive/DriveMoto/TitleName", "Achievement/Label",
	};

	/// <summary>
	/// Sets up Page7GameOver and Page13Achievement. First it sets each panel's starting active
	/// state and resolves its labels, sprites and widgets. Then it attaches the game-over scripts
	/// and points their inspector fields at children. Each Attach must come before that object's
	/// SetField calls: SetField searches the scripts already on the object and throws
	/// ArgumentException if none of them has the field.
	/// </summary>
	static void BuildGameOver()
	{
		Transform over = Pages.FindChild("Page7GameOver");
		// A row is active only if its flag is exactly "1"; any other text leaves the object
		// inactive. SaveMe/Star starts active, but its ancestor "again" starts inactive. So the
		// star shows only once "again" is turned on.
		foreach (string[] row in gameOverTable)
		{
			over.FindChild(row[0]).gameObject.SetActive(row[1] == "1");
		}
		// Each listed path is resolved and its UILabel fetched before any game-over script is
		// attached further down.
		foreach (string path in gameOverLabels)
		{
			over.FindChild(path).GetComponent<UILabel>();
		}
		over.FindChild("gameBg").GetComponent<UISprite>();
		over.FindChild("again/hintInfo/SaveMe").GetComponent<UISprite>();
		over.FindChild("success/hintInfo/ShareLiBao/lbPanel/Sprite").GetComponent<UISprite>();
		// The win cup's sprite is watched by SpriteReport. It prints the sprite name on a frame
		// where the name has changed while the cup is active.
		over.FindChild("success/hintInfo/hintTitle/Title1").gameObject.AddComponent<SpriteReport>();
		// infoRightBg starts inactive (see gameOverTable). NewRecordReport therefore prints each
		// time the game turns that background on.
		over.FindChild("success/hintBg/infoRightBg").gameObject.AddComponent<NewRecordReport>();
		// box1 to box3 each need an Animator and a UIPlaySound. Each box starts inactive.
		for (int i = 1; i <= 3; i++)
		{
			Transform box = over.FindChild("success/hintInfo/boxAward/box" + i);
			box.GetComponent<Animator>();
			box.GetComponent<UIPlaySound>();
		}
		// Girl1 to Girl5 start hidden in both the achievement message and the test-drive panel.
		for (int i = 1; i <= 5; i++)
		{
			over.FindChild("Achievement/Message/Girls/Girl" + i).gameObject.SetActive(false);
			over.FindChild("TestDrive/DriveMoto/Girls/Girl" + i).gameObject.SetActive(false);
		}
		foreach (string path in new[] { "TestDrive/DriveMoto/DriveDesc", "TestDrive/DriveMoto/TestDriveBtn/Label" })
		{
			over.FindChild(path).GetComponent<UILabel>();
			over.FindChild(path).GetComponent<UILocalize>();
		}

		Transform success = over.FindChild("success");
		// Attach must run first: the SetField calls below look for the panBG, star and btnFinish
		// fields on the scripts already attached here.
		Attach(success.gameObject, "GameOverSuccess");
		SetField(success, "panBG", success.FindChild("hintBg").gameObject);
		SetField(success, "star", success.FindChild("Star").gameObject);
		SetField(success, "btnFinish", success.FindChild("hintInfo/BtnFinish").gameObject);

		Transform failed = over.FindChild("failed");
		// The failed panel's labels are the same goldCount, goldAward and goldSum labels resolved
		// in the gameOverLabels loop.
		Attach(failed.gameObject, "GameOverFaild");
		SetField(failed, "btnAgain", failed.FindChild("hintInfo/BtnAgain").gameObject);
		SetField(failed, "lbHint", failed.FindChild("hintInfo/lbHint").GetComponent<UILabel>());
		SetField(failed, "lbCount", failed.FindChild("hintBg/lbInfoShow/goldCount").GetComponent<UILabel>());
		SetField(failed, "lbAward", failed.FindChild("hintBg/lbInfoShow/goldAward").GetComponent<UILabel>());
		SetField(failed, "lbSum", failed.FindChild("hintBg/lbInfoShow/goldSum").GetComponent<UILabel>());

		// On the save-me script, roraBg points at the SaveMe object itself. btnSaveMe and btnSkip
		// are its siblings under again/hintInfo.
		Transform saveMe = over.FindChild("again/hintInfo/SaveMe");
		Attach(saveMe.gameObject, "GameOverSaveMe");
		SetField(saveMe, "star", saveMe.FindChild("Star").gameObject);
		SetField(saveMe, "roraBg", saveMe.gameObject);
		SetField(saveMe, "btnSaveMe", over.FindChild("again/hintInfo/BtnSaveMe").gameObject);
		SetField(saveMe, "btnSkip", over.FindChild("again/hintInfo/BtnSkip").gameObject);

		// The ranking panel's path comes from GameControl.scoreRankingPanel. That value must name
		// a child of Page7GameOver for the script to be attached.
		Attach(over.FindChild(GameControl.scoreRankingPanel).gameObject, "GameOverScoreRanking");
		Attach(over.FindChild("TestDrive").gameObject, "GameOverTestDrive");
		Attach(over.FindChild("Achievement").gameObject, "Page7Achievement");

		Transform achievements = Pages.FindChild("Page13Achievement");
		achievements.FindChild("Msg/Label").GetComponent<UILabel>();
		// The achievement grid is fixed at 21 items, Item0 through Item20. Each gets five labels,
		// a reward icon and a button, and its HasReceivedSprite starts hidden.
		for (int i = 0; i < 21; i++)
		{
			Transform item = achievements.FindChild("Grid/Item" + i);
			foreach (string label in new[] { "Title", "Desc", "Progress", "Reward", "Button/Label" })
			{
				item.FindChild(label).GetComponent<UILabel>();
			}
			item.FindChild("Reward/Icon").GetComponent<UISprite>();
			item.FindChild("Button").GetComponent<UIButton>();
			item.FindChild("HasReceivedSprite").gameObject.SetActive(false);
		}
	}
}

/// <summary>A picture the panel shows (the win cup): prints its sprite when it changes while shown.</summary>
public class SpriteReport : MonoBehaviour
{
	/// <summary>
	/// Starts as null, so the first frame with a non-null sprite name always prints.
	/// </summary>
	string shown;

	/// <summary>
	/// Update runs only while the object is active. A sprite change made while hidden is printed on
	/// the first frame after it is shown again.
	/// </summary>
	void Update()
	{
		string name = GetComponent<UISprite>().spriteName;
		if (name != shown)
		{
			shown = name;
			Host.Current.Print("sprite: " + gameObject.name + " " + name);
		}
	}
}

/// <summary>The win panel's new-record mark: prints when it shows.</summary>
public class NewRecordReport : MonoBehaviour
{
	/// <summary>
	/// Runs on every activation, so the mark prints once each time the win panel reveals it.
	/// </summary>
	void OnEnable()
	{
		Host.Current.Print("mark: new record");
	}
}
