/*
 * Runs the scrolling commentary. Game events pass broadcastList to ScriptsManager under an event
 * key, and Update drains the list one line at a time into the broadTxt labels. timerBroadCast
 * counts up every frame, and timerWait sets how long each line stays before the next. Event
 * methods set both, so the first new line arrives after timerWait minus timerBroadCast seconds.
 * When the list has been empty for five seconds past the wait, filler lines from the run event are
 * fetched, until the end interview sets isFinalMessage.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;


public class BroadCastController : MonoBehaviour
{
    public PlayerController player;

    //　テキストをインスペクタで指定できるようにする
    [SerializeField]
    private Text broadcastLabel;

    private int scrollSpeed;


    /// <summary>
    /// Queue of pending lines: index 0 is always shown next and then removed. Every event method
    /// clears the queue first, so a new event replaces any lines still waiting.
    /// </summary>
    public List<string> broadcastList = new List<string>();
    public Text[] broadTxt;
    private int broadNum;
    private int nextBroadTxt;

    public float timerBroadCast;
    public float timerWait;

    /// <summary>
    /// Goes up by one for each line shown. The enemy and jump events are ignored while it is 4 or
    /// less, that is, until five lines have appeared.
    /// </summary>
    public int broadcastCnt;
    public bool isFinalMessage;

    private bool isBroadcastEnd;

    public UnityEngine.UI.Image standardImg;


    void Start()
    {
        timerWait = 3f;
        isFinalMessage = false;

        // ForceInit must run before the first OnEvent, and reads the names saved in the settings for
        // each run. The start lines then appear once timerBroadCast passes the 3-second wait set above.
        ScriptsManager.ForceInit(true);

        ScriptsManager.OnEvent("on_start", this.broadcastList);
        
        broadNum = 0;
        nextBroadTxt = 0;

        SetScrollFrame();
    }

    public void getBroadcastEnemyAppear()
    {
        if (broadcastCnt <= 4)
        {
            return;
        }
        this.resetBroadcast();

        this.timerWait = 2f;
        // With the wait at 2 and the timer set to 0.6, the first enemy line appears about 1.4
        // seconds later.
        this.timerBroadCast = 0.6f;

        this.resetBroadcast();
        ScriptsManager.OnEvent("on_enemy_appear", this.broadcastList);
    }

    public void getBroadcastEnemyDead()
    {
        if (broadcastCnt <= 4)
        {
            return;
        }
        // Once the player is dead, no enemy-death commentary is queued.
        if (player.IsDead())
        {
            return;
        }
        
        this.resetBroadcast();

        this.timerWait = 2f;
        this.timerBroadCast = 0.6f;


        this.resetBroadcast();
        ScriptsManager.OnEvent("on_enemy_dead", this.broadcastList);
    }

    private void getBroadcastRand()
    {
        this.resetBroadcast();
        ScriptsManager.OnEvent("on_run", this.broadcastList);
    }

    private void getBroadcastDead()
    {
        this.resetBroadcast();
        ScriptsManager.OnEvent("on_dead", this.broadcastList);
    }


    public void SetInterview()
    {
        this.resetBroadcast();

        this.timerWait = 1.6f;
        this.timerBroadCast = 0.6f;


        ScriptsManager.OnEvent("on_interview1", broadcastList);

        // EndType 1 and 2 pass their own value as the condition. Any other value, including 0 when
        // the key was never saved, passes 3.
        int endType = PlayerPrefs.GetInt("EndType");
        if (endType == 1)
        {
            ScriptsManager.OnEventWithCond("on_interview2_endtype1", broadcastList, 1);
            ScriptsManager.OnEvent("on_interview3", broadcastList);
            ScriptsManager.OnEventWithCond("on_interview4_endtype2", broadcastList, 1);
        }
        else if (endType == 2)
        {
            ScriptsManager.OnEventWithCond("on_interview2_endtype1", broadcastList, 2);
            ScriptsManager.OnEvent("on_interview3", broadcastList);
            ScriptsManager.OnEventWithCond("on_interview4_endtype2", broadcastList, 2);
        }
        else
        {
            ScriptsManager.OnEventWithCond("on_interview2_endtype1", broadcastList, 3);
            ScriptsManager.OnEvent("on_interview3", broadcastList);
            ScriptsManager.OnEventWithCond("on_interview4_endtype2", broadcastList, 3);
        }
        ScriptsManager.OnEvent("on_interview5", broadcastList);

        // Stops the filler lines after the interview; lines already queued still drain.
        isFinalMessage = true;
    }



    public void getBroadcastJump(int jumpCnt)
    {

        if (broadcastCnt <= 4)
        {
            return;
        }

        this.timerWait = 2.2f;
        // Jump lines appear 1.0 second after the call (2.2 minus 1.2), and jumpCnt is passed as
        // the condition.
        this.timerBroadCast = 1.2f;


        this.resetBroadcast();
        ScriptsManager.OnEventWithCond("on_jump", this.broadcastList, jumpCnt );
    }

    //　ブロードキャストリセット
    private void resetBroadcast()
    {
        this.broadcastList.Clear();
    }



    //　毎フレーム実行
    void Update()
    {

        this.timerBroadCast += Time.deltaTime;

        if (this.timerBroadCast > this.timerWait && this.broadcastList.Count > 0)
        {
            this.showBroadcast();
            
        }

        // Example: with timerWait at 3 and an empty list, filler is requested once the timer
        // passes 8 seconds, and it is shown at once rather than after another wait.
        if (this.timerBroadCast > this.timerWait + 5f && this.broadcastList.Count == 0 && !isFinalMessage)
        {

            this.timerWait = 3f;
            this.getBroadcastRand();
            this.showBroadcast();
        }

    }


    void showBroadcast()
    {
        this.broadcastCnt++;

        this.broadNum++;
        this.nextBroadTxt = 0;
        // While the player is dead, the top label is blanked and lines go to broadTxt[1], so the
        // array needs at least two labels.
        if (player.IsDead())
        {
            broadTxt[0].text = string.Empty;
            this.nextBroadTxt = 1;
        }


        broadTxt[this.nextBroadTxt].text = this.broadcastList[0];
		this.broadcastList.RemoveAt(0);
		// Resetting the timer here makes timerWait the gap between one line and the next.
		this.timerBroadCast = 0f;
    }


    //　ノーマルブロードキャスト処理
    void UpdateScroll()
    {
        // ブロードキャスト終了したら画面左方へテキスト移動
        for (int i = 0; i < 4; i++)
        {
            //スクロールスピード分移動
            float move_x = broadTxt[i].transform.position.x - scrollSpeed;

            // 画面外に出た位置を越えたらスキップ
            if (move_x < (-2000))
            {
                continue;
            }
            broadTxt[i].transform.position = new Vector3(move_x, broadTxt[i].transform.position.y, broadTxt[i].transform.position.z);
        }
    }

    private void SetScrollFrame()
    {


        this.scrollSpeed = 20;

    }

}
