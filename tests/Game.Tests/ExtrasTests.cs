/*
 * Covers the title's side features: the two tuning screens with their defaults, saving and
 * resetting, and the panel listing other games. It also checks the course the title builds ahead
 * of a running figure, and the ad, analytics and conversion reports written to standard error.
 * Each test starts from Title() and drives the screens through Play commands.
 */
using System;
using System.IO;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class ExtrasTests : TestBase
{
	[Fact]
	public void TuningScreensShowDefaultsResetAndSave()
	{
		Title();
		Assert.Equal(("1", "0.56", "18.46"), (Get<InputField>("Speed").text, Get<InputField>("PosY").text, Get<InputField>("RotX").text));
		Assert.Equal(("0.8", "500"), (Get<InputField>("StartSpeedZ").text, Get<InputField>("IntervalMeter").text));
		// After both saves the two typed values are stored, and spdZ holds the untouched default
		// of 0.8.
		Play("type PosY 2.5\nclick TestMode SaveData\ntype MaxSpeedZ 3\nclick TestMode2 SaveData");
		Assert.Equal((2.5f, 3f, 0.8f), (PlayerPrefs.GetFloat("posY"), PlayerPrefs.GetFloat("maxSpdZ"), PlayerPrefs.GetFloat("spdZ")));

		// Reloading the title shows the saved values, and ResetData puts the defaults back into
		// the fields.
		Title();
		Assert.Equal(("2.5", "3"), (Get<InputField>("PosY").text, Get<InputField>("MaxSpeedZ").text));
		Play("click TestMode ResetData\nclick TestMode2 ResetData");
		Assert.Equal(("0.56", "1.4"), (Get<InputField>("PosY").text, Get<InputField>("MaxSpeedZ").text));
	}

	[Fact]
	public void OtherGamesPanelTogglesAndOpensStorePages()
	{
		Title();
		Assert.False(Shown("OtherGamesCloseButton"));
		Play("click OtherGames OnButtonClicked");
		Assert.True(Shown("OtherGamesPanel") && Shown("OtherGamesCloseButton"));
		// While the panel is open, the button that opened it and GameButton9 are hidden.
		Assert.False(Shown("OtherGamesButton") || Shown("GameButton9"));
		Assert.StartsWith("> click OtherGames OnClickedChariDx2\nopen URL: market://details?id=", Play("click OtherGames OnClickedChariDx2"));
		Play("click OtherGames OnButtonClicked");
		Assert.False(Shown("OtherGamesPanel"));
		Assert.True(Shown("OtherGamesButton"));
	}

	[Fact]
	public void TheTitleCourseIsBuiltUnderARunnerTheCameraFollows()
	{
		Title();
		Vector3 camera = Object("Main Camera").transform.position;
		// 300 frames let the title runner move forward and the camera follow it by more than two
		// units.
		Host.Frames(300);
		var runner = Object("TitleRunner").transform.position;
		Assert.True(runner.z > 3f);
		Assert.True(Object("Main Camera").transform.position.z > camera.z + 2f);
		// At least one Stage tile must lie more than four units ahead of the runner.
		Assert.Contains(Engine.Objects, g => g.tag == "Stage" && g.transform.position.z > runner.z + 4f);
	}

	[Fact]
	public void AdsAnalyticsAndConversionAreReported()
	{
		// Standard error is redirected so the reports can be counted, and it is restored in
		// finally even if a step throws.
		var saved = Console.Error;
		var log = new StringWriter();
		Console.SetError(log);
		int conversions;
		try
		{
			Title();
			Play("click Title ClickLoginOff\npause\nresume");
			// Splitting on the conversion line gives one more piece than there are matches, so
			// subtracting one yields the count; two are expected by this point.
			conversions = log.ToString().Split("[conversion] YOUR_TRACKING_CODE YOUR_CONVERSION_TAG").Length - 1;
			Run();
		}
		finally { Console.SetError(saved); }
		Assert.Equal(2, conversions);
		Assert.Equal(("YOUR_ANDROID_LOCATION_ID_2", "BOTTOM", "YOUR_INTER_LOCATION_ID_2"), (ADGUnitySDK2.AndroidLocationID, ADGUnitySDK3.Vertical, ADGUnitySDK.AndroidInterLocationID));
		Assert.True(ADGUnitySDK2.Shown && !ADGUnitySDK.Shown && ADGUnitySDK.InterLoaded);
		string text = log.ToString();
		Assert.Contains("[analytics] screen Title Screen", text);
		Assert.Contains("[analytics] event title/test/test/1", text);
		Assert.Contains("[analytics] screen Game Screen", text);
	}
}
