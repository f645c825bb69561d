/*
 * Builds an endless course along the z axis from tiles 0.16 units apart, keeping preInstantiate
 * tiles ahead of the character and destroying the oldest ones behind. Update turns the character's
 * z into a tile index and calls UpdateStage. UpdateStage lets JudgeCourse pick a segment type and
 * queue its layout as integer codes in mapList, then calls GenerateStage once per new tile.
 * GenerateStage pops one code per tile and uses presentType, yData and upDown to choose a ground,
 * hole or trap prefab and its height. Segment choice reads a shared distance field, written from
 * the game controller in JudgeCourse and from the player's z elsewhere, so the course gets harder
 * as the run goes on. Enemies spawn from UpdateStage at tile-index intervals, and isEnemyDead
 * clears the spawn state again.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Expects character, player and the prefab arrays to be assigned on the component: stageTips needs
/// indices 0 and 1, trapTips indices 0 to 4, and stageTipsHole and enemyTips index 0.
/// </summary>
public class StageGenerator : MonoBehaviour
{
		//タイルサイズ
		private const float StageTipSize = 0.16f;

		//現在のstagetipsの生成数
		private int currentTipIndex;

		//敵のprefab
		public GameObject[] enemyTips;
		/// <summary>
		/// True from an enemy spawn until isEnemyDead runs; while it is set, UpdateStage spawns no
		/// further enemy.
		/// </summary>
		public bool enemyAppear;

		//プレイヤー
		public Transform character;

		/// <summary>
		/// Read only for its z position, which getUpdown and suddenWallIntervalReset copy into
		/// distance.
		/// </summary>
		public PlayerController player;

		//フィールドのprefab
		public GameObject[] stageTips;
		/// <summary>
		/// Only index 0 is read, since rnd1 stays 0; these tiles are placed lower than ground tiles
		/// and form the gaps.
		/// </summary>
		public GameObject[] stageTipsHole;

		//miscのprefab
		public GameObject[] trapTips;

		//ステージを細くし始めるティップのインデックス値となります
		//マイナスにすればそこからステージが現れます.
		public int startTipIndex;

		//一度に生成するティップ数
		public int preInstantiate;

		//上り下り処理用変数
		public float yData;
		/// <summary>
		/// X position of every tile; once distance exceeds 1, GenerateStage sets it back to 0 on
		/// each call.
		/// </summary>
		private float xData;
		public float landYData;
		/// <summary>
		/// Slope direction, set by getUpdown once per segment: 1 raises yData per ground tile, -1
		/// lowers it, 0 keeps it.
		/// </summary>
		public int upDown;

		//急な坂処理用変数
		private int suddenWallInterval;
		/// <summary>
		/// Set when a step-up tile is placed, so that the next ground tile uses stageTips[0]; that
		/// tile clears it.
		/// </summary>
		private bool isSetSuddenWall;

		//画面端消去用
		public int tipNum;

		//距離
		public int distance;

		//ゲームスタート用
		public GameObject gameCtlOb;
		/// <summary>
		/// Supplies the distance read at the start of JudgeCourse; found by tag in Start.
		/// </summary>
		public GameConroller gameCtl;

		//細まり曲がり処理用変数
		private float curveRange, curveInterval, targetCurve;
		/// <summary>
		/// A new curve target and step are drawn whenever isCurveEnd is true, and isCurveRight
		/// flips the sign of the target each time.
		/// </summary>
		private bool isCurveEnd, isCurveRight;
		private float stageXPlace;

		private bool isRestore;

		//敵用
		public bool enemyDead;
		/// <summary>
		/// Spawn period in tiles; UpdateStage spawns an enemy when its target tile index is a
		/// multiple of this value.
		/// </summary>
		private int enemyApperTime;

		//罠用
		private int trapTime;
		/// <summary>
		/// Last trap roll, from 5 to 9, used to reroll once so the same trap is less likely to come
		/// twice in a row.
		/// </summary>
		private int trapLast;

		//バネ用
		private bool isSpringSet;
		/// <summary>
		/// Drawn as 1 to 36 with each spring segment; ground tiles after the spring are raised by
		/// springYRand / 10, which is 0.1 to 3.6 units.
		/// </summary>
		private int springYRand;

		//通った道用
		private int lastStageTip;

		//小さい崖用
		private bool isSmallMountian;

		//ステージ用
		public float cubuYSize = 2.5f;

		//生成されたステージリスト
		public List<GameObject> generatedStageList = new List<GameObject>();

		//ステージにつかうmap用
		public List<int> mapList = new List<int>();
		public List<int> upDownList = new List<int>();

		//キューブ上り下り設定用Dic
		public Dictionary<int,float> upDownFormList = new Dictionary<int, float>();

		//崖インターバル
		public int cliffInterval = 10;

		//わけわからんけどこれで進めるはず
		public string lastType = "flat";
		/// <summary>
		/// Segment type chosen by JudgeCourse, which GenerateStage branches on. lastType is copied
		/// from it at the end of JudgeCourse, so while a segment's tiles are built both fields hold
		/// the same value; only inside JudgeCourse does lastType still name the previous segment.
		/// </summary>
		public string presentType = "flat";

		public bool test = true;

		/// <summary>
		/// Resets the spawn period and both flags so a new enemy can appear, and drops the oldest
		/// entry of enemyList; the enemy GameObject itself is not destroyed here, and an empty list
		/// is left as it is.
		/// </summary>
		public void isEnemyDead(){
				enemyApperTimeReset();
				enemyAppear = false;
				enemyDead = true;
				if(enemyList.Count > 0){
						enemyList.RemoveAt(0);
				}
		}

		//敵野リスト
		public List<GameObject> enemyList = new List<GameObject>();

		/// <summary>
		/// suddenWallIntervalReset reads player's position, so player must be assigned before Start
		/// runs.
		/// </summary>
		void Start(){
				// Starting one below startTipIndex makes the first UpdateStage build startTipIndex
				// as its first tile.
				currentTipIndex = startTipIndex - 1;
				cliffIntervalReset();

				//急な坂用初期化
				suddenWallIntervalReset();
				isSetSuddenWall = false;

				//敵
				enemyApperTimeReset();
				enemyAppear = false;
				enemyDead = false;

				//バネ
				isSpringSet = false;
				//罠
				trapTimeReset();
				trapLast = 0;
				springYRand = 0;

				// 1 means the previous tile was ground and 0 means a hole; it selects stageTips[1]
				// or stageTips[0] for the next ground tile.
				lastStageTip = 1;

				//ステージ用map初期値&細まり初期値&曲がりイニシャライズ
				yData = 0;
				xData = 0;
				curveInterval = 0;
				isCurveEnd = true;
				isCurveRight = false;

				gameCtlOb = GameObject.FindGameObjectWithTag ("GameController");
				gameCtl = gameCtlOb.GetComponent <GameConroller> ();
		}

		void Update(){
				// Truncates to a tile index: at z = 1.0, 1.0 / 0.16 = 6.25 gives tile 6, and with
				// preInstantiate = 20 the course is extended to tile 26.
				int charPos = (int)(character.position.z / StageTipSize);

				// UpdateStage runs only when the target lies past the last built tile, so standing
				// still or moving back builds nothing.
				if(charPos + preInstantiate > currentTipIndex){
						UpdateStage(charPos + preInstantiate);
				}
		}
		
		/// <summary>
		/// Extends the course up to toTipIndex inclusive, spawns an enemy when one is due, then
		/// trims old tiles.
		/// </summary>
		private void UpdateStage(int toTipIndex){
				if(toTipIndex <= currentTipIndex){
						return;
				}

				//その場で事項した道を判断
				JudgeCourse();

				// Only the end index is tested, so a multiple of enemyApperTime that one call
				// jumps past spawns nothing.
				if(toTipIndex % enemyApperTime == 0 && !enemyAppear){
						enemyAppear = true;
						enemyDead = false;

						// Spawned 1 unit above and 0.9 units behind the character.
						GameObject enemyOb = (GameObject)Instantiate(enemyTips[0], new Vector3(character.position.x, character.position.y + 1.0f, character.position.z + (-0.9f)), Quaternion.identity);
						enemyList.Add(enemyOb);

						//穴に落ちていたら回収するやつ
						RaycastHit hit;
						// Casts up to 20 rays down: while the ground under the enemy is tagged
						// Hole, the enemy drops to the hit point, moves 0.2 further back and tests
						// again; the first hit without that tag, or a miss, ends the loop.
						for(int i=0; i<20; i++){
								if(Physics.Raycast(enemyOb.transform.position, Vector3.down, out hit, Mathf.Infinity)){
										if(hit.transform.tag == "Hole"){
												enemyOb.transform.position = new Vector3(enemyOb.transform.position.x, hit.point.y, enemyOb.transform.position.z + (-0.2f));
												continue;
										}
								}
								break;
						}
				}

				// Builds each missing tile in order, and each GenerateStage call consumes one
				// mapList entry.
				for(var i = currentTipIndex + 1; i <= toTipIndex; i++){
						GameObject stageOb = GenerateStage(i);
						generatedStageList.Add(stageOb);
				}

				// Keeps at most preInstantiate + 48 tiles alive by destroying from the front of
				// the list, which is the tile furthest behind.
				while(generatedStageList.Count > preInstantiate + 48){
						DestroyOldestStage();
				}

				currentTipIndex = toTipIndex;
		}

		/// <summary>
		/// Picks the next segment and queues its layout in mapList, but only when the queue is
		/// empty. Codes are 0 hole tile, 1 ground, 2 marsh trap, 3 bridge, 4 spring and 5 fan;
		/// codes 2 to 5 act only while presentType is the matching trap. trapTime counts down on
		/// every call, including calls that return early.
		/// </summary>
		void JudgeCourse(){
				//罠タイム減算
				trapTime--;

				//まだ生成中...
				if(mapList.Count > 0)
						return;

				//距離
				distance = gameCtl.distance;

				//穴の穴率とか
				int holeDrand = 4;
				// holeBand lengthens the ground runs around gaps, smallhole sets short gaps and
				// toyama long ones; these defaults apply from distance 6000 on.
				int holeBand = 2;
				int smallhole = 5;
				int toyama = 10 + 1;

				//距離によって道の起伏度を変える
				if(distance < 500){
						// Below 500, hole segments are rarest: holeDrand 10 makes them 1 in 10,
						// against 1 in 4 with the default.
						holeDrand = 10;
						holeBand = 10;
						smallhole = 1;
						toyama = 4 + 1;
				}else if(distance < 1000){
						holeDrand = 9;
						holeBand = 9;
						smallhole = 2;
						toyama = 5 + 1;
				}else if(distance < 1500){
						holeDrand = 8;
						holeBand = 8;
						smallhole = 3;
						toyama = 6 + 1;
				}else if(distance < 2000){
						holeDrand = 7;
						holeBand = 7;
						smallhole = 4;
						toyama = 7 + 1;
				}else if(distance < 2500){
						holeDrand = 6;
						holeBand = 6;
						smallhole = 4;
						toyama = 8 + 1;
				}else if(distance < 3000){
						holeDrand = 6;
						holeBand = 5;
						smallhole = 5;
						toyama = 10 + 1;
				}else if(distance < 4000){
						holeDrand = 5;
						holeBand = 4;
						smallhole = 5;
						toyama = 10 + 1;
				}else if(distance < 5000){
						holeDrand = 5;
						holeBand = 3;
						smallhole = 5;
						toyama = 10 + 1;
				}else if(distance < 6000){
						holeDrand = 5;
						holeBand = 3;
						smallhole = 5;
						toyama = 10 + 1;
				}

				//平坦か穴かの違い
				int rand = getRand() % holeDrand + 1;
				// rand runs from 1 to holeDrand; 4 gives a hole, and 3 gives a downhill one time
				// in three. With holeDrand 10 that is a 1/10 hole and a 1/30 downhill; with 4 it
				// is 1/4 and 1/12.
				presentType = "flat";
				if(rand == 4){
						presentType = "hole";
				}else if(rand == 3 && getRand() % 3 == 0){
						presentType = "downhill";
				}

				//トラップの山
				if(trapTime < 0){
						// A trap is due once trapTime drops below zero. The roll is 5 to 8 below
						// distance 1400 and 5 to 9 beyond, rerolled once if it matches trapLast; 9
						// matches no trap, so presentType stays as chosen above.
						trapTimeReset();
						if(distance < 1400){
								rand = getRand() % 4 + 5;
								if(trapLast == rand){
										rand = getRand() % 4 + 5;
								}
						}else{
								rand = getRand() % 5 + 5;
								if(trapLast == rand){
										rand = getRand() % 5 + 5;
								}
						}
						if(rand == 5){
								presentType = "marsh";
						}else if(rand == 6){
								presentType = "bridge";
						}else if(rand == 7){
								presentType = "spring";
								// The spring's ground tiles stay level until its code 4 has been
								// placed.
								isSpringSet = false;
								springYRand = (getRand() % 36) + 1;
						}else if(rand == 8){
								presentType = "fan";
						}
						trapLast = rand;
				}

				//崖にするか
				cliffInterval--;
				if(cliffInterval <= 0){
						presentType = "cliff";
						cliffIntervalReset();
				}

				// The segment after a cliff always descends: downhill2, or land one time in three,
				// or downhill3 when the cliff was a short one from the early-distance branch
				// below.
				if(lastType == "cliff"){
						presentType = "downhill2";
						if(getRand() % 3 == 0){
								presentType = "land";
						}
						if(isSmallMountian){
								isSmallMountian = false;
								presentType = "downhill3";
						}
				}


				//hole generate
				int rand2 = getRand() % 12;

				// Before distance 50 every segment is plain ground, overriding hole, trap and
				// cliff choices, while the trap and cliff counters above still advance.
				if(distance < 50){
						presentType = "flat";
				}

				// Each loop below evaluates its getRand bound again on every pass, so a run such
				// as 'i <= getRand() % 3 + holeBand' holds between holeBand + 1 and holeBand + 3
				// entries.
				if(presentType == "hole"){
						// rand2 picks the layout: 0 to 2 one long gap, 3 to 5 one short gap, 6 to
						// 8 a short then a long gap, 9 and 10 several gaps, 11 a short then a long
						// gap with longer ground around them.
						if(rand2 < 3){
								for(int i = 0; i <= getRand() % 3 + holeBand; i++){
										mapList.Add(1);
								}
								for(int i = 0; i <= getRand() % 3 + toyama; i++){
										mapList.Add(0);
								}
								for(int i = 0; i <= getRand() % 3 + 7 + holeBand; i++){
										mapList.Add(1);
								}

						}else if(rand2 < 6){
								for(int i = 0; i <= getRand() % 3 + holeBand; i++){
										mapList.Add(1);
								}
								for(int i = 0; i <= getRand() % 3 + smallhole; i++){
										mapList.Add(0);
								}
								for(int i = 0; i <= getRand() % 3 + holeBand; i++){
										mapList.Add(1);
								}

						}else if(rand2 < 9){
								for(int i = 0; i <= getRand() % 3 + 2 + holeBand; i++){
										mapList.Add(1);
								}
								for(int i = 0; i <= getRand() % 2 + smallhole; i++){
										mapList.Add(0);
								}
								for(int i = 0; i <= getRand() % 4 + 1; i++){
										mapList.Add(1);
								}
								for(int i = 0; i <= getRand() % 3 + toyama; i++){
										mapList.Add(0);
								}
								for(int i = 0; i <= getRand() % 3 + 3 + holeBand; i++){
										mapList.Add(1);
								}
						}else if(rand2 < 11){
								for(int i = 0; i <= getRand() % 3 + holeBand; i++){
										mapList.Add(1);
								}

								//最初は地面
								if(distance < 1000){
										// Below distance 1000 this layout has two fixed gaps of
										// smallhole + 1 tiles; further on, the gaps and the ground
										// between them are 1 to 3 tiles each, with an optional
										// extra pair.
										for(int i = 0; i <= smallhole; i++){
												mapList.Add(0);
										}

										for(int i = 0; i <= getRand() % 2 + holeBand; i++){
												mapList.Add(1);
										}
										for(int i = 0; i <= smallhole; i++){
												mapList.Add(0);
										}
										for(int i = 0; i <= getRand() % 3 + holeBand; i++){
												mapList.Add(1);
										}
								}else{
										for(int i = 0; i <= getRand() % 3; i++){
												mapList.Add(0);
										}
										for(int i = 0; i <= getRand() % 3; i++){
												mapList.Add(1);
										}
										for(int i = 0; i <= getRand() % 3; i++){
												mapList.Add(0);
										}
										if(getRand() % 3 == 0){
												for(int i = 0; i <= getRand() % 3; i++){
														mapList.Add(1);
												}
												for(int i = 0; i <= getRand() % 3; i++){
														mapList.Add(0);
												}
										}
										for(int i = 0; i <= getRand() % 3 + holeBand; i++){
												mapList.Add(1);
										}
								}

						}else{
								for(int i = 0; i <= getRand() % 3 + 3 + holeBand; i++){
										mapList.Add(1);
								}
								for(int i = 0; i <= getRand() % 3 + smallhole; i++){
										mapList.Add(0);
								}
								for(int i = 0; i <= getRand() % 2 + holeBand; i++){
										mapList.Add(1);
								}
								for(int i = 0; i <= getRand() % 3 + toyama; i++){
										mapList.Add(0);
								}
								for(int i = 0; i <= getRand() % 3 + 3 + holeBand; i++){
										mapList.Add(1);
								}
						}
				}else if(presentType == "cliff"){
						// rand3 + 1 groups are queued, so higher ground gets fewer groups: above
						// yData 5 rand3 is always 1, above 1.5 it is 1 or 2, and otherwise it is 1
						// to 3.
						int rand3 = getRand() % 3 + 1;
						if(yData > 5){
								rand3 = getRand() % 1 + 1;
						}else if(yData > 4){
								rand3 = getRand() % 2 + 1;
						}else if(yData > 3){
								rand3 = getRand() % 2 + 1;
						}else if(yData > 1.5){
								rand3 = getRand() % 2 + 1;
						}

						//序盤小物
						if(distance < 100){
								// Early in the run the cliff is often cut to two groups and marked
								// small, which makes the next segment downhill3; the chance falls
								// from 1/2 below distance 100 to 1/5 below 300.
								if(getRand() % 2 == 0){
										rand3 = 1;
										isSmallMountian = true;
								}
						}else if(distance < 150){
								if(getRand() % 3 == 0){
										rand3 = 1;
										isSmallMountian = true;
								}
						}else if(distance < 200){
								if(getRand() % 4 == 0){
										rand3 = 1;
										isSmallMountian = true;
								}
						}else if(distance < 300){
								if(getRand() % 5 == 0){
										rand3 = 1;
										isSmallMountian = true;
								}
						}

						print("cliffRand : " + rand3);

						// Each group is ground, a gap of 1 to 7 tiles, a longer ground run and a
						// gap of 1 to 5; with upDown 1 its ground tiles climb.
						for(int j = 0; j <= rand3; j++){
								for(int i = 0; i <= getRand() % 3 + holeBand; i++){
										mapList.Add(1);
								}
								for(int i = 0; i <= getRand() % 7; i++){
										mapList.Add(0);
								}
								for(int i = 0; i <= getRand() % 5 + 3 + holeBand; i++){
										mapList.Add(1);
								}
								for(int i = 0; i <= getRand() % 5; i++){
										mapList.Add(0);
								}
						}

				}else if(presentType == "land"){
						// The upDown set here is replaced by getUpdown(presentType) at the end of
						// this method.
						getUpdown("flat");	//意味ないのに...
						//平坦
						for(int i = 0; i <= 10; i++){
								mapList.Add(0);
						}
						for(int i = 0; i <= getRand() % 3 + 17; i++){
								mapList.Add(1);
						}

				}else if(presentType == "downhill"){
						// The outer bound is also drawn again on each pass, giving 6 to 9 groups
						// of ground, an optional gap and more ground.
						for(int j = 0; j <= getRand() % 4 + 5; j++){
								for(int i = 0; i <= getRand() % 3 + 3; i++){
										mapList.Add(1);
								}
								if(getRand() % 3 == 0){
										for(int i = 0; i <= getRand() % 3 + 5; i++){
												mapList.Add(0);
										}
								}else if(getRand() % 5 == 0){
										for(int i = 0; i <= 1; i++){
												mapList.Add(0);
										}
								}
								for(int i = 0; i <= getRand() % 3 + 3; i++){
										mapList.Add(1);
								}
						}
				}else if(presentType == "downhill2"){
						// rand4 picks the gap between ground runs: 0 a long gap, 1 one or two
						// tiles, 2 broken short gaps, 3 a short gap, a ledge and a toyama-scale
						// gap that is shorter below distance 200, and 4 a toyama-scale gap.
						for(int j = 0; j <= getRand() % 4 + 5; j++){
								for(int i = 0; i <= getRand() % 3 + 3; i++){
										mapList.Add(1);
								}
								int rand4 = getRand() % 5;
								if(rand4 == 0){
										for(int i = 0; i <= getRand() % 3 + 5; i++){
												mapList.Add(0);
										}
								}else if(rand4 == 1){
										for(int i = 0; i <= getRand() % 2; i++){
												mapList.Add(0);
										}
								}else if(rand4 == 2){
										for(int i = 0; i <= getRand() % 3; i++){
												mapList.Add(0);
										}
										for(int i = 0; i <= getRand() % 3; i++){
												mapList.Add(1);
										}
										for(int i = 0; i <= getRand() % 3; i++){
												mapList.Add(0);
										}
										if(getRand() % 3 == 0){
												for(int i = 0; i <= getRand() % 3; i++){
														mapList.Add(1);
												}
												for(int i = 0; i <= getRand() % 3; i++){
														mapList.Add(0);
												}
										}
								}else if(rand4 == 3){
										for(int i = 0; i <= getRand() % 2; i++){
												mapList.Add(0);
										}
										for(int i = 0; i <= getRand() % 4 + 1; i++){
												mapList.Add(1);
										}
										if(distance < 200){
												for(int i = 0; i <= getRand() % 3 + 5; i++){
														mapList.Add(0);
												}
										}else{
												for(int i = 0; i <= getRand() % 3 + toyama; i++){
														mapList.Add(0);
												}
										}
								}else{
										for(int i = 0; i <= getRand() % 3 + toyama; i++){
												mapList.Add(0);
										}
								}
								for(int i = 0; i <= getRand() % 3 + 3; i++){
										mapList.Add(1);
								}
						}
				}else if(presentType == "downhill3"){
						// Comes after small cliffs: 3 or 4 groups, with gaps a little shorter than
						// in downhill2.
						for(int j = 0; j <= getRand() % 2 + 2; j++){
								for(int i = 0; i <= getRand() % 3 + 3; i++){
										mapList.Add(1);
								}
								int rand5 = getRand() % 5;
								if(rand5 == 0){
										for(int i = 0; i <= getRand() % 2 + 3; i++){
												mapList.Add(0);
										}
								}else if(rand5 == 1){
										for(int i = 0; i <= getRand() % 2; i++){
												mapList.Add(0);
										}
								}else if(rand5 == 2){
										for(int i = 0; i <= getRand() % 3; i++){
												mapList.Add(0);
										}
										for(int i = 0; i <= getRand() % 3 + 1; i++){
												mapList.Add(1);
										}
										for(int i = 0; i <= getRand() % 3; i++){
												mapList.Add(0);
										}
										if(getRand() % 3 == 0){
												for(int i = 0; i <= getRand() % 3; i++){
														mapList.Add(1);
												}
												for(int i = 0; i <= getRand() % 3; i++){
														mapList.Add(0);
												}
										}
								}else if(rand5 == 3){
										for(int i = 0; i <= getRand() % 2; i++){
												mapList.Add(0);
										}
										for(int i = 0; i <= getRand() % 4 + 1; i++){
												mapList.Add(1);
										}
										if(distance < 200){
												for(int i = 0; i <= getRand() % 3 + 4; i++){
														mapList.Add(0);
												}
										}else{
												for(int i = 0; i <= getRand() % 2 + toyama; i++){
														mapList.Add(0);
												}
										}
								}else{
										for(int i = 0; i <= getRand() % 2 + toyama; i++){
												mapList.Add(0);
										}
								}
								for(int i = 0; i <= getRand() % 3 + 3; i++){
										mapList.Add(1);
								}
						}

				}else if(presentType == "marsh"){
						// 11 ground, the marsh code, 23 hole tiles and 11 ground, 46 entries in
						// all, all placed at the current yData.
						for(int i = 0; i <= 10; i++){
								mapList.Add(1);
						}
						mapList.Add(2);
						for(int i = 0; i <= 22; i++){
								mapList.Add(0);
						}
						for(int i = 0; i <= 10; i++){
								mapList.Add(1);
						}
				}else if(presentType == "bridge"){
						// 11 ground, the bridge code, 14 hole tiles and 11 ground; the bridge
						// object replaces the tile at the code.
						for(int i = 0; i <= 10; i++){
								mapList.Add(1);
						}
						mapList.Add(3);
						for(int i = 0; i <= 13; i++){
								mapList.Add(0);
						}
						for(int i = 0; i <= 10; i++){
								mapList.Add(1);
						}
				}else if(presentType == "spring"){
						// 6 ground, the spring code, a gap of 16 to 18 tiles that is shorter at
						// lower distance, then 11 raised ground tiles.
						for(int i = 0; i <= 5; i++){
								mapList.Add(1);
						}
						mapList.Add(4);
						int linelenge = 17;
						if(distance < 500){
								linelenge = 15;
						}else if(distance < 1000){
								linelenge = 16;
						}
						for(int i = 0; i <= linelenge; i++){
								mapList.Add(0);
						}
						for(int i = 0; i <= 10; i++){
								mapList.Add(1);
						}
				}else if(presentType == "fan"){
						// Three repeats of 6 ground, a fan code and 10 hole tiles, then 6 ground:
						// 57 entries.
						for(int i = 0; i <= 5; i++){
								mapList.Add(1);
						}
						mapList.Add(5);
						for(int i = 0; i <= 9; i++){
								mapList.Add(0);
						}
						for(int i = 0; i <= 5; i++){
								mapList.Add(1);
						}
						mapList.Add(5);
						for(int i = 0; i <= 9; i++){
								mapList.Add(0);
						}
						for(int i = 0; i <= 5; i++){
								mapList.Add(1);
						}
						mapList.Add(5);
						for(int i = 0; i <= 9; i++){
								mapList.Add(0);
						}
						for(int i = 0; i <= 5; i++){
								mapList.Add(1);
						}
				}else{
						// Plain ground of 4 to 15 tiles; renaming it to normal lets the step-up
						// check in GenerateStage apply to this case alone.
						for(int i = 0; i <= getRand() % 12 + 3; i++){
								mapList.Add(1);
						}
						presentType = "normal";
				}

				// The slope is fixed once per segment; for normal and land it is random.
				getUpdown(presentType);

				lastType = presentType;
		}

		/// <summary>
		/// cliff climbs, flat stays level, downhill and downhill2 descend; every other type,
		/// downhill3 included, climbs with 5/12, descends with 5/12 and stays level with 2/12.
		/// </summary>
		void getUpdown(string type){
				
				// Replaces the distance taken from gameCtl with the player's z, so later reads
				// until the next full JudgeCourse see that value.
				distance = (int)player.transform.position.z;
				
				if(type == "cliff"){
						upDown = 1;
				}else if(type == "flat"){
						upDown = 0;
				}else if(type == "downhill" || type == "downhill2"){
						upDown = -1;
				}else{
						int rand = getRand() % 12;
						if(rand < 5){
								upDown = 1;
						}else if(rand < 10){
								upDown = -1;
						}else{
								upDown = 0;
						}
				}
		}

		/// <summary>
		/// Builds one tile at z = tipIndex * 0.16 and returns it, popping exactly one mapList entry
		/// on every path. An empty queue is refilled by JudgeCourse first, which always adds at
		/// least one entry once past its early return.
		/// </summary>
		private GameObject GenerateStage(int tipIndex){
				if(mapList.Count <= 0)
						JudgeCourse();
				
				tipNum++;

				int nextStageTip = UnityEngine.Random.Range(0, stageTips.Length);
				
				float yVarRand = 0.1f;
				
				int rnd1 = 0;
				int ffs = 1;

				//細まり
				if(distance > 1){
						//最初細まった道を生成した場合途中から細まり曲がりはありません
						if(isCurveEnd){
								// A new curve picks a target of ±0.01 to ±0.17 and a step of 0.01
								// to 0.07 per tile, alternating the sign; later calls move xData
								// toward the target and mark the curve done on reaching it.
								curveRange = (getRand()) % 17 + 1;
								curveInterval = ((getRand() % 7) + 1) * 0.01f;
								if(!isCurveRight){
										targetCurve = curveRange * 0.01f;
										isCurveRight = true;
								}else{
										targetCurve = curveRange * 0.01f * -1;
										isCurveRight = false;
								}

								isCurveEnd = false;
						}else{
								if(!isCurveRight){
										xData -= curveInterval;
										if(xData <= targetCurve){
												xData = targetCurve;
												isCurveEnd = true;
										}
								}else{
										xData += curveInterval;
										if(xData >= targetCurve){
												xData = targetCurve;
												isCurveEnd = true;
										}
								}
						}

						//180だと細くならないので保留
						xData = 0;
				}

				// The four trap segments keep yData fixed and skip the slope step. In each, ffs
				// picks stageTips[0] after a hole tile and stageTips[1] otherwise, and a hole code
				// gives a stageTipsHole tile 2.7 units below ground height.
				if(presentType == "marsh"){
						float mt = (float)0.2;

						if(lastStageTip == 0){
								ffs = 0;
						}
						GameObject Hmaru = stageTips[ffs];
						lastStageTip = 1;
						float cubutouyukka = yData - cubuYSize;
						if(mapList[0] == 0){
								Hmaru = stageTipsHole[rnd1];
								cubutouyukka = yData - cubuYSize - mt - 2.5f;
								lastStageTip = 0;
						}

						GameObject riku = (GameObject)Instantiate(Hmaru, new Vector3(xData, cubutouyukka, tipIndex * StageTipSize), Quaternion.identity);
						// The marsh trap is parented to this tile, 7 units up and 4.48 ahead.
						if(mapList[0] == 2){
								GameObject trap = (GameObject)Instantiate(trapTips[0], new Vector3(0,0,0), Quaternion.identity);
								lastStageTip = 1;
								trap.transform.parent = riku.transform;
								trap.transform.position = new Vector3(riku.transform.position.x, riku.transform.position.y + 7.0f, riku.transform.position.z + 4.48f);

						}

						DestroyOldestMap();
						return riku;
				}else if(presentType == "bridge"){
						float mt = (float)0.2;
						//木の橋のところ。地面が無いよ...

						if(lastStageTip == 0){
								ffs = 0;
						}
						GameObject Hmaru = stageTips[ffs];
						lastStageTip = 1;
						float cubutouyukka = yData - cubuYSize;
						if(mapList[0] == 0){
								Hmaru = stageTipsHole[rnd1];
								cubutouyukka = yData - cubuYSize - mt - 2.5f;
								lastStageTip = 0;
						}

						GameObject riku = (GameObject)Instantiate(Hmaru, new Vector3(xData, cubutouyukka, tipIndex * StageTipSize), Quaternion.identity);
						// The bridge prefab, trapTips[3] or trapTips[4] at even odds, replaces the
						// ground tile, which is destroyed; the bridge is returned, so
						// generatedStageList later destroys it like a tile.
						if(mapList[0] == 3){
								int bridgeRand = getRand() % 2 + 1;
								bridgeRand = 1;
								int bridgeType = 3;
								if(getRand() % 2 == 0){
										bridgeType = 4;
								}

								GameObject trap = (GameObject)Instantiate(trapTips[bridgeType], new Vector3(riku.transform.position.x, riku.transform.position.y + cubuYSize, riku.transform.position.z), Quaternion.identity);
								if(bridgeRand == 2){
										GameObject trap2 = (GameObject)Instantiate(trapTips[3], new Vector3(0,0,0), Quaternion.identity);
										trap2.transform.parent = trap.transform;
										trap2.transform.position = new Vector3(trap.transform.position.x, trap.transform.position.y + 0.2f, trap.transform.position.z);
								}

								Destroy(riku);
								DestroyOldestMap();
								return trap;
						}

						DestroyOldestMap();
						return riku;
				}else if(presentType == "spring"){
						float mt = (float)0.2;
						//挟んで跳ねて飛ばすやつ
						if(lastStageTip == 0){
								ffs = 0;
						}
						GameObject Hmaru = stageTips[ffs];
						float cubutouyukka = yData - cubuYSize;
						if(mapList[0] == 0){
								Hmaru = stageTipsHole[rnd1];
								lastStageTip = 0;
								cubutouyukka = yData - cubuYSize - mt - 2.5f;
						}
						// Ground after the spring code is raised by springYRand / 10; ground
						// before it stays level because isSpringSet is still false.
						if(mapList[0] == 1){
								lastStageTip = 1;
								if(isSpringSet){
										cubutouyukka += springYRand / 10f;
								}
						}

						GameObject riku = (GameObject)Instantiate(Hmaru, new Vector3(xData, cubutouyukka, tipIndex * StageTipSize), Quaternion.identity);
						// The spring sits just below the top of this tile and 0.27 ahead; setting
						// isSpringSet raises the rest of the segment.
						if(mapList[0] == 4){
								GameObject trap = (GameObject)Instantiate(trapTips[1], new Vector3(0,0,0), Quaternion.identity);
								trap.transform.parent = riku.transform;
								trap.transform.position = new Vector3(riku.transform.position.x, riku.transform.position.y + cubuYSize - 0.12f, riku.transform.position.z + 0.32f - 0.05f);
								isSpringSet = true;

								DestroyOldestMap();
								return riku;
						}

						DestroyOldestMap();
						return riku;
				}else if(presentType == "fan"){
						float mt = (float)0.2;
						//扇とか飛んでくるやつ
						if(lastStageTip == 0){
								ffs = 0;
						}
						GameObject Hmaru = stageTips[ffs];
						lastStageTip = 1;
						// Fan segments sit 1 unit lower than other ground, hole tiles included.
						float cubutouyukka = yData - cubuYSize - 1.0f;
						if(mapList[0] == 0){
								Hmaru = stageTipsHole[rnd1];
								lastStageTip = 0;
								cubutouyukka = yData - cubuYSize - mt - 2.5f - 1.0f;
						}

						GameObject riku = (GameObject)Instantiate(Hmaru, new Vector3(xData, cubutouyukka, tipIndex * StageTipSize), Quaternion.identity);
						// Each fan code hangs trapTips[2] from the tile, 7.2 up and 4.8 ahead; the
						// position passed to Instantiate is overwritten right after parenting.
						if(mapList[0] == 5){
								GameObject trap = (GameObject)Instantiate(trapTips[2], new Vector3(riku.transform.position.x, riku.transform.position.y + cubuYSize, riku.transform.position.z), Quaternion.identity);
								trap.transform.parent = riku.transform;
								trap.transform.position = new Vector3(riku.transform.position.x, riku.transform.position.y + 7.2f, riku.transform.position.z + 4.8f);
								lastStageTip = 1;
						}

						DestroyOldestMap();
						return riku;
				}else if(mapList[0] == 0){
						float mt = (float)0.2;
						//穴ブロック生成
						lastStageTip = 0;

						AdjustYData();
						GameObject riku = (GameObject)Instantiate(stageTipsHole[0], new Vector3(xData, yData - cubuYSize - mt, tipIndex * StageTipSize), Quaternion.identity);

						DestroyOldestMap();
						return riku;
				}

				//急な坂を停止してからちょっとはそのままー
				if(tipIndex > 20){
						// Per-tile step: half the time 0.01 to 0.04, otherwise 0.02 to 0.07.
						int rand = getRand() % 20;
						if(rand < 10){
								yVarRand = (float)((getRand() % 4 + 1) * 0.01);
						}else if(rand < 20){
								yVarRand =(float)((getRand() % 6 + 2) * 0.01);
						}

						//がけの坂道はおかげで急落してますお
						if(lastType == "cliff"){
								// During a cliff segment, since lastType equals presentType here,
								// the step is 0.072 or 0.09, so the climb is steeper.
								yVarRand = (float)((getRand() % 2 + 4) * 0.018);
						}

						//一定以上登ったら坂を上って現れます
						suddenWallInterval -= 1;
						// suddenWallInterval counts down once per ground tile past index 20; when
						// it reaches zero on a climbing normal segment, one tile raises yData by 0
						// to 0.2, 0.1 to 0.3 or 0.2 to 0.4 depending on distance.
						if(presentType == "normal" && upDown == 1 && suddenWallInterval <= 0){
								if(distance < 500){
										yVarRand = (float)(getRand() % 3 * 0.1);
								}else if(distance < 1000){
										yVarRand = (float)((getRand() % 3 + 1) * 0.1);
								}else{
										yVarRand = (float)((getRand() % 3 + 2) * 0.1);
								}
								suddenWallIntervalReset();

								isSetSuddenWall = true;

								yData += yVarRand;

								// The step tile is a hole prefab at the old height, yData -
								// cubuYSize - step, and isSetSuddenWall makes the next ground tile
								// use stageTips[0].
								GameObject riku = (GameObject)Instantiate(stageTipsHole[rnd1], new Vector3(xData, yData - cubuYSize - yVarRand, tipIndex * StageTipSize), Quaternion.identity);
								lastStageTip = 0;

								DestroyOldestMap();
								return riku;
						}

						//下り坂内地面
						if(lastType == "land"){
								// Land segments ignore upDown and hold yData at 0.09, 0.1 or 0.11
								// on each tile.
								yData = (float)0.1;
								int landRnd = getRand() % 3;
								if(landRnd == 1){
										yData = (float)0.11;
								}else if(landRnd == 2){
										yData = (float)0.09;
								}
								landYData = yData;
						}else{
										//基底
								if(upDown == 1){
										// With upDown 0 yData stays; with upDown -1 and a step of
										// 0.05, yData 1.0 becomes 0.95, and downhill2 can lower it
										// by up to 0.04 more.
										yData += yVarRand;
								}else if(upDown == -1){
										yData -= yVarRand;

										//下り坂盛り上げ
										if(presentType == "downhill2"){
												yData -= getRand() % 5 * 0.01f;
										}
								}
								// landYData ends 6 to 10 below yData.
								landYData = yData - getRand() % 5 - 6;
						}
				}

				//最大最小制限
				if(stageXPlace > 0.2f){
						stageXPlace = 0.2f;
				}else if(stageXPlace < -0.2f){
						stageXPlace = -0.2f;
				}

				// Applied before the tile is placed, so going below 0 or above 7 is corrected for
				// this tile already.
				AdjustYData();
				//ブロック処理
				if(lastStageTip == 0 || isSetSuddenWall){
						ffs = 0;
						isSetSuddenWall = false;
				}else{
						ffs = 1;
				}
				GameObject riku2 = (GameObject)Instantiate(stageTips[ffs], new Vector3(xData, yData - cubuYSize, tipIndex * StageTipSize), Quaternion.identity);
				lastStageTip = 1;
				DestroyOldestMap();
				return riku2;
		}

		/// <summary>
		/// Caps yData at 7 and mirrors negative values, so -0.05 becomes 0.05 and a long descent
		/// bounces back up off 0.
		/// </summary>
		void AdjustYData(){
				if(yData > 7){
						yData = yData - (yData - 7);
				}else if(yData < 0){
						yData = yData * -1;
				}
		}

		/// <summary>
		/// The list is in build order, so index 0 is the tile furthest behind; UpdateStage calls
		/// this only while the list is longer than preInstantiate + 48.
		/// </summary>
		private void DestroyOldestStage(){
				var oldTip = generatedStageList[0];
				generatedStageList.RemoveAt(0);
				Destroy(oldTip);
		}

		/// <summary>
		/// Pops the code just used; every GenerateStage path calls this once, after reading
		/// mapList[0].
		/// </summary>
		private void DestroyOldestMap(){
				mapList.RemoveAt(0);
		}

		/// <summary>
		/// 35 to 84 segments until the next cliff.
		/// </summary>
		private void cliffIntervalReset(){
				cliffInterval = getRand() % 50 + 35;
		}

		/// <summary>
		/// Intervals shrink farther along, from 100 to 249 ground tiles below distance 1500 down to
		/// 50 to 149 from 5000 on; this also refreshes distance from the player's z.
		/// </summary>
		private void suddenWallIntervalReset(){
				distance = (int)player.transform.position.z;

				if(distance < 1500){
						suddenWallInterval = getRand() % 150 + 100;
				}else if(distance < 2000){
						suddenWallInterval = getRand() % 140 + 90;
				}else if(distance < 3000){
						suddenWallInterval = getRand() % 130 + 80;
				}else if(distance < 4000){
						suddenWallInterval = getRand() % 120 + 70;
				}else if(distance < 5000){
						suddenWallInterval = getRand() % 110 + 60;
				}else{
						suddenWallInterval = getRand() % 100 + 50;
				}
		}

		/// <summary>
		/// Uses whatever distance holds at the moment: below 1400 the period is 450 to 599 tiles,
		/// otherwise 500 to 899.
		/// </summary>
		private void enemyApperTimeReset(){
				if(distance < 1400){
						enemyApperTime = getRand() % 150 + 450;
				}else{
						enemyApperTime = getRand() % 400 + 500;
				}
		}

		/// <summary>
		/// 200 to 299 JudgeCourse calls until the next trap roll, counting both the call from each
		/// UpdateStage and each refill from GenerateStage.
		/// </summary>
		private void trapTimeReset(){
				trapTime = getRand() % 100 + 200;
		}

		/// <summary>
		/// Range with int arguments excludes the upper bound, so results run from 0 to int.MaxValue
		/// - 1 and are never negative, which keeps every '% n' in 0 to n - 1.
		/// </summary>
		private int getRand(){
				return UnityEngine.Random.Range(0, int.MaxValue);
		}
}
