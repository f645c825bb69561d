using Beltelio.Lobi.SDK;
using UnityEngine;
using Xunit;

public class RankingTests : TestBase
{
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

		ranking.SighUp("鈴木");
		ranking.SendRanking(RankingManager.RankingType.Score1, 0);
		Assert.Equal(-1, ranking.MyRankList[RankingManager.RankingType.Score1]);
		for (int i = 0; i < 61; i++) Engine.Step();

		Assert.Equal(1, ranking.MyRankList[RankingManager.RankingType.Score1]);
		Assert.Equal(1, PlayerPrefs.GetInt("Score1Txt"));
		Assert.Equal(-1, ranking.MyRankList[RankingManager.RankingType.Score2]);
	}

	[Fact]
	public void ScoreBelowAnotherPlayersRanksSecond()
	{
		LobiService.SignUp("rival", s => { });
		LobiService.SendScore("Score2", 900, s => { });
		var ranking = NewManager();
		ranking.SighUp("鈴木");

		ranking.SendRanking(RankingManager.RankingType.Score2, 500);
		for (int i = 0; i < 61; i++) Engine.Step();

		Assert.Equal(2, ranking.MyRankList[RankingManager.RankingType.Score2]);
	}

	[Fact]
	public void NewNameShowsInTheGlobalRanking()
	{
		var ranking = NewManager();
		ranking.SighUp("鈴木");
		ranking.SendRanking(RankingManager.RankingType.Score1, 120);
		ranking.ChangeName("山田");

		string shown = Printed(ranking.ShowRanking);

		Assert.Contains("1 山田 120", shown);
		Assert.DoesNotContain("鈴木", shown);
	}
}
