/*
 * Paces the run scene. Update grows a distance score at 30 per second and raises the player and
 * enemy step sizes (timePlayer, timeEnemy) by intervalSpeed each time distance crosses another
 * intervalMeter, up to maxSpeed. SpeedUpStart, SpeedDownStart and the chase logic set temporary
 * values with a countdown; when the countdown runs out, the speedLast baseline is restored. The
 * chase logic raises the enemy when it is not slower than the player... correction: it raises the
 * enemy when the player is as fast or faster, and lowers it when the enemy exceeds 1.4 times the
 * player. Leaving the app freezes both, and OnResume restores the baselines.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class GameConroller : MonoBehaviour
{
	/// <summary>
	/// The values set here override the field initializers. intervalMeter becomes 500,
	/// intervalSpeed 0.001 and maxSpeed 0.014.
	/// </summary>
	private void Start()
	{
		ADGUnitySDK.hideADG();
		ADGUnitySDK.pauseADG();
		ADGUnitySDK2.showADG();
		ADGUnitySDK2.resumeADG();
		ADGUnitySDK.loadInterADG();
		this.cameraOb = GameObject.FindGameObjectWithTag("MainCamera");
		this.cameraCtl = this.cameraOb.GetComponent<CameraController>();
		this.resumePannel.SetActive(false);
		this.gameOver = false;
		Time.timeScale = 1f;
		this.timeCtl = 0.016f;
		this.btnAlpah = 1f;
		this.btnDissappearInterval = 0.01f;
		this.fps.text = string.Empty;
		this.frameCount = 0;
		this.prevTime = 0f;
		this.timePlayer = 0.008f;
		this.timeEnemy = 0.008f;
		this.speedLastPlayer = 0.008f;
		this.speedLastEnemy = 0.008f;
		this.maxSpeed = 0.014f;
		this.intervalMeter = 500f;
		this.intervalSpeed = 0.001f;
		this.speedUp = 1.2f;
		this.speedDown = 0.7f;
		this.timeEnemyChase = 1.4f;
		this.isSpeedChangePlayer = false;
		this.isSpeedChangeEnemy = false;
		this.timeLimitPlayer = 0f;
		this.timeLimitEnemy = 0f;
		this.timeUpCntP = 0;
		this.timeUpCntE = 0;
		this.lastDistance = 0;
		QualitySettings.vSyncCount = 0;
		Application.targetFrameRate = 60;
	}

	private void Awake()
	{
		QualitySettings.vSyncCount = 0;
		Application.targetFrameRate = 60;
	}

	/// <summary>
	/// On return from the background with the player alive, both steps and timeScale go to zero and
	/// the resume panel opens. The speedLast baselines are kept for OnResume.
	/// </summary>
	private void OnApplicationPause(bool pauseStatus)
	{
		if (pauseStatus)
		{
			Debug.Log("バックグランドに移行したよ");
			return;
		}
		Debug.Log("バックグランドから復帰したよ");
		if (!this.player.IsDead())
		{
			this.timePlayer = 0f;
			this.timeEnemy = 0f;
			Time.timeScale = 0f;
			this.resumePannel.SetActive(true);
		}
	}

	public void OnResume()
	{
		this.timePlayer = this.speedLastPlayer;
		this.timeEnemy = this.speedLastEnemy;
		Time.timeScale = 1f;
		this.resumePannel.SetActive(false);
	}

	public void OnHome()
	{
		Time.timeScale = 1f;
		SceneManager.LoadScene("Title");
	}

	private void Update()
	{
		// Forces a garbage collection on every 30th frame.
		if (Time.frameCount % 30 == 0)
		{
			GC.Collect();
		}
		if (this.gameOver)
		{
			return;
		}
		// Fades the button by 0.01 alpha per frame, so it is fully transparent after 100 frames.
		if (this.btnAlpah > 0f)
		{
			this.btnAlpah -= this.btnDissappearInterval;
			if (this.btnAlpah < 0f)
			{
				this.btnAlpah = 0f;
			}
			this.btnSet.GetComponent<Image>().color = new Color(1f, 1f, 1f, this.btnAlpah);
		}
		// Uses distance from before this frame's update. For example, 1020 / 500 floors to 2.
		int intervalCount = (int)Mathf.Floor(this.distance / this.intervalMeter);
		this.distanceTemp += Time.deltaTime * 30f;
		this.distance = (int)this.distanceTemp;
		// A rise of more than 100 in one frame is not shown; distance keeps the previous value.
		if (this.distance - this.lastDistance > 100)
		{
			this.distance = this.lastDistance;
			this.lastDistance = this.distance;
		}
		else
		{
			this.lastDistance = this.distance;
		}
		// Each newly crossed interval adds intervalSpeed to the baseline once, so crossing 500
		// takes 0.008 to 0.009. Reaching maxSpeed pins the value.
		if (!this.isSpeedChangePlayer)
		{
			if (this.timePlayer < this.maxSpeed)
			{
				if (this.distance > 0 && intervalCount > this.timeUpCntP)
				{
					this.timeUpCntP++;
					this.timePlayer = this.speedLastPlayer + this.intervalSpeed;
					this.speedLastPlayer = this.timePlayer;
				}
			}
			else
			{
				this.timePlayer = this.maxSpeed;
				this.speedLastPlayer = this.timePlayer;
			}
		}
		else
		{
			this.timeLimitPlayer -= Time.deltaTime;
			if (this.timeLimitPlayer < 0f)
			{
				this.isSpeedChangePlayer = false;
				this.timePlayer = this.speedLastPlayer;
			}
		}
		if (!this.isSpeedChangeEnemy)
		{
			if (this.timeEnemy < this.maxSpeed)
			{
				if (this.distance > 0 && intervalCount > this.timeUpCntE)
				{
					this.timeUpCntE++;
					this.timeEnemy = this.speedLastEnemy + this.intervalSpeed;
					this.speedLastEnemy = this.timeEnemy;
				}
			}
			else
			{
				this.timeEnemy = this.maxSpeed;
				this.speedLastEnemy = this.timeEnemy;
			}
		}
		else
		{
			this.timeLimitEnemy -= Time.deltaTime;
			if (this.timeLimitEnemy < 0f)
			{
				this.isSpeedChangeEnemy = false;
				this.timeEnemy = this.speedLastEnemy;
			}
		}
		// If the player is faster, the enemy runs at 1.1 times its baseline for 0.3 s (0.010
		// becomes 0.011). When they are equal, this happens every 1.4 s. Above 1.4 times the
		// player, the enemy drops to 0.97 times its baseline.
		if (this.timePlayer > this.timeEnemy)
		{
			this.timeEnemy = this.speedLastEnemy * 1.1f;
			this.timeLimitEnemy = 0.3f;
			this.isSpeedChangeEnemy = true;
		}
		else if (this.timePlayer == this.timeEnemy)
		{
			this.timeEnemyChase -= Time.deltaTime;
			if (this.timeEnemyChase < 0f)
			{
				this.timeEnemyChase = 1.4f;
				this.timeEnemy = this.speedLastEnemy * 1.1f;
				this.timeLimitEnemy = 0.3f;
				this.isSpeedChangeEnemy = true;
			}
		}
		else if (this.timePlayer * 1.4f < this.timeEnemy)
		{
			this.timeEnemy = this.speedLastEnemy * 0.97f;
			this.timeLimitEnemy = 0.3f;
			this.isSpeedChangeEnemy = true;
		}
		if (this.distance >= 0)
		{
			// Adds thousands separators, so 12345 shows as "12,345m".
			this.scoreLabel.text = string.Format("{0:#,##0}", this.distance) + "m";
		}
	}

	/// <summary>
	/// For PLAYER, the boost is (gagePer + 1) / 10 of the baseline for gagePer * 0.5 + 0.1 s. At
	/// 0.5 and 0.010 that is 0.0115 for 0.35 s. Any other target sets the enemy to 0.016 * 1.2 for
	/// 0.5 s.
	/// </summary>
	public void SpeedUpStart(string target, float gagePer)
	{
		if (target == "PLAYER")
		{
			this.timePlayer = this.speedLastPlayer + this.speedLastPlayer * (gagePer + 1f) / 10f;
			this.timeLimitPlayer = gagePer * 0.5f + 0.1f;
			this.isSpeedChangePlayer = true;
			this.isSpeedUp = true;
			this.isSpeedDown = false;
			this.cameraCtl.cameraMvTime = 0.1f;
			this.cameraCtl.cameraMvSpeed = gagePer;
			this.cameraCtl.cameraDirection = 1;
			return;
		}
		this.timeEnemy = this.timeCtl * this.speedUp;
		this.timeLimitEnemy = 0.5f;
		this.isSpeedChangeEnemy = true;
	}

	/// <summary>
	/// Mirror of SpeedUpStart. At gagePer 0.5 and baseline 0.010 the player gets 0.0085; any other
	/// target sets the enemy to 0.016 * 0.7.
	/// </summary>
	public void SpeedDownStart(string target, float gagePer)
	{
		if (target == "PLAYER")
		{
			this.timePlayer = this.speedLastPlayer - this.speedLastPlayer * (gagePer + 1f) / 10f;
			this.timeLimitPlayer = gagePer * 0.5f + 0.1f;
			this.isSpeedChangePlayer = true;
			this.isSpeedUp = false;
			this.isSpeedDown = true;
			this.cameraCtl.cameraMvTime = 0.1f;
			this.cameraCtl.cameraMvSpeed = gagePer;
			this.cameraCtl.cameraDirection = -1;
			return;
		}
		this.timeEnemy = this.timeCtl * this.speedDown;
		this.timeLimitEnemy = 0.5f;
		this.isSpeedChangeEnemy = true;
	}

	/// <summary>
	/// Zeroes the baselines as well, so neither OnResume nor a countdown ending can restart motion.
	/// </summary>
	public void GameOver()
	{
		this.timePlayer = 0f;
		this.timeEnemy = 0f;
		this.speedLastPlayer = 0f;
		this.speedLastEnemy = 0f;
	}

	private int CalcScore()
	{
		return (int)this.player.transform.position.z;
	}

	public PlayerController player;

	public CameraController cameraCtl;

	public GameObject cameraOb;

	public Image btnSet;

	private float btnAlpah;

	private float btnDissappearInterval;

	public GameObject resumePannel;

	public Text scoreLabel;

	public int distance;

	/// <summary>
	/// Float accumulator behind the integer distance.
	/// </summary>
	private float distanceTemp;

	private float intervalMeter = 300f;

	public bool gameOver;

	public float timeCtl;

	public float timePlayer;

	public float timeEnemy;

	public float timeLimitPlayer;

	private float timeLimitEnemy;

	private float speedLastPlayer;

	private float speedLastEnemy;

	public bool isSpeedChangePlayer;

	private bool isSpeedChangeEnemy;

	private float speedUp;

	private float speedDown;

	private float intervalSpeed = 0.1f;

	public bool isSpeedUp;

	public bool isSpeedDown;

	private int timeUpCntP;

	private int timeUpCntE;

	private float maxSpeed = 2.47f;

	private float timeEnemyChase;

	public Text fps;

	private bool debugMode;

	private int frameCount;

	private float prevTime;

	private float countTime;

	private int lastDistance;
}
