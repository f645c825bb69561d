/*
 * Checks the result screen after a death. It covers the labels, screenshot and interview line
 * shown at once, the buttons that appear later, the award for each distance range, and the share
 * text.
 */
using System.IO;
using UnityEngine;
using Xunit;

public class ResultTests : TestBase
{
	static void Die()
	{
		Run();
		Host.Frames(200);
		Play("hit Wall");
	}

	[Fact]
	public void TheResultShowsDistanceAwardInterviewRankAndButtonsLater()
	{
		PlayerPrefs.SetInt("FirstPlay", 0);
		Die();
		// Twenty frames after death the panel is up but the buttons are not; 45 more frames bring
		// them in.
		Host.Frames(20);
		int distance = PlayerPrefs.GetInt("PresentDistance");
		Assert.True(Shown("ResultPanel"));
		Assert.Equal(distance + "m", Label("ResultDistanceLabel"));
		Assert.Equal(("はじめの一歩", "賞"), (Label("AwardLabel1"), Label("AwardLabel2")));
		Assert.Equal("鈴木殿", Label("PlayerNameLabel"));
		Assert.False(Shown("RetryButton"));
		Assert.True(File.Exists(Path.Combine(dataPath, "screenShot.png")));
		// The first broadcast line uses the default announcer and player names, since this test
		// saved no names.
		Assert.Equal("ここで田中が鈴木選手にインタビューです。", Get<BroadCastController>("Broadcast").broadcastList[0]);
		Host.Frames(45);
		Assert.True(Shown("RetryButton") && Shown("TitleButton") && Shown("ShareButton"));
		Assert.Equal("1 位", Label("ResultRankLabel"));

		Play("click Result OnShowItemPannel");
		Assert.True(Shown("ResultItemPanel"));
		Assert.False(Shown("ResultPanel"));
		Play("click Result OnClosedItemPannel");
		Assert.True(Shown("ResultPanel"));
		Play("click Result OnStartButtonClicked\nframes 20");
		Assert.Equal("Main", Engine.SceneName);
		Assert.False(Shown("ResultPanel"));
	}

	[Fact]
	public void TheTitleButtonGoesBackToTheTitle()
	{
		Die();
		Play("frames 60\nclick Result OnTitleButtonClicked\nframes 2");
		Assert.Equal("Title", Engine.SceneName);
		Assert.Equal(PlayerPrefs.GetInt("Distance") + "m", Label("BestLabel"));
	}

	/// <summary>
	/// The cases 500 and 501 show that the boundary between the first two awards lies between them;
	/// the other cases take the first value past each step.
	/// </summary>
	[Theory]
	[InlineData(0, "はじめの一歩")]
	[InlineData(500, "はじめの一歩")]
	[InlineData(501, "かけだしランナー")]
	[InlineData(1001, "1000m突破")]
	[InlineData(2001, "健脚")]
	[InlineData(3001, "韋駄天")]
	[InlineData(4001, "疾風")]
	[InlineData(5001, "伝説のランナー")]
	[InlineData(10001, "殿堂入り")]
	public void EachDistanceBracketHasItsAward(int distance, string award)
	{
		Run();
		PlayerPrefs.SetInt("PresentDistance", distance);
		// ShowAd is called directly, so the award is filled in from PresentDistance without a real
		// death.
		Get<ResultController>("Result").ShowAd();
		Assert.Equal(award, Label("AwardLabel1"));
		Assert.StartsWith(award, PlayerPrefs.GetString("RewordTxt"));
	}

	[Fact]
	public void ShareSendsTheDistanceAwardLinkAndScreenshot()
	{
		Die();
		Host.Frames(70);
		string shared = Play("click ShareButton OnPushShare\nframes 1");
		// The shared text is built from PresentDistance and the award, and the screenshot path
		// follows after the link.
		Assert.Contains("share: " + PlayerPrefs.GetInt("PresentDistance") + "m 達成！「はじめの一歩賞」表彰をもらった！", shared);
		Assert.Contains("| http://goo.gl/murXJ4 | " + Path.Combine(dataPath, "screenShot.png"), shared);
	}
}
