// The scene's part for area I (championship, ranking): objects, scripts, tags and colliders the scene and prefabs held.
using UnityEngine;

public static partial class Scene
{
	/// <summary>Championship windows and result panels (path from Camera/Pages, script); all start inactive.</summary>
	static readonly string[][] championshipTable =
	{
		new[] { "Page3ShowPage/Championship", "GameChampionship" },
		new[] { "Page3ShowPage/Championship/PanelShort" },
		new[] { "Page3ShowPage/Championship/PanelLong" },
		new[] { "Page3ShowPage/Championship/Win2Rename", "Rename" },
		new[] { "Page3ShowPage/Championship/Win3CompetitionSelect", "CompetitionSelect" },
		new[] { "Page3ShowPage/Championship/Win4MototJudgment", "MotoJudgment" },
		new[] { "Page3ShowPage/Championship/Win5GameCome", "GameSelectCome" },
		new[] { "Page3ShowPage/Championship/Win6ScenesSelect", "SelectScemes" },
		new[] { "Page3ShowPage/Championship/Win7UnlockScenes", "UnLockAllScenes" },
		new[] { "Page3ShowPage/Championship/Win8BeginGame", "BeginChampsGame" },
		new[] { "Page3ShowPage/Championship/TimeWaitRank", "TimeWaitRank" },
		new[] { "Page3ShowPage/Championship/RandomPlayer", "RandomPlayer" },
		new[] { "Page3ShowPage/Championship/Win9SuccessHint" },
		new[] { "Page3ShowPage/Championship/Win10FailedHint" },
		new[] { "Page3ShowPage/RankingView", "PageRankingView" },
		new[] { "ChampionshipGameOver/GameOver/CompWait", "ChampionGameWaitTime" },
		new[] { "ChampionshipGameOver/GameOver/CompSuccess", "ChampionGameSuccess" },
		new[] { "ChampionshipGameOver/GameOver/CompFailed", "ChampionGameFailed" },
	};

	/// <summary>Children the code iterates or clones, made before the scripts wake (path from Camera/Pages).</summary>
	static readonly string[] championshipChildren =
	{
		"Page3ShowPage/Championship/Win2Rename/Ico/Ico/ico{0..9}",
		"Page3ShowPage/Championship/Win9SuccessHint/SpAward/SpriteG{0..2}",
		"Page3ShowPage/Championship/Win9SuccessHint/SpAward/Sprite{0..2}",
		"Page3ShowPage/Championship/Win3CompetitionSelect/SpriteBg1",
		"Page3ShowPage/Championship/Win3CompetitionSelect/SpriteBg2",
		"Page3ShowPage/Championship/TimeWaitRank/RankShow/ScrollViewPanel/UIGrid/ItemRank0/RankIco/Ico{1..5}",
		"Page3ShowPage/Championship/TimeWaitRank/RankShow/ScrollViewPanel/UIGrid/ItemRank0/RankIco/Ico4/Label",
		"Page3ShowPage/Championship/TimeWaitRank/RankShow/ScrollViewPanel/UIGrid/ItemRank0/RankIco/Ico5/Label",
		"Page3ShowPage/Championship/TimeWaitRank/RankShow/ScrollViewPanel/UIGrid/ItemRank0/Cup/Cup{1..4}",
		"Page3ShowPage/Championship/TimeWaitRank/RankShow/ScrollViewPanel/UIGrid/ItemRank0/LbName",
		"Page3ShowPage/Championship/TimeWaitRank/RankShow/ScrollViewPanel/UIGrid/ItemRank0/LbScore",
		"Page3ShowPage/Championship/RandomPlayer/Head/Icon{0..9}",
		"Page3ShowPage/RankingView/Body/ScrollView/UIGrid/Item0/Number/Label",
		"Page3ShowPage/RankingView/Body/ScrollView/UIGrid/Item0/NumberLabel",
		"Page3ShowPage/RankingView/Body/ScrollView/UIGrid/Item0/NameLabel",
		"Page3ShowPage/RankingView/Body/ScrollView/UIGrid/Item0/ScoreLabel",
		"Page3ShowPage/RankingView/Body/ScrollView/UIGrid/Item0/Background{1..3}",
		"Page3ShowPage/RankingView/Body/ScrollView/UIGrid/Item0/CupSprite",
		"ChampionshipGameOver/GameOver/CompWait/RankShow/UIGrid/ItemRank0/RankIco/Ico{1..5}",
		"ChampionshipGameOver/GameOver/CompWait/RankShow/UIGrid/ItemRank0/RankIco/Ico4/Label",
		"ChampionshipGameOver/GameOver/CompWait/RankShow/UIGrid/ItemRank0/RankIco/Ico5/Label",
		"ChampionshipGameOver/GameOver/CompWait/RankShow/UIGrid/ItemRank0/LbName",
		"ChampionshipGameOver/GameOver/CompWait/RankShow/UIGrid/ItemRank0/LbScore",
		"ChampionshipGameOver/GameOver/CompWait/RankShow/UIGrid/ItemRank0/Head/Icon",
		"ChampionshipGameOver/GameOver/CompWait/RankShow/UIGrid/ItemRank0/Sprite",
	};

	/// <summary>Objects the scene held inactive (path from Camera/Pages).</summary>
	static readonly string[] championshipHidden =
	{
		"Page3ShowPage/Championship/Win3CompetitionSelect/SpriteBg1_EN",
		"Page3ShowPage/Championship/Win3CompetitionSelect/SpriteBg2_EN",
		"ChampionshipGameOver/CompSaveMe/btnSkip/Background_EN",
		"ChampionshipGameOver/CompSaveMe/hintInfo/Title_EN",
		"ChampionshipGameOver/GameOver",
	};

	/// <summary>
	/// Builds the championship area in three passes: it resolves every child path, then deactivates
	/// the listed objects, then hands championshipTable to Place. Every lookup here happens before
	/// Place attaches any championship script.
	/// </summary>
	static void BuildChampionship()
	{
		// A path may carry one brace range, such as Sprite{0..2}, which expands to one path per
		// number in that range.
		foreach (string path in championshipChildren)
		{
			// Only the first '{' and the first '}' are read, so a path can expand just one range.
			int open = path.IndexOf('{');
			// A path with no brace is resolved once, as written. Its result is not kept.
			if (open < 0)
			{
				Pages.FindChild(path);
				continue;
			}
			// Takes the text between the braces and splits it on "..". For "Icon{0..9}" this gives
			// ["0", "9"]. Both bounds must parse as integers, or int.Parse throws.
			string[] range = path.Substring(open + 1, path.IndexOf('}') - open - 1).Split(new[] { ".." }, System.StringSplitOptions.None);
			// The upper bound is inclusive. For ".../SpriteG{0..2}", i runs 0, 1, 2 and resolves
			// ".../SpriteG0", ".../SpriteG1" and ".../SpriteG2".
			for (int i = int.Parse(range[0]); i <= int.Parse(range[1]); i++)
			{
				// Text after the closing brace is appended unchanged. It is empty in every row of
				// the table, so the number ends each path.
				Pages.FindChild(path.Substring(0, open) + i + path.Substring(path.IndexOf('}') + 1));
			}
		}
		// These objects are turned off before Place runs. This includes
		// ChampionshipGameOver/GameOver, the parent of the three result panels that Place fills
		// with scripts.
		foreach (string path in championshipHidden)
		{
			Pages.FindChild(path).gameObject.SetActive(false);
		}
		// Place also deactivates every table row, including rows with no script such as PanelShort
		// and the two hint windows, before it attaches anything. No championship script wakes
		// until its window is shown.
		Place(championshipTable);
	}
}
