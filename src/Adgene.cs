/*
 * Starts a Google Analytics session when the object wakes. Start then writes ad settings into the
 * static fields of ADGUnitySDK, ADGUnitySDK2 and ADGUnitySDK3: three banner slots with the same
 * type, bottom-centre anchor, offset and margin, each with its own location IDs. It then adds
 * interstitial settings to ADGUnitySDK alone. ADGReceiveAd and ADGFailedToReceiveAd are private
 * and nothing here calls them, so they are reached only by name through Unity messaging to the
 * object named in MessageObjName.
 */
using UnityEngine;

public class Adgene : MonoBehaviour {

	/************************************************
	* 広告のY座標
	************************************************/
	private int iphoneX;
	/// <summary>
	/// Offsets for the banners: both are set to 0 in Start and give the X and Y of all
	/// three slots, so changing them moves every banner at once.
	/// </summary>
	private int iphoneY;
	

	/// <summary>
	/// Must be assigned in the inspector, because Awake clones it into the scene and calls
	/// StartSession on this same reference, and both steps fail on an empty field.
	/// </summary>
	public GoogleAnalyticsV3 googleAnalytics ;

	/************************************************
	* Awake
	************************************************/
	void Awake () {
		// Awake runs before any Start, so the analytics session is already open when the ad fields
		// are written.
		Instantiate(googleAnalytics);
		googleAnalytics.StartSession();
		
	}
	


	/************************************************
	* Start
	************************************************/
	void Start ()
	{

		//広告のY座標
        iphoneX = 0;
        // These must be set before the three blocks below copy them into the SDK fields.
        iphoneY = 0;
		
		

		updateUI();

		// -----------------------------------
		// -- 通常広告の設定
		// -----------------------------------
		// LocationIDを設定
   		ADGUnitySDK.IOSLocationID     = "YOUR_IOS_LOCATION_ID_1";  // iOS
		ADGUnitySDK.AndroidLocationID = "YOUR_ANDROID_LOCATION_ID_1";  // Android

		// 広告タイプを設定
		ADGUnitySDK.AdType = "SP";

		// 座標を設定
		ADGUnitySDK.X = iphoneX;
		ADGUnitySDK.Y = iphoneY;
		// Horizontal and Vertical anchor the banner at the bottom centre, and X and Y carry the 0
		// offsets from above.
		ADGUnitySDK.Horizontal = "CENTER";
		ADGUnitySDK.Vertical = "BOTTOM";
		
		// マージンを設定する
		// iOSのみ。Androidでは無視されます
		ADGUnitySDK.Margin = new int[4] {0,10,0,0};

		// 広告通知先のオブジェクト（Callbackをキャッチする為に必要）
		ADGUnitySDK.MessageObjName = "Main Camera";
		

		// -----------------------------------
		// -- 通常広告の設定
		// -----------------------------------
		// LocationIDを設定
   		ADGUnitySDK2.IOSLocationID     = "YOUR_IOS_LOCATION_ID_2";  // iOS
		// The second slot gets the same settings as the first, but in ADGUnitySDK2's own static
		// fields and with its own location IDs.
		ADGUnitySDK2.AndroidLocationID = "YOUR_ANDROID_LOCATION_ID_2";  // Android

		// 広告タイプを設定
		ADGUnitySDK2.AdType = "SP";

		// 座標を設定
		ADGUnitySDK2.X = iphoneX;
		ADGUnitySDK2.Y = iphoneY;
		ADGUnitySDK2.Horizontal = "CENTER";
		ADGUnitySDK2.Vertical = "BOTTOM";
		
		// マージンを設定する
		// iOSのみ。Androidでは無視されます
		ADGUnitySDK2.Margin = new int[4] {0,10,0,0};

		// 広告通知先のオブジェクト（Callbackをキャッチする為に必要）
		ADGUnitySDK2.MessageObjName = "Main Camera";

		
		// -----------------------------------
		// -- 通常広告の設定
		// -----------------------------------
		// LocationIDを設定
   		ADGUnitySDK3.IOSLocationID     = "YOUR_IOS_LOCATION_ID_3";  // iOS
		// The third slot is again identical apart from its location IDs.
		ADGUnitySDK3.AndroidLocationID = "YOUR_ANDROID_LOCATION_ID_3";  // Android

		// 広告タイプを設定
		ADGUnitySDK3.AdType = "SP";

		// 座標を設定
		ADGUnitySDK3.X = iphoneX;
		ADGUnitySDK3.Y = iphoneY;
		ADGUnitySDK3.Horizontal = "CENTER";
		ADGUnitySDK3.Vertical = "BOTTOM";
		
		// マージンを設定する
		// iOSのみ。Androidでは無視されます
		ADGUnitySDK3.Margin = new int[4] {0,10,0,0};

		// 広告通知先のオブジェクト（Callbackをキャッチする為に必要）
		ADGUnitySDK3.MessageObjName = "Main Camera";





		// -----------------------------------
		// -- インタースティシャル広告の設定
		// -----------------------------------
		// LocationIDを設定
   		ADGUnitySDK.IOSInterLocationID     = "YOUR_IOS_INTER_LOCATION_ID_1";  // iOS
		// Only ADGUnitySDK gets interstitial settings; the other two slots get none.
		ADGUnitySDK.AndroidInterLocationID = "YOUR_ANDROID_INTER_LOCATION_ID_1";  // Android

   		ADGUnitySDK.IOSInterLocationID     = "YOUR_INTER_LOCATION_ID_2";  // iOS
		ADGUnitySDK.AndroidInterLocationID = "YOUR_INTER_LOCATION_ID_2";  // Android

		// 背景のタイプを設定 
		ADGUnitySDK.BackgroundType = 0;

		// 閉じるボタンのタイプを設定
		ADGUnitySDK.CloseButtonType = 0;

		// 表示間隔（秒）を設定
		ADGUnitySDK.Span = 0;
		
		// パーセント指定を有効にするかを設定
		ADGUnitySDK.IsPercentage = false;
		
		// ダブルタップなどの誤操作を予防するかを設定
		ADGUnitySDK.IsPreventAccidentClick = false;
		
		
		// 広告通知先のオブジェクト（Callbackをキャッチする為に必要）
		ADGUnitySDK.MessageObjName = "Main Camera";
	}
	


	/************************************************
	* UIを更新します
	************************************************/
	public void updateUI ()
	{
	    

		
	}
	
	/************************************************
	* Update
	************************************************/
	void Update ()
	{

	}
	
	/************************************************
	* AD Callback
	************************************************/
	void ADGReceiveAd(string msg)
	{

	}

	/************************************************
	* AD Callback
	************************************************/
	void ADGFailedToReceiveAd(string msg)
	{

	}

}
