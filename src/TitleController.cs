/*
 * Drives the title screen: Start logs analytics, shows the best distance, initializes the ad
 * units, runs the daily login bonus, signs the player up for ranking and sets the rank label.
 * Update starts the BGM once, can blink the touch prompt, counts down to loading the Main scene
 * after the start button, and sends a one-off zero score and then polls PlayerPrefs for the
 * returned rank. The remaining public methods open or close panels and hide or show ads.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Title controller.
/// </summary>
public class TitleController : MonoBehaviour {
    // スコア
    public Text scoreLabel;
    // サウンド用
    public GameObject soundOb;
    public SoundController soundCtl;
    // Analystics用
    public GoogleAnalyticsV3 googleAnalytics;
    // ランキング用
    public Toggle radio1;
    public Toggle radio2;
    public Toggle radio3;
    public GameObject rank;
    public GameObject setting;
    public GameObject item;
    public GameObject shop;
    public GameObject login;
    public GameObject reg;
    public GameObject regBtn;
    public Text no1;
    public Text no2;
    public Text no3;
    public Text no4;
    public Text no5;
    public Text no6;
    public Text ranking;
    public Text touchScreen;

    /// <summary>
    /// Seconds left between the start press and loading Main; set to 0.3 in Start.
    /// </summary>
    private float waitTime;
    private bool isClicked = false;
    private int myRank;
    private bool isGetRank;
    bool isGetScore1;
    bool isOneTimeProcess;
    public GameObject adBtnAppStore;
    public GameObject adBtnGooglePlay;
    public GameObject scrollBar;
    int isReg;
    int cnt;

    void Start()
    {
        googleAnalytics.LogScreen("Title Screen");
        googleAnalytics.LogEvent("title", "test", "test", 1);
        googleAnalytics.DispatchHits();
        // 初期化
        isOneTimeProcess = false;
        waitTime = 0.3f;
        isClicked = false;
        if (PlayerPrefs.GetInt("Distance") > 0)
        {
            // Adds thousands separators, e.g. 12345 becomes "12,345m"; 0 or a missing key shows
            // the no-record text.
            scoreLabel.text = string.Format("{0:#,##0}", PlayerPrefs.GetInt("Distance")) + "m";
        }
        else
        {
            scoreLabel.text = "記録なし";
        }
        isReg = PlayerPrefs.GetInt("isReg");
        // 広告設定
        if (!ADGUnitySDK.canCallADG())
        {
            ADGUnitySDK.initADG();
        }
        if (!ADGUnitySDK2.canCallADG())
        {
            ADGUnitySDK2.initADG();
        }
        if (!ADGUnitySDK3.canCallADG())
        {
            ADGUnitySDK3.initADG();
        }
        // From here on isReg is 1, so the login bonus check runs and the rank branches below take
        // their isReg == 1 paths.
        isReg = 1;
        // 非表示を最初に
        reg.SetActive(false);
        regBtn.SetActive(false);

        // True keeps Update from polling Score1Txt until a zero score has been sent.
        isGetScore1 = true;

        cnt = 0;
        adBtnAppStore.SetActive(false);
        if (isReg == 1)
        {
            LoginBonusCheck();
        }
        rank.SetActive(false);
        scrollBar.SetActive(false);

        // サインアップ
        string playerName = "鈴木";
        // A saved non-empty name replaces the default before SignUp.
        if (PlayerPrefs.GetString("playerName") != string.Empty)
        {
            playerName = PlayerPrefs.GetString ("playerName");
        }
        RankingManager.Instance.SignUp (playerName);
        // 自分のランク情報、渡した後でないと取れない
        myRank = RankingManager.Instance.MyRankList[RankingManager.RankingType.Score1];
        // -1だと未ランク。
        if (myRank > 0)
        {
            if (isReg == 1)
            {
                ranking.text = myRank + "位";
                isGetRank = true;
            }
            else
            {
                ranking.text = "ランクなし";
                isGetRank = true;
            }
        }
        else
        {
            // With no rank yet, isGetRank false makes the next Update send a zero score once to
            // obtain one.
            if (isReg == 1)
            {
                ranking.text = "通信中...";
                isGetRank = false;
            }
            else
            {
                ranking.text = "ランクなし";
                isGetRank = true;
            }
        }
        ADGUnitySDK.showADG();
    }

    void LoginBonusCheck()
    {
        // Compares local dates as yyyyMMdd strings, so the bonus is granted at most once per
        // calendar day; a missing LoginDate also grants it.
        string currentDate = System.DateTime.Now.ToString("yyyyMMdd");
        string loginDate = PlayerPrefs.GetString("LoginDate");
        if (currentDate != loginDate)
        {
            PlayerPrefs.SetString("LoginDate", currentDate);

            // Missing counts read as 0, so the first bonus gives 1 of each; counts cap at 5, e.g.
            // 5 stays 5.
            int free1 = PlayerPrefs.GetInt("ITEM_HAVE_FREE1") + 1;
            int free2 = PlayerPrefs.GetInt("ITEM_HAVE_FREE2") + 1;
            if (free1 > 5)
            {
                free1 = 5;
            }
            if (free2 > 5)
            {
                free2 = 5;
            }

            PlayerPrefs.SetInt("ITEM_HAVE_FREE1", free1);
            PlayerPrefs.SetInt("ITEM_HAVE_FREE2", free2);
            PlayerPrefs.Save();

            ShowLoginPannel();
        }
    }

    void ShowLoginPannel()
    {
        login.SetActive(true);
    }

    void Update()
    {
        if (isReg != 1)
        {
            cnt++;
            // In each 40-frame cycle the text shows while cnt % 40 is 0–20 and is blank for 21–39,
            // i.e. 21 frames on and 19 off.
            if (cnt % 40 > 20)
            {
                touchScreen.text = string.Empty;
            }
            else
            {
                touchScreen.text = "TOUCH TO START";
            }
        }
        
        if (!isOneTimeProcess)
        {
            // The flag limits the sound lookup and BGM start to the first Update.
            isOneTimeProcess = true;
            // サウンド用のオブジェクトを取得
            soundOb = GameObject.FindGameObjectWithTag("SoundCtl");
            soundCtl = soundOb.GetComponent<SoundController>();

            soundCtl.PlayBgm("bgm");

        }
        // クリックされた後の処理
        if (isClicked)
        {
            // 一定時間後にメインを表示
            waitTime -= Time.deltaTime;
            // With waitTime starting at 0.3, the scene loads on the first frame after about 0.3
            // seconds have passed since the click.
            if (waitTime < 0f)
            {
                // MainSceneを読み込む(遷移する)
                UnityEngine.SceneManagement.SceneManager.LoadScene("Main");
            }
        }
        if (!isGetRank)
        {
			// The flag is set first so the send happens once, and Score1Txt is cleared to 0 so the
			// poll below waits for a new positive value.
			isGetRank = true;
			PlayerPrefs.SetInt("Score1Txt",0);
			PlayerPrefs.Save();
			// ランキングを送信(ランク取得のため0を送る)
			RankingManager.Instance.SendRanking(RankingManager.RankingType.Score1, 0);
			isGetScore1 = false;
        }
        if (!isGetScore1)
        {
            // Polls every frame until Score1Txt holds a positive rank, then writes it to the label
            // and stops.
            if (PlayerPrefs.GetInt("Score1Txt") > 0)
            {
                ranking.text = PlayerPrefs.GetInt("Score1Txt") + " 位";
                isGetScore1 = true;
            }
        }
    }

    /// <summary>
    /// ABTUTTON_startを押したときの動き
    /// </summary>
    public void OnStartButtonClicked()
    {
        soundCtl.PlaySe("start");
        isClicked = true;
    }

    /// <summary>
    /// rankシーンを開く
    /// </summary>
    public void ClickRankOn()
    {
        rank.SetActive(true);
    }

    /// <summary>
    /// rankシーンを閉じる
    /// </summary>
    public void ClickRankOff()
    {
        rank.SetActive(false);
    }

    public void ClickSettingOn()
    {
        setting.SetActive(true);
        // Opening the setting, item or shop panel hides all three ad units, while closing item or
        // shop shows only the first again.
        ADGUnitySDK.hideADG();
        ADGUnitySDK2.hideADG();
        ADGUnitySDK3.hideADG();
    }

    /// <summary>
    /// 全体のランキングを表示
    /// </summary>
    public void ShowPresentRank()
    {
        RankingManager.Instance.ShowRanking();
    }

    public void ClickRegOn()
    {
        ADGUnitySDK.hideADG();
        ADGUnitySDK2.hideADG();
        ADGUnitySDK3.hideADG();
        reg.SetActive(true);
    }

    public void ClickRegOff()
    {
        reg.SetActive(false);
    }

    public void ClickRegOk()
    {
        reg.SetActive(false);
        regBtn.SetActive(false);
        // はい限定
        PlayerPrefs.SetInt("isReg",1);
        PlayerPrefs.Save();
        // Runs the bonus check at once; its date guard stops a second grant if one was already
        // given today.
        LoginBonusCheck();
    }

    public void ClickItemOn()
    {
        item.SetActive(true);
        ADGUnitySDK.hideADG();
        ADGUnitySDK2.hideADG();
        ADGUnitySDK3.hideADG();
    }

    public void ClickItemOff()
    {
        item.SetActive(false);
        ADGUnitySDK.showADG();
    }
    
    public void ClickLoginOff()
    {
        login.SetActive(false);
    }

    public void ClickShopOn()
    {
        shop.SetActive(true);
        ADGUnitySDK.hideADG();
        ADGUnitySDK2.hideADG();
        ADGUnitySDK3.hideADG();
    }

    public void ClickShopOff()
    {
        shop.SetActive(false);
        ADGUnitySDK.showADG();
    }
}
