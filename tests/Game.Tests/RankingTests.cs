/*
 * Tests the ranking service: a fresh manager has no rank, and a sent score gets its rank only
 * after some frames. Accounts stay separate per device data folder, and a renamed account shows
 * under its new name. TestBase sets the ranking file once per test, so devices switched with
 * Device share one ranking.
 */
using System.IO;
using UnityEngine;
using Xunit;

public class RankingTests : TestBase
{
	/// <summary>
	/// The test relies on adding the component to a new object to set RankingManager.Instance,
	/// which is returned.
	/// </summary>
	static RankingManager NewManager()
	{
		var go = new GameObject("RankingManager");
		go.AddComponent<RankingManager>();
		return RankingManager.Instance;
	}

	[Fact]
	public void SendingZeroAfterSignUpRanksFirstAndStoresScore1Txt()
	{
		var ranking = NewManager();
		Assert.Equal(-1, ranking.MyRankList[RankingManager.RankingType.Score1]);
		Assert.Equal(-1, ranking.MyRankList[RankingManager.RankingType.Score2]);

		ranking.SignUp("鈴木");
		ranking.SendRanking(RankingManager.RankingType.Score1, 0);
		// Right after sending, the rank is still -1; it becomes 1 only after 61 engine steps.
		Assert.Equal(-1, ranking.MyRankList[RankingManager.RankingType.Score1]);
		for (int i = 0; i < 61; i++) Engine.Step();

		Assert.Equal(1, ranking.MyRankList[RankingManager.RankingType.Score1]);
		Assert.Equal(1, PlayerPrefs.GetInt("Score1Txt"));
		Assert.Equal(-1, ranking.MyRankList[RankingManager.RankingType.Score2]);
	}

	/// <summary>Title, a run of about METRES, the result with its rank.</summary>
	static string RunAbout(int metres)
	{
		Title();
		// The frame count grows by two per metre, then a wall hit ends the run and 65 frames let
		// the result show.
		return Play($"frames 61\nclick Title OnStartButtonClicked\nframes {25 + metres * 2}\nhit Wall\nframes 65");
	}

	[Fact]
	public void EveryDeviceKeepsItsOwnAccountOnTheSharedRanking()
	{
		RunAbout(300);
		// The second device gets its own folder and name, and its shorter run ranks second behind
		// the first device's run.
		Device(Path.Combine(dataPath, "b"));
		PlayerPrefs.SetString("playerName", "山田");
		string shown = RunAbout(100);
		Assert.Contains("\n  RankLabel: 2 位", shown);
		Assert.Contains("ResultRankLabel: 2 位", shown);

		Device(dataPath);
		Title();
		Host.Frames(61);
		Assert.Equal("1 位", Label("RankLabel"));
		// Back on the first device, its own account is still ranked first.
		Assert.Matches(@"ranking Score1:\n  1 鈴木 \d{3}\n  2 山田 \d{2,3}\nranking Score2:", Play("click Title ShowPresentRank"));
	}

	[Fact]
	public void NewNameShowsInTheGlobalRanking()
	{
		var ranking = NewManager();
		ranking.SignUp("鈴木");
		ranking.SendRanking(RankingManager.RankingType.Score1, 120);
		ranking.ChangeName("山田");

		string shown = Printed(ranking.ShowRanking);

		Assert.Contains("1 山田 120", shown);
		Assert.DoesNotContain("鈴木", shown);
	}
}
