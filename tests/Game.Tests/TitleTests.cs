/*
 * Checks the splash and the title screen: the splash sound and fade, the best distance label, the
 * daily login bonus, and the rank shown once the ranking answers. It also covers the panels and
 * their ads, and the settings panel with its names, sound options and length limits. Most tests
 * put values in PlayerPrefs, load the title and step frames before checking labels, sounds and
 * saved preferences.
 */
using System;
using System.IO;
using UnityEngine;
using Xunit;

public class TitleTests : TestBase
{
	[Fact]
	public void SplashFadesInPlaysItsSoundAndLoadsTheTitle()
	{
		// With isSoundOff set, the splash sound still plays, but at volume 0.
		PlayerPrefs.SetInt("isSoundOff", 1);
		Host.Start();
		Host.Frames(60);
		Assert.True(Playing("splash"));
		Assert.Equal(0f, Get<AudioSource>("Splash").volume);
		Assert.True(Get<UnityEngine.UI.Image>("Splash").color.a >= 1f);
		// The splash sets FirstPlay to 1, and the title follows within 220 frames in all.
		Assert.Equal(1, PlayerPrefs.GetInt("FirstPlay"));
		Host.Frames(160);
		Assert.Equal("Title", Engine.SceneName);
		Assert.True(ADGUnitySDK3.Initialised);
	}

	[Fact]
	public void TitleShowsBestGivesTheBonusRanksAndStarts()
	{
		PlayerPrefs.SetInt("Distance", 1234);
		Title();
		// The best distance is shown with a thousands separator.
		Assert.Equal("1,234m", Label("BestLabel"));
		Assert.True(Shown("LoginPanel"));
		// The first title load of the day gives one free item of each kind.
		Assert.Equal(1, PlayerPrefs.GetInt("ITEM_HAVE_FREE1"));
		Assert.Equal(1, PlayerPrefs.GetInt("ITEM_HAVE_FREE2"));
		// Until 61 frames have run, the rank label shows a waiting text, and after that the rank.
		Assert.Equal("通信中...", Label("RankLabel"));
		Host.Frames(61);
		Assert.Equal("1 位", Label("RankLabel"));
		Assert.True(Playing("bgm"));

		// The start button plays its sound at once, but the scene changes only after 15 frames and
		// before 20.
		Host.Click("Title", "OnStartButtonClicked");
		Assert.True(Playing("start"));
		Host.Frames(15);
		Assert.Equal("Title", Engine.SceneName);
		Host.Frames(5);
		Assert.Equal("Main", Engine.SceneName);
	}

	[Fact]
	public void NoRecordYet()
	{
		Title();
		Assert.Equal("記録なし", Label("BestLabel"));
	}

	[Fact]
	public void LoginBonusStopsAtFiveAndComesOnceADay()
	{
		// Free item 1 stays capped at 5 while item 2 goes from 2 to 3; a second load on the same
		// day adds nothing and skips the login panel.
		PlayerPrefs.SetInt("ITEM_HAVE_FREE1", 5);
		PlayerPrefs.SetInt("ITEM_HAVE_FREE2", 2);
		Title();
		Assert.Equal(5, PlayerPrefs.GetInt("ITEM_HAVE_FREE1"));
		Assert.Equal(3, PlayerPrefs.GetInt("ITEM_HAVE_FREE2"));

		Engine.LoadScene("Title");
		Host.Frames(1);
		Assert.Equal(3, PlayerPrefs.GetInt("ITEM_HAVE_FREE2"));
		Assert.False(Shown("LoginPanel"));
	}

	[Fact]
	public void PanelsOpenAndCloseWithTheAds()
	{
		Title();
		foreach (var (panel, on, off) in new[] { ("RankPanel", "ClickRankOn", "ClickRankOff"), ("RegPanel", "ClickRegOn", "ClickRegOff"),
			("ShopPanel", "ClickShopOn", "ClickShopOff"), ("ItemPanel", "ClickItemOn", "ClickItemOff") })
		{
			Host.Click("Title", on);
			Assert.True(Shown(panel));
			// Opening any panel except the ranking one hides every ad, and after the panels close
			// the first ad is shown.
			if (panel != "RankPanel") Assert.False(ADGUnitySDK.Shown || ADGUnitySDK2.Shown || ADGUnitySDK3.Shown);
			Host.Click("Title", off);
			Assert.False(Shown(panel));
		}
		Assert.True(ADGUnitySDK.Shown);
		Host.Click("Title", "ClickLoginOff");
		Assert.False(Shown("LoginPanel"));
		Host.Click("Title", "ClickSettingOn");
		Assert.True(Shown("SettingPanel"));
		Host.Frames(61);
		// With no name saved, the default player is listed first with score 0.
		Assert.Contains("ranking Score1:\n  1 鈴木 0", Play("click Title ShowPresentRank"));
	}

	[Fact]
	public void SettingsSaveTheNamesAndTheSound()
	{
		Title();
		string shown = Play("click Title ClickSettingOn\nslide SeSlider 0\nclick SettingPanel OnClickSoundSE\ntype PlayerNameField 山田\n" +
			"type EnemyNameField 高橋\ntype BroadNameField 伊藤\nslide BgmSlider 0\nclick SettingPanel OnClickSound\n" +
			"click SoundButton OnClickBtn\nclick SettingPanel OnClickButton\nframes 61");
		// The printed output shows the name fields still holding the default names when the panel
		// opens.
		Assert.Contains("  PlayerNameField: 鈴木\n  EnemyNameField: 佐藤\n", shown);
		Assert.Equal(("山田", "高橋", "伊藤"), (PlayerPrefs.GetString("playerName"), PlayerPrefs.GetString("enemyName"), PlayerPrefs.GetString("broadName")));
		// Sliding both sliders to 0 and toggling sound stores both sound-off flags as 1, stops the
		// BGM and switches the button sprite.
		Assert.Equal((1, 1), (PlayerPrefs.GetInt("isSoundOff"), PlayerPrefs.GetInt("isSoundOffSE")));
		Assert.False(Playing("bgm"));
		Assert.Equal("sound_off", Get<UnityEngine.UI.Image>("SoundButton").sprite.name);
		Assert.False(Shown("SettingPanel"));
		Assert.Contains("山田 0", Play("click Title ShowPresentRank"));
	}

	/// <summary>
	/// The player and enemy names are refused at 11 characters, and the announcer name already at
	/// 6; nothing is saved and the panel stays open.
	/// </summary>
	[Theory]
	[InlineData("PlayerNameField", "PlayerNameCaption", "playerName", "12345678901")]
	[InlineData("EnemyNameField", "EnemyNameCaption", "enemyName", "12345678901")]
	[InlineData("BroadNameField", "BroadNameCaption", "broadName", "123456")]
	public void ANameTooLongTurnsItsLabelRedAndKeepsThePanelOpen(string field, string caption, string key, string name)
	{
		Title();
		Play($"click Title ClickSettingOn\nframes 1\ntype {field} {name}\nclick SettingPanel OnClickButton");
		Assert.Equal("10文字以下に入力してください。", Label("ExplainLabel"));
		Assert.Equal(new Color(255, 0, 0), Get<UnityEngine.UI.Text>(caption).color);
		Assert.True(Shown("SettingPanel"));
		Assert.Equal("", PlayerPrefs.GetString(key));
	}
}
