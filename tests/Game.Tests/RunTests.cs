/*
 * Drives the main scene through running and jumping over a course built ahead, drag speed changes,
 * the speed step, traps, items and rivals. It also checks the end type of each death, the
 * commentary, pause, and the XML record of the best distance. Each test enters through Run, reads
 * state from the GameController, StageGenerator and Player components, and steps the engine with
 * frames and host commands between checks.
 */
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

public class RunTests : TestBase
{
	/// <summary>
	/// Both properties look their object up anew on each access, so they still find it after a
	/// scene load.
	/// </summary>
	static GameConroller Game => Get<GameConroller>("GameController");
	static StageGenerator Stage => Get<StageGenerator>("StageGenerator");

	[Fact]
	public void TheRunnerRunsOverACourseBuiltAheadAndJumps()
	{
		Run();
		Host.Frames(120);
		Assert.True(Runner.z > 10f);
		Assert.True(Game.distance > 50);
		Assert.Equal(Game.distance + "m", Label("DistanceLabel"));
		// Stage and Hole tiles together must reach more than four units ahead of the runner, while
		// their count stays within the 30 + 48 + 2 bound.
		var tiles = Engine.Objects.Where(g => g.tag == "Stage" || g.tag == "Hole").Select(g => g.transform.position.z).ToArray();
		Assert.True(tiles.Max() > Runner.z + 4f);
		Assert.True(tiles.Length <= 30 + 48 + 2);

		// A second press while in the air lifts the runner higher, so two jumps are counted.
		Play("key space\nframes 8");
		float single = Runner.y;
		Assert.True(single > 0f);
		Play("key space\nframes 8");
		Assert.True(Runner.y > single);
		Assert.Equal(2, Get<PlayerController>("Player").countJump);
	}

	[Fact]
	public void DraggingSpeedsUpOrSlowsDownAndSlidesTheCamera()
	{
		Run();
		Host.Frames(30);
		float normal = Game.timePlayer;
		// A forward drag of 150 raises timePlayer and sets the camera direction to 1. After 60
		// frames the speed is back to normal, and a backward drag lowers it and sets the direction
		// to -1.
		Host.Drag(150);
		Assert.True(Game.timePlayer > normal);
		Assert.Equal(1, Get<CameraController>("Main Camera").cameraDirection);
		Host.Frames(60);
		Assert.Equal(normal, Game.timePlayer);
		Host.Drag(-150);
		Assert.True(Game.timePlayer < normal);
		Assert.Equal(-1, Get<CameraController>("Main Camera").cameraDirection);
	}

	[Fact]
	public void TheSpeedStepsUpEveryIntervalMeter()
	{
		Run();
		float start = Game.timePlayer;
		// 1030 frames pass the 500-metre interval once, giving one step of 0.001; the comparison
		// uses five decimal places to absorb float error.
		Host.Frames(1030);
		Assert.True(Game.distance > 500);
		Assert.Equal(start + 0.001f, Game.timePlayer, 5);
	}

	[Fact]
	public void SpringsWaterFansAndBridgesActOnTheRunner()
	{
		Run();
		Host.Frames(30);
		// Each trap is triggered by a host command naming its object, and the sound it starts is
		// checked by clip name.
		Play("enter Spring\nframes 10");
		Assert.True(Playing("spring"));
		Assert.True(Runner.y > 1f);
		Host.Frames(120);
		Play("stay Fan\nframes 1");
		Assert.True(Runner.y > 0f);
		Play("exit Fan\nstay Water\nstay Bridge");
		Assert.True(Playing("water") && Playing("bridge"));
		Play("exit Water\nexit Bridge");
		Assert.False(Playing("water") || Playing("bridge"));

		// The prefab at index 4 of trapTips is used as a bridge and the one at index 2 as a fan;
		// touching the bridge pushes its rigidbody forward faster than 50.
		var bridge = (GameObject)UnityEngine.Object.Instantiate(Stage.trapTips[4]);
		Host.Touch("OnTriggerEnter", "Player", bridge.name);
		Assert.True(bridge.GetComponent<Rigidbody>().velocity.z > 50f);
		var fan = (GameObject)UnityEngine.Object.Instantiate(Stage.trapTips[2]);
		Host.Frames(1);
		// A fan made after isSoundOffSE is set to 1 stays silent, while the one made before it
		// plays.
		PlayerPrefs.SetInt("isSoundOffSE", 1);
		var quietFan = (GameObject)UnityEngine.Object.Instantiate(Stage.trapTips[2]);
		Host.Frames(1);
		Assert.True(fan.GetComponent<AudioSource>().isPlaying);
		Assert.False(quietFan.GetComponent<AudioSource>().isPlaying);
	}

	[Fact]
	public void TickedItemsAreUsedUpFreeOnesFirstAndItemOneMakesTheRunnerBig()
	{
		// Item 1 has no free ones, so its use takes a bought one (3 to 2); item 2 has one free
		// item, which is used first and leaves both bought ones.
		PlayerPrefs.SetInt("ITEM_HAVE_FREE1", 0);
		PlayerPrefs.SetInt("ITEM_HAVE1", 3);
		PlayerPrefs.SetInt("ITEM_HAVE2", 2);
		PlayerPrefs.SetString("LoginDate", System.DateTime.Now.ToString("yyyyMMdd"));
		PlayerPrefs.SetInt("ITEM_HAVE_FREE2", 1);
		Title();
		Play("click Items ClickItem1\nclick Items ClickItem2\nclick Title OnStartButtonClicked\nframes 25");
		Assert.Equal((2, 0), (PlayerPrefs.GetInt("ITEM_HAVE1"), PlayerPrefs.GetInt("ITEM_HAVE_FREE1")));
		Assert.Equal((2, 0), (PlayerPrefs.GetInt("ITEM_HAVE2"), PlayerPrefs.GetInt("ITEM_HAVE_FREE2")));
		// With item one in use, the runner's x scale is 0.5.
		Assert.Equal(0.5f, Object("Player").transform.localScale.x);

		// With both items in use, three presses in a row count as three jumps, one more than in
		// the first test.
		Play("frames 30\nkey space\nframes 5\nkey space\nframes 5\nkey space\nframes 1");
		Assert.Equal(3, Get<PlayerController>("Player").countJump);
	}

	/// <summary>Runs until a rival is out: the newest.</summary>
	static GameObject Rival()
	{
		// Steps at most 3000 frames waiting for enemyAppear, then ten more, and returns the last
		// clone, so a second call finds the newer rival.
		for (int i = 0; i < 3000 && !Stage.enemyAppear; i++) Engine.Step();
		Host.Frames(10);
		return Engine.Objects.Last(g => g.name == "Enemy(Clone)");
	}

	[Fact]
	public void RivalsAppearBehindChaseJumpAtHolesAndDieAtTheEndOrAWall()
	{
		Run();
		var rival = Rival();
		Assert.True(Stage.enemyAppear);
		// A rival starts behind the runner and then gains on it.
		Assert.True(rival.transform.position.z < Runner.z);
		float z = rival.transform.position.z;
		Host.Frames(60);
		Assert.True(rival.transform.position.z > z);

		// The hole sensor makes the rival jump; reaching the stage end kills it and clears
		// enemyAppear, so another rival can appear.
		Play("enter Hole RivalSensor\nframes 3");
		Assert.True(rival.transform.position.y > 0f);
		Play("enter StageEnd Enemy(Clone)");
		Assert.True(rival.GetComponent<EnemyController>().IsDead() && Playing("dead1"));
		Assert.False(Stage.enemyAppear);

		var second = Rival();
		// The rival's touch followed by a wall hit leaves both the runner and the rival dead.
		Play("enter Player RivalTouch\nhit Wall Enemy(Clone)");
		Assert.True(Get<PlayerController>("Player").IsDead());
		Assert.True(second.GetComponent<EnemyController>().IsDead());
	}

	[Theory]
	[InlineData(0, true, false)]
	[InlineData(1, false, true)]
	public void TheRivalsTouchKillsTheRunnerUnlessItemOneIsInUse(int item, bool runnerDies, bool rivalDies)
	{
		Run();
		// With item one in use, the touch kills the rival instead of the runner.
		PlayerPrefs.SetInt("ITEM_USE1", item);
		var rival = Rival();
		Host.Touch("OnTriggerEnter", "Player", "RivalTouch");
		Assert.Equal(runnerDies, Get<PlayerController>("Player").IsDead());
		Assert.Equal(rivalDies, rival.GetComponent<EnemyController>().IsDead());
	}

	[Fact]
	public void GameOverSavesTheDistancesSendsTheScoresAndShowsTheResult()
	{
		// TotalDistance starts at 1000, so the sum 1000 + distance can be checked both in
		// PlayerPrefs and in the Score2 ranking.
		PlayerPrefs.SetInt("TotalDistance", 1000);
		Run();
		Host.Frames(200);
		var camera = Object("Main Camera").transform;
		Play("hit Wall");
		int distance = Game.distance;
		Assert.Equal(1, PlayerPrefs.GetInt("EndType"));
		Assert.Equal(distance, PlayerPrefs.GetInt("Distance"));
		Assert.Equal(distance, PlayerPrefs.GetInt("PresentDistance"));
		Assert.Equal(1000 + distance, PlayerPrefs.GetInt("TotalDistance"));
		float z = camera.position.z;
		// After death the camera keeps moving forward during the 61 frames before the result
		// shows.
		Host.Frames(61);
		Assert.True(camera.position.z > z);
		Assert.True(Shown("ResultPanel"));
		Assert.Equal(1, RankingManager.Instance.MyRankList[RankingManager.RankingType.Score2]);
		Assert.Contains("1 鈴木 " + (1000 + distance), Printed(RankingManager.Instance.ShowRanking));
	}

	/// <summary>
	/// End type 1 is a wall hit, 2 is the stage end, and 3 is either death while a rival is out.
	/// </summary>
	[Theory]
	[InlineData("hit Wall", false, 1)]
	[InlineData("enter StageEnd", false, 2)]
	[InlineData("hit Wall", true, 3)]
	[InlineData("enter StageEnd", true, 3)]
	public void EachDeathHasItsEndType(string death, bool rivalOut, int endType)
	{
		Run();
		if (rivalOut) Rival();
		Play(death);
		Assert.Equal(endType, PlayerPrefs.GetInt("EndType"));
		Assert.True(Get<PlayerController>("Player").IsDead());
	}

	[Fact]
	public void EachRunsCommentaryStartsWithTheNamesFromTheSettings()
	{
		Run();
		// The names are changed on the settings panel between two runs, so the second run's
		// commentary must use them.
		Play("click GameController OnHome\nframes 1\nclick Title ClickSettingOn\ntype PlayerNameField 山田\ntype BroadNameField 伊藤\n" +
			"click SettingPanel OnClickButton\nclick Title OnStartButtonClicked\nframes 25");
		Host.Frames(190);
		// After 190 frames the first line is one of two openings; 180 frames later the next line
		// names either the announcer or the player.
		Assert.Contains(Label("Broadcast1"), new[] { "さあ、レースが始まりました！", "各選手、一斉にスタート！" });
		Host.Frames(180);
		Assert.Contains(Label("Broadcast1"), new[] { "実況は私、伊藤がお送りします。", "山田選手、好調な滑り出しです。" });
	}

	[Fact]
	public void PauseStopsTimeAndResumeRestoresTheSpeeds()
	{
		Run();
		Host.Frames(30);
		float speed = Game.timePlayer;
		// The app pause and resume commands leave the resume panel shown, with time and both
		// speeds at zero; only OnResume restores them.
		Play("pause\nresume");
		Assert.True(Shown("ResumePanel"));
		Assert.Equal((0f, 0f, 0f), (Time.timeScale, Game.timePlayer, Game.timeEnemy));
		float z = Runner.z;
		Host.Frames(30);
		Assert.Equal(z, Runner.z);
		Play("click GameController OnResume");
		Assert.Equal((1f, speed, speed), (Time.timeScale, Game.timePlayer, Game.timeEnemy));
		Assert.False(Shown("ResumePanel"));
		// From the paused state, OnHome leads back to the title.
		Play("pause\nresume\nclick GameController OnHome\nframes 1");
		Assert.Equal("Title", Engine.SceneName);
	}

	[Fact]
	public void TheXmlRecordKeepsTheBetterDistance()
	{
		Run();
		string file = Path.Combine(dataPath, "saveData.xml");
		// A fresh run already has saveData.xml holding distance 0.
		Assert.Contains("<distance>0</distance>", File.ReadAllText(file));
		Assert.Equal("0m", Label("RecordLabel"));
		Host.Frames(300);
		Play("hit Wall");
		int record = Stage.distance;
		Assert.True(record > 0);
		Assert.Contains($"<distance>{record}</distance>", File.ReadAllText(file));

		var save = Get<SaveController>("SaveController");
		// SaveData keeps the better distance: one less than the record leaves it unchanged, while
		// one more replaces it and updates RecordLabel.
		Stage.distance = record - 1;
		save.SaveData();
		Assert.Equal(record, save.LoadData());
		Stage.distance = record + 1;
		save.SaveData();
		Assert.Equal(record + 1, save.LoadData());
		Assert.Equal(record + 1 + "m", Label("RecordLabel"));
	}
}
