/*
 * Fills the settings panel from PlayerPrefs and writes the player's edits back. Start loads three
 * saved names into the input fields and uses fixed defaults when a stored string is empty. The
 * first Update finds the object tagged SoundCtl and sets both sliders from the stored mute flags.
 * The slider handlers snap each slider to 0 or 1 and pass the choice to that SoundController, so
 * they depend on the first Update having run. OnClickButton checks name lengths, stores non-empty
 * names, saves and hides the panel.
 */
using UnityEngine;
using UnityEngine.UI;

public class SettingController : MonoBehaviour
{

    public GameObject settingPanel;

    public InputField playerName;
    public InputField enemyName;
    public InputField broadName;

    public Text playerTxt;
    public Text enemyTxt;
    public Text broadTxt;

    public Text explainTxt;

    public Slider soundSld;
    public Slider soundSldSE;
    public GameObject soundOb;
    public SoundController soundCtl;

    /// <summary>
    /// Guards the first-frame setup in Update so that the tag lookup and slider setup run once for
    /// this component.
    /// </summary>
    private bool isOneTimeProcess;


    // Use this for initialization
    void Start()
    {
        isOneTimeProcess = false;

        //プレイヤー名
        if (PlayerPrefs.GetString("playerName") != string.Empty)
        {
            // GetString returns an empty string for a missing key, so an unsaved name and a saved
            // empty name both fall back to the default.
            playerName.text = PlayerPrefs.GetString("playerName");
        }
        else
        {
            playerName.text = "鈴木";
        }

        //敵名
        if (PlayerPrefs.GetString("enemyName") != string.Empty)
        {
            enemyName.text = PlayerPrefs.GetString("enemyName");
        }
        else
        {
            enemyName.text = "佐藤";
        }

        //モブ名
        if (PlayerPrefs.GetString("broadName") != string.Empty)
        {
            broadName.text = PlayerPrefs.GetString("broadName");
        }
        else
        {
            broadName.text = "田中";
        }

        //説明文
        explainTxt.text = string.Empty;

        ADGUnitySDK.hideADG();
    }

    void Update()
    {
        // Setup waits for the first frame rather than running in Start; after it, the flag stays
        // true and later frames do nothing.
        if (!isOneTimeProcess)
        {
            isOneTimeProcess = true;

            //ゲームに戻る押したときのためにSoundControllerを取得しておく
            soundOb = GameObject.FindGameObjectWithTag("SoundCtl");
            soundCtl = soundOb.GetComponent<SoundController>();

            //BGM
            int tempInt = PlayerPrefs.GetInt("isSoundOff");
            // A stored 1 means muted and sets the slider to 0; any other value, including 0 for a
            // missing key, sets it to 1.
            if (tempInt == 1)
            {
                soundSld.value = 0;
            }
            else
            {
                soundSld.value = 1;
            }

            //SE
            int tempSEInt = PlayerPrefs.GetInt("isSoundOffSE");
            if (tempSEInt == 1)
            {
                soundSldSE.value = 0;
            }
            else
            {
                soundSldSE.value = 1;
            }

        }

    }



    public void OnClickSound()
    {
        // Any position above 0, such as 0.3, counts as on and snaps to 1; only exactly 0 turns
        // music off.
        if (soundSld.value > 0)
        {
            soundSld.value = 1;
            soundCtl.SetSoundOn();
        }
        else
        {
            soundSld.value = 0;
            soundCtl.SetSoundOff();
        }
    }

    public void OnClickSoundSE()
    {
        if (soundSldSE.value > 0)
        {
            soundSldSE.value = 1;
            soundCtl.SetSoundOnSE();
        }
        else
        {
            soundSldSE.value = 0;
            soundCtl.SetSoundOffSE();
        }
    }

    public void OnClickButton()
    {
        //プレイヤー名
        if (playerName.text.Length > 10)
        {
            explainTxt.text = "10文字以下に入力してください。";
            playerTxt.color = new Color(255, 0, 0);
            return;
        }
        else if (playerName.text != string.Empty)
        {
            // An empty field leaves the stored name as it was rather than clearing it.
            PlayerPrefs.SetString("playerName", playerName.text);

            SingletonMonoBehaviour<RankingManager>.Instance.ChangeName(playerName.text);
        }

        //敵名
        if (enemyName.text.Length > 10)
        {
            explainTxt.text = "10文字以下に入力してください。";
            enemyTxt.color = new Color(255, 0, 0);
            return;
        }
        else if (enemyName.text != string.Empty)
        {
            PlayerPrefs.SetString("enemyName", enemyName.text);
        }

        //モブ名
        if (broadName.text.Length > 5)
        {
            explainTxt.text = "10文字以下に入力してください。";
            broadTxt.color = new Color(255, 0, 0);
            return;
        }
        else if (broadName.text != string.Empty)
        {
            PlayerPrefs.SetString("broadName", broadName.text);
        }

        PlayerPrefs.SetInt("isSoundOff", PlayerPrefs.GetInt("isSoundOff"));
        PlayerPrefs.SetInt("isSoundOffSE", PlayerPrefs.GetInt("isSoundOffSE"));
        // Writes all pending PlayerPrefs changes to disk before the panel is hidden.
        PlayerPrefs.Save();

        // 設定パネルの非表示
        settingPanel.SetActive(false);

        ADGUnitySDK.showADG();
    }

}
