/*
 * Stand-ins for the game's plug-ins (not the services behind them): three ad slots, analytics,
 * the share sheet and the ad-conversion measurement. They keep and log what they are given; no
 * ad, hit, post or conversion leaves this machine.
 */
using UnityEngine;

/// <summary>One ad slot: its settings and its own initialised, shown and paused state. Each subclass is a slot of its own.</summary>
public abstract class AdSlot<TSlot> where TSlot : AdSlot<TSlot>
{
	public static string IOSLocationID, AndroidLocationID, AdType, Horizontal, Vertical, MessageObjName;
	public static string IOSInterLocationID, AndroidInterLocationID;
	public static float X, Y;
	public static int[] Margin;
	public static int BackgroundType, CloseButtonType, Span;
	public static bool IsPercentage, IsPreventAccidentClick;

	public static bool Initialised { get; private set; }
	public static bool Shown { get; private set; }
	public static bool Paused { get; private set; }
	public static bool InterLoaded { get; private set; }
	public static int InterShown { get; private set; }

	static void Log(string what) => Debug.Log("[ad " + typeof(TSlot).Name + "] " + what);

	public static bool canCallADG() => Initialised;
	public static void initADG() { Initialised = true; Log("init " + AndroidLocationID); }
	public static void showADG() { Shown = true; Log("show"); }
	public static void hideADG() { Shown = false; Log("hide"); }
	public static void pauseADG() { Paused = true; Log("pause"); }
	public static void resumeADG() { Paused = false; Log("resume"); }
	public static void initInterADG() { Log("init interstitial " + AndroidInterLocationID); }
	public static void loadInterADG() { InterLoaded = true; Log("load interstitial"); }
	public static void showInterADG() { InterShown++; Log("show interstitial"); }
}

public class ADGUnitySDK : AdSlot<ADGUnitySDK> { }
public class ADGUnitySDK2 : AdSlot<ADGUnitySDK2> { }
public class ADGUnitySDK3 : AdSlot<ADGUnitySDK3> { }

public class GoogleAnalyticsV3 : MonoBehaviour
{
	public void StartSession() => Debug.Log("[analytics] session start");
	public void LogScreen(string title) => Debug.Log("[analytics] screen " + title);
	public void LogEvent(string category, string action, string label, long value) =>
		Debug.Log($"[analytics] event {category}/{action}/{label}/{value}");
	public void DispatchHits() => Debug.Log("[analytics] dispatch");
}

public static class SocialConnector
{
	/// <summary>Prints what the share sheet would get.</summary>
	public static void Share(string text, string url, string textureUrl) =>
		System.Console.WriteLine("share: " + text + " | " + url + " | " + (textureUrl ?? "no image"));
}

public static class ZucksMeasurePlugin
{
	public static void setConversionWithcode(string trackingCode, string conversionTag) =>
		Debug.Log("[conversion] " + trackingCode + " " + conversionTag);
}
