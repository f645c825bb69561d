/*
 * Runs the result screen. Start fills the player label and the rank text. ShowAd, when called,
 * opens the result panel, fills the reward and distance texts, takes a screenshot and switches
 * ads. Update then reveals the buttons after a delay, polls PlayerPrefs for a rank, and loads the
 * main scene after a start click. State passes between these through PlayerPrefs keys and the
 * fields isResultShow, startBtnTime, isClicked and waitTime.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using System;
using System.Text;

public class ResultController : MonoBehaviour
{
	public GameObject resultPannel, itemPannel;
	public Text txt1, txt2, PlayerTxt, txtDistance, txtInterview;
	public Text txtRanking;


	private int presentDistance;	//今回の距離

	private float startBtnTime;

	private bool isResultShow;
	private bool isShowOneTime;

	private string playerName;
	public GameObject startBtn, backBtn, twitterBtn;
	private bool isShowStartBtn;

	public BroadCastController broadcast;
	public SoundController soundCtl;

	public List<string> shouList = new List<string>();
	public List<string> broadcastList = new List<string>();
	private float waitTime;
	private bool isClicked;

	private bool isGetScore1;		//スコア1（距離）のランキングを取得

	// Use this for initialization
	void Start ()
	{

		playerName = "鈴木";
		if( PlayerPrefs.GetString( "playerName" ) != string.Empty ) {
			playerName = PlayerPrefs.GetString( "playerName" );
		}
	
		PlayerTxt.text = playerName + "殿";

		waitTime = 0.3f;
		isClicked = false;

		//ランキング表示
		int myRank =  SingletonMonoBehaviour<RankingManager>.Instance.MyRankList[RankingManager.RankingType.Score1];
		// A rank of zero or less clears the text. When IsHighScore is 1, the stored rank is not
		// shown; a fixed text stays until Update finds a positive Score1Txt.
		if( myRank > 0 ) {
			if( PlayerPrefs.GetInt( "IsHighScore" ) == 1 ) {
				txtRanking.text = "通信中...";
			}
			else {
				txtRanking.text = myRank + " 位";
			}
		}
		else {
			txtRanking.text = "";
		}
		isGetScore1 = false;



	}

	//広告表示
	public void ShowAd()
	{


		// isShowOneTime is set only in the non-first-play branch. On a first play, a later call
		// runs this block again, and isResultShow stays false so Update does nothing.
		if (!isShowOneTime) {

			//^^^^^^^^^^^^^^^^^^^^^^
			// GUIの表示
			//^^^^^^^^^^^^^^^^^^^^^^
			resultPannel.SetActive (true);
			presentDistance = PlayerPrefs.GetInt ("PresentDistance");
			SetRewordTxt (presentDistance);

			// A distance of zero or less leaves txtDistance unchanged. Under comma grouping, 12345
			// shows as 12,345m.
			if (presentDistance > 0) {
				this.txtDistance.text = string.Format ("{0:#,##0}", presentDistance) + "m";
			}


			//ニュース設定
			broadcast.SetInterview();

			// A first play only clears the flag and leaves the buttons as they are. Otherwise the
			// buttons are hidden and Update reveals them 0.7 s later.
			if( PlayerPrefs.GetInt( "FirstPlay" ) == 1 ) {
				PlayerPrefs.SetInt( "FirstPlay", 0 );
				PlayerPrefs.Save();
			}
			else{
				//ボタン表示
				startBtn.SetActive (false);		//どこ行くボタン
				backBtn.SetActive (false);		//タイトルへ戻るボタン
				twitterBtn.SetActive (false);	//ツイートボタン

				//0.7秒後にボタン表示
				startBtnTime = 0.7f;
				isShowStartBtn = false;
				//結果OP表示
				isResultShow = true;
				isShowOneTime = true;
			}


			//-------- ブロードキャスト (追加分) ここから------
			//リザルト画像を作成
			Application.CaptureScreenshot("screenShot.png");

			//インタースティシャル広告
			ADGUnitySDK.showInterADG();
			
			//バナー広告
			ADGUnitySDK2.hideADG();
			ADGUnitySDK2.pauseADG();

			//バナー広告（スマートフォン)
			ADGUnitySDK3.showADG();
			ADGUnitySDK3.resumeADG();
			//-------- ブロードキャスト (追加分) ここまで------

		}
	}

	// Update is called once per frame
	void Update ()
	{

		if (!isResultShow) {
			return;
		}

		//^^^^^^^^^^^^^^
		//ボタンの表示 0.7秒待ち
		//^^^^^^^^^^^^^
		this.startBtnTime -= Time.deltaTime;
		if (this.startBtnTime < 0 && !isShowStartBtn) {
			isShowStartBtn = true;
			startBtn.SetActive (true);	//どこ行くボタン
			backBtn.SetActive (true);	//タイトルへ戻るボタン
			twitterBtn.SetActive (true);	//ツイートボタン
		}

		// The scene loads waitTime (0.3 s) after a start click, but only while isResultShow is
		// true, since Update returns before this otherwise.
		if( isClicked ) {
			this.waitTime -= Time.deltaTime;
			if (this.waitTime < 0 ) {
				//メインへシーン遷移
				SceneManager.LoadScene ("Main");
			}
		}

		//ランキング表示をやる
		if( isGetScore1 == false ) {
			if( PlayerPrefs.GetInt( "Score1Txt" ) > 0 ) {
				txtRanking.text = PlayerPrefs.GetInt( "Score1Txt" ) + " 位";
				isGetScore1 = true;
			}
		}

	}

	/// <summary>
	/// 距離に応じたリワードテキストの設定
	/// </summary>
	private void SetRewordTxt( int gScore )
	{

		// Picks the highest threshold strictly below the distance. For example, 4500 and 5000 both
		// give 4000, and any distance up to 500 gives 100.
		int reword = 0;
		if (gScore > 10000) {
			reword = 10000;
		} else if (gScore > 5000) {
			reword = 5000;
		} else if (gScore > 4000) {
			reword = 4000;
		} else if (gScore > 3000) {
			reword = 3000;
		} else if (gScore > 2000) {
			reword = 2000;
		} else if (gScore > 1000) {
			reword = 1000;
		} else if (gScore > 500) {
			reword = 500;
		} else if (gScore >= 100) {
			reword = 100;
		} else if (gScore < 100) {
			reword = 100;
		} 

		// The event appends lines to shouList, and indexes 0 and 1 are read next. So the list
		// needs at least two entries, and any older entries would be read first.
		ScriptsManager.OnEventWithCond("on_reward", shouList, reword);

		this.txt1.text = shouList[0];
		this.txt2.text = shouList[1];

		//プレイヤー情報に保存
		PlayerPrefs.SetString ("RewordTxt", shouList[0] + shouList[1] );

	}

	/// <summary>
	/// ランダム値のGET
	/// </summary>
	/// <returns>The rand.</returns>
	private int getRand()
	{
		return UnityEngine.Random.Range (0, int.MaxValue);
	}


	//-------------------
	// ボタンメソッド
	//-------------------

	public void OnShowItemPannel() {
		//ストアオープン
		this.resultPannel.SetActive (false);
		this.itemPannel.SetActive (true);
	}

	public void OnClosedItemPannel() {
		//ストアクローズ
		this.resultPannel.SetActive (true);
		this.itemPannel.SetActive (false);
	}

	public void OnStartButtonClicked() {

		//もうボタンが見えているか
		if (startBtnTime > 0) {
			return;
		}
		ADGUnitySDK3.hideADG();
		ADGUnitySDK3.pauseADG();
		soundCtl.PlaySe("start");

		isClicked = true;
	}

	public void OnTitleButtonClicked() {

		//もうボタンが見えているか
		if (startBtnTime > 0) {
			return;
		}

		ADGUnitySDK3.hideADG();
		ADGUnitySDK3.pauseADG();

		//タイトルへシーン遷移
		SceneManager.LoadScene ("Title");
	}
}
