/*
 * Follows the target at the offset it had at Start, easing toward the target minus that offset
 * with a Lerp weighted by followSpeed. After isPlayerDead is set, timerEnd counts down from 0.1.
 * The camera freezes once timerEnd goes negative, so it keeps following for about 0.1 seconds.
 */
using UnityEngine;

public class EnemyCamera : MonoBehaviour
{
	
	public GameObject cameraOb;
	
	
	
	
	//　追跡するターゲット
	public GameObject target;
	
	//　カメラとターゲットの距離
	private Vector3 diff;
	private Vector3 diffIgnoreY;

    public static bool TEST_MODE = true;
	
	
	// カメラの遅延追跡速度
	public float followSpeed;
	

    public float timerEnd;
	
	//プレイヤー死亡ジャンプ
	public bool isPlayerDead;
	
	
	//敵登場
	public bool isEnemyAppear;
	public bool isEnemyDead;
	
	
	
	//カメラモーション
	public float cameraMvTime;
	public float cameraMvSpeed;
	public int cameraDirection;
	
	private float cameraPostionPlus;
	
	
	
	void Start()
	{
		
		// The offset is taken only once, here; changing it later needs Start to run again.
		diff = this.target.transform.position - this.transform.position;
		this.isPlayerDead = false;
		this.isEnemyAppear = false;
		this.isEnemyDead = false;
        this.timerEnd = 0.1f;

		this.cameraDirection = 0;
		this.cameraPostionPlus = 0f;
		this.cameraMvTime = 0f;
	}


	

	
	void LateUpdate()
	{
		if (this.isPlayerDead)
		{
            // Until timerEnd drops below 0, the normal follow below still runs.
            timerEnd -= Time.deltaTime;
			if(timerEnd < 0){
				return ;
			}
		}
		
		
		
		if (this.cameraMvTime > 0)
		{
			
			this.cameraMvTime -= Time.deltaTime;
			
			if (this.cameraDirection == 1)
			{
				this.cameraPostionPlus -= 0.01f * cameraMvSpeed;
				if (this.cameraPostionPlus < -3.1f)
				{
					this.cameraPostionPlus = -3.1f;
					print("cameraPostionPlus : " + this.cameraPostionPlus);
				}
			}
			else if (this.cameraDirection == -1)
			{
				this.cameraPostionPlus += 0.01f * cameraMvSpeed;
				if (this.cameraPostionPlus > 0.4f)
				{
					this.cameraPostionPlus = 0.4f;
				}
			}
			
			if (this.cameraMvTime < 0)
			{
				this.cameraMvTime = 0;
				this.cameraDirection = 0;
			}
		}
		
		
		diffIgnoreY.x = target.transform.position.x - this.diff.x;
		diffIgnoreY.y = target.transform.position.y - this.diff.y;
        diffIgnoreY.z = target.transform.position.z - this.diff.z + this.cameraPostionPlus;
		
		//　追跡対象の座標からカメラの演出用のオフセット値を引いて、カメラの座標とする
		this.transform.position = Vector3.Lerp(this.transform.position, diffIgnoreY, Time.deltaTime * followSpeed);
	}
	
}
