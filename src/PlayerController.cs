/*
 * Drives the runner character each frame through a CharacterController: forward speed accelerates
 * up to a cap, a fixed amount is subtracted from vertical velocity each frame, and jumps, springs,
 * water and fans change that velocity. Start finds the scene controllers by tag, applies
 * bought-item effects and consumes those items from PlayerPrefs. Update takes its time step from
 * the game controller, runs the death fall once dead, otherwise applies drag-slider speed
 * commands, landing logic and movement. Wall hits, the stage end, the debug key or ColliderDead
 * mark death, and RecordDistance then stores the distance records and sends rankings once.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;


public class PlayerController : MonoBehaviour {

	/// <summary>
	/// Keeps only the latest spawned hit tip: hitAnimation removes index 0 before adding, so the
	/// list holds at most one entry.
	/// </summary>
	private List<GameObject> hitList = new List<GameObject>();

	private CharacterController controller;
	private Animator animator;

	/// <summary>
	/// Velocity in local space (y vertical, z forward), turned into world space with
	/// TransformDirection before each Move.
	/// </summary>
	private Vector3 moveDirection = Vector3.zero;

	public GoogleAnalyticsV3 googleAnalytics;
	public BroadCastController broadcast;

	public float gravity;
	public float speedZ;
	public float speedJump;
	public float accelerationZ;
	public int countJump; //ジャンプ回数
	public bool isJump;//ジャンプフラグ
	/// <summary>
	/// Vertical velocity stored after gravity each frame; the landing branch reads it to pick the
	/// bounce height.
	/// </summary>
	public float lastMoveY;
	public float lastFlatY;

	public bool isDead; //死亡フラグ

	public bool isJumpWait; //ジャンプ判定連続処理修正用
	/// <summary>
	/// Presses allowed in the grace window while airborne; refilled to 20 on every grounded frame.
	/// </summary>
	private int jumpConLimit;  //ジャンプ判定連続処理回数制限
	/// <summary>
	/// Seconds since the last jump, summed in Update and reset to 0 by every jump path.
	/// </summary>
	public float timerJump; //ジャンプ判定連続処理修正用
	/// <summary>
	/// Normal jump count before landing: 2, or 3 with ITEM_USE2.
	/// </summary>
	private int jumpLimit;


	private float timerEnd; //死亡実況終了までの時間
	/// <summary>
	/// Step used for all player motion; Update copies it from the game controller each frame.
	/// </summary>
	private float timeDelta;

	private bool isFirstOneTime;//初回のみ処理用

	/// <summary>
	/// Set on the first RecordDistance call so later deaths do not record twice.
	/// </summary>
	private bool isRecord;//死後は記録しないようにする制御用
	/// <summary>
	/// isSpring and isWater are cleared by the next Update after use, while isFan stays set until
	/// OnTriggerExit.
	/// </summary>
	private bool isSpring;//バネに乗った用
	private bool isWater;//水に入った用
	private bool isFan;//プロペラに乗った用

	public CameraController cameraCtl;
	public GameObject cameraOb;
	public ResultController resultCtl; //リザルト画面表示用

	public GameObject stage;
	public StageGenerator sgGene;

	public GameObject gameCtlOb;
	public GameConroller gameCtl;

	public GameObject charBody;
	public GameObject hitTip; //吹っ飛びTIP

	//ドラッグ用操作
	private float dragClickStart;
	private float dragClickEnd;
	private float dragClickMoving;

	/// <summary>
	/// "L" when the pointer moved down from the press point, "R" otherwise, empty when not
	/// dragging.
	/// </summary>
	private string dragDirection;


	public Image BtnJump;

	public Image touchImg;

	public GameObject soundOb;
	public SoundController soundCtl;


	//スライダー制御用
	public List<float> flatYList = new List<float>();
	public List<float> flatXList = new List<float>();

	private Slider sliderRight;
	private Slider sliderLeft;

	public Image sliderBCenter;
	public Image sliderBLeft;
	public Image sliderBRight;

	/// <summary>
	/// Screen y of the three slider images, captured in Start so the drag can place the centre knob
	/// between them.
	/// </summary>
	private float sliderPositionCenter;
	private float sliderPositionLeft;
	private float sliderPositionRight;

	private bool isSliderMove;

	/// <summary>
	/// Drag distance scaled to 0..1 over 210 pixels.
	/// </summary>
	private float gageRight;
	private float gageLeft;


	// ギアボタンセット
	public GameObject gageBtnSet;


	// Use this for initialization
	void Start () {
		controller = GetComponent<CharacterController>();
		animator = GetComponent<Animator>();
		animator.SetTrigger("run");


		// Seeds both windows with two entries so index 0 and 1 exist before the first stage hit.
		flatYList.Add(0f);
		flatYList.Add(0f);
		flatXList.Add(0f);
		flatXList.Add(0f);

		isDead = false;
		// Death moves the body only while this count is above zero, so the fall lasts at most 300
		// calls.
		deadCnt = 300;
		animator.SetBool("dead", false);

		// Upper bound in seconds of the grace window checked in Jump; timerEnd is the countdown
		// before the ad is shown after death.
		timerWait = 0.198f;
		timerEnd = 0.11f;

		isClickJump = false;

		isRecord = false;

		isSpring = false;
		isWater = false;
		isFan = false;

		dragClickStart = 0f;
		dragClickEnd = 0;
		this.dragDirection = string.Empty;

		BtnJump.color = new Color(1f,1f,1f,1f);


		cameraOb = GameObject.FindGameObjectWithTag("MainCamera");
		cameraCtl = cameraOb.GetComponent<CameraController>();

		soundOb = GameObject.FindGameObjectWithTag("SoundCtl");
		soundCtl = soundOb.GetComponent<SoundController>();

		stage = GameObject.FindGameObjectWithTag("StageGene");
		sgGene = stage.GetComponent<StageGenerator>();
		print(sgGene);

		gameCtlOb = GameObject.FindGameObjectWithTag("GameController");
		gameCtl = gameCtlOb.GetComponent<GameConroller>();

		// Clears this run's result flags; RecordDistance and the death handlers set them again.
		PlayerPrefs.SetInt("IsHighScore",0);
		PlayerPrefs.SetInt("EndType",0);
		PlayerPrefs.SetInt("Score1Txt",0);


		isFirstOneTime = true; 

		// Used only until the first Update replaces it with the game controller's value.
		timeDelta = Time.deltaTime;


		sliderRight = GameObject.Find("SliderRight").GetComponent<Slider>();
		sliderLeft = GameObject.Find("SliderLeft").GetComponent<Slider>();

		sliderRight.value = 0.0f;
		sliderLeft.value = 0.0f;
		gageBtnSet.SetActive(true);


		jumpConLimit = 20;


		sliderPositionCenter = sliderBCenter.transform.position.y;
		sliderPositionLeft = sliderBLeft.transform.position.y;
		sliderPositionRight = sliderBRight.transform.position.y;

		// Side slider images start fully transparent.
		sliderBLeft.color = new Color(1f,1f,1f,0f);
		sliderBRight.color = new Color(1f,1f,1f,0f);


		//ビックアイテムとシールド使用中はサイズを大きく
		if(PlayerPrefs.GetInt("ITEM_USE1") == 1){
			transform.localScale = new Vector3(0.5f,0.5f,0.5f);
			controller.height = 1.6f;
			controller.radius = 0.88f;
			controller.slopeLimit = 50f;
			controller.stepOffset = 0.1f;
			UseItem(1);
			speedJump = 10.8f;
		}else{
			transform.localScale = new Vector3(0.1f,0.1f,0.1f);
		}

		//ハイジャンプ使用中はジャンプ数を３回に
		if(PlayerPrefs.GetInt("ITEM_USE2") == 1){
			UseItem(2);
			jumpLimit = 3;
			speedJump = 10.8f;
		}else{
			jumpLimit = 2;
		}
		googleAnalytics.LogScreen("Game Screen");
	}




	//アイテム数減算関数
	void UseItem(int num){
		int haveFreeN;
		int haveBuyN;
		if(num == 1){
			haveFreeN = PlayerPrefs.GetInt("ITEM_HAVE_FREE1");
			if(haveFreeN > 0){
				haveBuyN = PlayerPrefs.GetInt("ITEM_HAVE_FREE1") - 1; //無料アイテムがあれば無料アイテムを利用
				if(haveBuyN < 0) haveBuyN = 0;
				PlayerPrefs.SetInt("ITEM_HAVE_FREE1",haveBuyN); //ITEMを更新
			}else{	
				haveBuyN = PlayerPrefs.GetInt("ITEM_HAVE1") - 1;
				if(haveBuyN < 0) haveBuyN = 0;
				PlayerPrefs.SetInt("ITEM_HAVE1",haveBuyN); //ITEMを更新
			}
		}else{
			haveFreeN = PlayerPrefs.GetInt("ITEM_HAVE_FREE2");
			if(haveFreeN > 0){
				haveBuyN = PlayerPrefs.GetInt("ITEM_HAVE_FREE2") - 1; //無料アイテムがあれば無料アイテムを利用
				if(haveBuyN < 0) haveBuyN = 0;
				PlayerPrefs.SetInt("ITEM_HAVE_FREE2",haveBuyN); //ITEMを更新
			}else{	
				haveBuyN = PlayerPrefs.GetInt("ITEM_HAVE2") - 1;
				if(haveBuyN < 0) haveBuyN = 0;
				PlayerPrefs.SetInt("ITEM_HAVE2",haveBuyN); //ITEMを更新
			}
		}
		PlayerPrefs.Save(); //Save処理は詰め込んでもＯＫ。１回にまとめるだけでＯＫ
	}




	//死亡後は物理法則に従う
	public int deadCnt;
	/// <summary>
	/// While grounded adds gravity*timeDelta to y; airborne stops forward motion and subtracts 1.8
	/// times that. Example: gravity 20, step 0.02 gives +0.4 grounded, -0.72 airborne. The score
	/// label is cleared on each call.
	/// </summary>
	void Death(){
		if(deadCnt > 0){
			deadCnt--;
			if(controller.isGrounded){
				moveDirection.y += gravity * timeDelta *1f;
			}else{
				moveDirection.z = 0.0f;
				moveDirection.y -= gravity * timeDelta * 1.8f;
			}
			
			Vector3 globalDirection = this.transform.TransformDirection(moveDirection);
			controller.Move(globalDirection * timeDelta);
			gameCtl.scoreLabel.text = string.Empty;
		}
	}





	// Update is called once per frame
	void Update () {

		// The background music starts on the first Update, not in Start.
		if(isFirstOneTime){
			isFirstOneTime = false;
			soundCtl.PlayBgm("bgm2");
		}

		timeDelta = gameCtl.timePlayer;

		timerJump += timeDelta; //後に他のゲームオブジェクトにセットしてもOK

		// Once dead, only the fall and the timerEnd countdown run; after it drops below zero
		// ShowAd is called on every later frame.
		if(isDead){
			Death();
			timerEnd -= timeDelta;
			if(timerEnd < 0.0f){
				resultCtl.ShowAd();
			}
			return;//プレイヤーの動作は終了
		}



		//スライダー動作用
		if(isSliderMove){
			if(this.dragDirection == "L"){
				gameCtl.SpeedDownStart("PLAYER",this.gageLeft);
			}else if(this.dragDirection == "R"){
				gameCtl.SpeedUpStart("PLAYER",this.gageRight);
			}
		}




		// Landing resets the jump count and the grace-window allowance.
		if( controller.isGrounded ){
			countJump = 0;
			jumpConLimit = 20;
			//段差判定
			if(flatYList[0] > flatYList[1]){ //上り坂
				charBody.transform.rotation = Quaternion.Euler(new Vector3(18,0,0 ));
			}else if(flatYList[0] < flatYList[1]){ //下り坂
				charBody.transform.rotation = Quaternion.Euler(new Vector3(-12,0,0 ));
			}else{ //平坦
				charBody.transform.rotation = Quaternion.Euler(new Vector3(0,0,0 ));
			}



			// Faster falls give a higher bounce: lastMoveY -16 is not below -20 but is below -15,
			// so y becomes 4.0.
			if( isJump ){
				soundCtl.PlaySe("landing");
				if(lastMoveY < -20.0f){
					moveDirection.y = 7.0f; //*で衝突判定を調整
				}else if(lastMoveY < -15.0f){
					moveDirection.y = 4.0f;
				}else if(lastMoveY < -12.0f){
					moveDirection.y = 3.0f;
				}else{
					moveDirection.y = 2.0f;
				}
				animator.SetTrigger("land");
				isJump = false;
				animator.SetBool("jump", false);
			}



		}

		// Space or the flag set by ClickJump; Jump clears the flag.
		if(Input.GetKeyDown("space") || isClickJump == true){
			Jump();

		}

		// The d key forces death like a wall hit, but sets no EndType and plays no sound.
		if(Input.GetKeyDown("d")){
			animator.Play("death");
			isDead = true;
			animator.SetBool("dead", true);
			Death();
			DisappearBtn();
			cameraCtl.isPlayerDead = true;
			this.RecordDistance();
		}


		// 走行中加速
		var moveZ = moveDirection.z + accelerationZ * timeDelta;
		if(isSpring){
			charBody.transform.rotation = Quaternion.Euler(new Vector3(330,0,0)); //調整用
			moveDirection.z = Mathf.Clamp(moveZ * 1.5f, 0f, speedZ*10f);
			isSpring = false;
			moveDirection.y -= 0.8f;
		}else if(isWater){
			moveDirection.z = Mathf.Clamp(moveZ, 0f, speedZ/2f);
			isWater = false;
			moveDirection.y -= 0.8f;
		}else if(isFan){
			charBody.transform.rotation = Quaternion.Euler(new Vector3(330,0,0)); //調整用
			moveDirection.z = Mathf.Clamp(moveZ, 0f, speedZ/1.6f);
			moveDirection.y -= 4.6f;

		}else{
			moveDirection.z = Mathf.Clamp(moveZ, 0f, speedZ);
	
			moveDirection.y -= 0.8f; //重力
		}
		// Stored after gravity so the landing check sees the falling speed.
		lastMoveY = moveDirection.y;

		Vector3 globalDirection = this.transform.TransformDirection(moveDirection);
		controller.Move(globalDirection * timeDelta);

		// Zeroed after a grounded move so downward speed does not pile up while running.
		if(controller.isGrounded){
			moveDirection.y = 0.0f; //地面にいると、yが下部判定「３」となり、「３」の高さの壁に上ってしまうので調整
		}

		if(!isDead){
			animator.SetBool("run", (moveDirection.z > 0));
		}

	}


	public bool isClickJump;
	/// <summary>
	/// Only sets a flag; the jump runs in the next Update.
	/// </summary>
	public void ClickJump(){
		isClickJump = true;
	}



	public void OnMouseDown(){
		dragClickStart = Input.mousePosition.y;
	}
	public void OnMouseDrag(){
		this.dragClickMoving = Input.mousePosition.y;
		this.dragClickEnd = 0f; //画面前部の端に行った時の対策
		
		// A drag beyond 210 pixels sets the gauge to 1 and snaps the knob to that side; shorter
		// drags scale it, starting slider commands only past 10 pixels. Example: dragging down 105
		// pixels gives gageLeft 0.5 and puts the knob halfway to the left image.
		if(dragClickStart > this.dragClickMoving){
			this.dragDirection = "L"; //左
			if(dragClickStart - this.dragClickMoving > 210f){
				this.gageLeft = 1f;
				sliderBCenter.transform.position = new Vector3(sliderBCenter.transform.position.x,sliderPositionLeft,sliderBCenter.transform.position.z);
				isSliderMove = true;
			}else{
				this.gageLeft = (dragClickStart - this.dragClickMoving) / 210f;
				sliderBCenter.transform.position = new Vector3(sliderBCenter.transform.position.x,sliderPositionCenter - (sliderPositionCenter - sliderPositionLeft) * gageLeft,sliderBCenter.transform.position.z);
				if(dragClickStart - this.dragClickMoving > 10){
					isSliderMove = true;
				}
			}
		}else{
			this.dragDirection = "R"; //右
			if(this.dragClickMoving - dragClickStart > 210f){
				this.gageRight = 1f;
				sliderBCenter.transform.position = new Vector3(sliderBCenter.transform.position.x,sliderPositionRight,sliderBCenter.transform.position.z);
				isSliderMove = true;
			}else{
				this.gageRight = (this.dragClickMoving - dragClickStart) / 210f;
				sliderBCenter.transform.position = new Vector3(sliderBCenter.transform.position.x,sliderPositionCenter + (sliderPositionRight - sliderPositionCenter) *gageRight,sliderBCenter.transform.position.z);
				if(this.dragClickMoving - dragClickStart > 10){
					isSliderMove = true;
				}
			}
		}


		// Both Slider values are forced to 0 on each drag event.
		sliderRight.value = 0f;
		sliderLeft.value = 0f;

	}

	/// <summary>
	/// Release stops the speed commands and returns the knob to the centre.
	/// </summary>
	public void OnMouseUp(){ //ドラッグ終了
		this.dragClickEnd = Input.mousePosition.y;
		this.dragDirection = string.Empty;

		isSliderMove = false;
		sliderBCenter.transform.position = new Vector3(sliderBCenter.transform.position.x,sliderPositionCenter,sliderBCenter.transform.position.z);
	}


	//ウインドウをクリックして、ジャンプ
	public void Jump() {
		isClickJump = false; //クリックジャンプフラグ初期化

		if(IsDead()){
			return;//プレイヤーの動作は終了
		}


		//ジャンプ判定連続処理修正用
		isJumpWait = false;
		// While airborne, each press spends one allowance; a press between 0.104 s and timerWait
		// after the last jump sets isJumpWait, allowing an extra jump even after jumpLimit is
		// reached.
		if(isJump == true && isDead == false){
			jumpConLimit--;
			print("timerJump : " + timerJump);

			//0.104秒がぎりぎり許容できる限界
			if(0.104f < timerJump && timerJump <= timerWait && jumpConLimit > 0){
				isJumpWait = true;
			}

		}




		// Regular jump: the first plays jump1, later ones jump2, and vertical speed becomes
		// speedJump.
		if (countJump < jumpLimit) {
			if(countJump == 0){
				soundCtl.PlaySe("jump1");
			}else{
				soundCtl.PlaySe("jump2");
			}

			isJump = true;
			timerJump = 0.0f; //ここでリセットしているので、外部でセットしなくても大丈夫
			moveDirection.y = speedJump;
			charBody.transform.rotation = Quaternion.Euler(new Vector3(330,0,0 ));

			animator.SetBool("jump", true);
			countJump++;

		} else if(isJumpWait) { //連続修正ジャンプ用

			soundCtl.PlaySe("jump3");
			isJump = true;
			timerJump = 0.0f; //ここでリセットしているので、外部でセットしなくても大丈夫
			moveDirection.y = speedJump;
			charBody.transform.rotation = Quaternion.Euler(new Vector3(330,0,0 ));
			animator.SetBool("jump", true);
			countJump++;
		}

		// A count above 2 comes from item 2 or grace jumps and is reported to the broadcast
		// controller.
		if(countJump > 2){
			broadcast.getBroadcastJump(countJump);
		}

	}




	//FREEアイテム使用処理
	public void JumpFree() {
		isClickJump = false; //クリックジャンプフラグ初期化

		soundCtl.PlaySe("jump3");
		isJump = true;
		timerJump = 0.0f; //ここでリセットしているので、外部でセットしなくても大丈夫
		moveDirection.y = 10.0f;
		charBody.transform.rotation = Quaternion.Euler(new Vector3(330,0,0 ));
		animator.SetBool("jump", true);
	}




	public bool IsDead(){
		return isDead;
	}

	public float timerWait;



	/// <summary>
	/// Hides the jump button by setting its alpha to zero and turns off the gear buttons.
	/// </summary>
	void DisappearBtn(){

		BtnJump.color = new Color(1f,1f,1f,0f);

		gageBtnSet.SetActive(false);
	}

	/// <summary>
	/// Spawns the hit tip at the player's x and the given transform's y and z.
	/// </summary>
	private void hitAnimation(Transform character){
		if(hitList.Count > 0) hitList.RemoveAt(0);
		GameObject tipLabel = (GameObject)Instantiate (this.hitTip, new Vector3(transform.position.x, character.position.y, character.position.z), Quaternion.identity);
		hitList.Add(tipLabel);
	}

	/// <summary>
	/// Marks death without calling Death, setting the camera's isPlayerDead flag or setting
	/// EndType; Update runs the fall from the next frame.
	/// </summary>
	public void ColliderDead(){ //プレイヤーは死ぬが、敵は動くタッチ時
		if(!isDead){
			animator.Play("death");
			isDead = true;
			animator.SetBool("dead", true);
			DisappearBtn();
			cameraCtl.playDeadPosition = transform.position; //実況カメラ用
			
			hitAnimation(transform); //実況カメラ用
			RecordDistance();
		}
	}

	
	void OnControllerColliderHit(ControllerColliderHit hit){
		if(IsDead()){
			return;//プレイヤーの動作は終了
		}

		if ( hit.gameObject.tag == "Wall" ) {
			print("WALL");
			soundCtl.PlaySe("dead2");
			animator.Play("death");
			isDead = true;
			animator.SetBool("dead", true);
			Death();
			DisappearBtn();
			cameraCtl.isPlayerDead = true;
			// EndType 3 when the stage generator reports the enemy on screen, else 1.
			if(sgGene.enemyAppear == true){
				PlayerPrefs.SetInt("EndType",3);
			}else{
				PlayerPrefs.SetInt("EndType",1);
			}
			cameraCtl.playDeadPosition = transform.position; //実況カメラ用

			hitAnimation(transform); //実況カメラ用
			RecordDistance();
		}

		if ( hit.gameObject.tag == "Stage" ) {

			// Appends the new stage position and drops the oldest, keeping two entries.
			flatYList.Add(hit.gameObject.transform.position.y);
			flatYList.RemoveAt(0);
			flatXList.Add(hit.gameObject.transform.position.x);
			flatXList.RemoveAt(0);
		}
	}


	
	void OnTriggerEnter( Collider col ){

		switch(col.gameObject.tag){
		// Launches upward at 28; isSpring makes the next Update boost forward speed.
		case "Spring":
			isSpring = true;
			moveDirection.y = 28.0f;
			soundCtl.PlaySe("spring");
			animator.SetBool("jump", true);

			break;
		// Ends the run without the death animation; EndType 3 with the enemy on screen, else 2.
		case "StageEnd":
			isDead = true;
			cameraCtl.isPlayerDead = true;
			if(sgGene.enemyAppear == true){
				PlayerPrefs.SetInt("EndType",3);
			}else{
				PlayerPrefs.SetInt("EndType",2);
			}
			RecordDistance();
			break;
		}
	}
	/// <summary>
	/// Runs on every physics step while overlapping, so a fan holds y at 8.6 and water is flagged
	/// again each step.
	/// </summary>
	void OnTriggerStay( Collider col ){
		if(col.gameObject.tag == "Water"){
			isWater = true;
			soundCtl.PlaySe("water");
		}
		if(col.gameObject.tag == "Bridge"){
			soundCtl.PlaySe("bridge");
		}


		if(col.gameObject.tag == "Fan"){
			isFan = true;
			moveDirection.y = 8.6f;
		}
	}
	void OnTriggerExit( Collider col ){
		if(col.gameObject.tag == "Fan"){
			isFan = false;
		}
		if(col.gameObject.tag == "Water"){
			soundCtl.StopSe("water");
		}
		if(col.gameObject.tag == "Bridge"){
			soundCtl.StopSe("bridge");
		}
	}


	/// <summary>
	/// Sets gameOver, updates the best distance and IsHighScore, stores the latest distance, adds
	/// to the running total, sends both to rankings and saves.
	/// </summary>
	private void RecordDistance(){
		if(isRecord == true){
			return;
		}

		gameCtl.gameOver = true;


		isRecord = true;
		print("GAME OVER");


		var distance = gameCtl.distance;

		// ハイスコア
		if (PlayerPrefs.GetInt("Distance") < distance) {
			PlayerPrefs.SetInt("Distance", distance);
			PlayerPrefs.SetInt("IsHighScore",1);
		}

		// 最新記録
		PlayerPrefs.SetInt("PresentDistance", distance);
		
		// 合計
		var total = PlayerPrefs.GetInt("TotalDistance") + distance;
		PlayerPrefs.SetInt("TotalDistance", total);


		// ランキング送信
		SingletonMonoBehaviour<RankingManager>.Instance.SendRanking(RankingManager.RankingType.Score1, distance);
		SingletonMonoBehaviour<RankingManager>.Instance.SendRanking(RankingManager.RankingType.Score2, total);

		PlayerPrefs.Save();
		FindObjectOfType<SaveController>().SaveData();

		// Rounds up to a multiple of 100 for the screen name: 234 gives 300, 200 stays 200.
		googleAnalytics.LogScreen("Distance_" + Mathf.Ceil(distance / 100f) * 100);
	}
	
}
