/*
 * Follows the target at the offset it had at Start, easing toward the goal each frame with a Lerp
 * weighted by followSpeed. LateUpdate builds the goal in diffIgnoreY, adding a z offset that
 * slides while cameraMvTime runs, and records how far the target moved in z that frame. Once
 * isPlayerDead is set from outside, LateUpdate stops following. Update then keeps pushing the goal
 * forward by a shrinking share of that last z step until timerEnd runs out, and the camera stops.
 */
using UnityEngine;

public class CameraController : MonoBehaviour
{

    public GameObject cameraOb;


    //　追跡するターゲット
    public GameObject target;

    //　カメラとターゲットの距離
    private Vector3 diff;
    private Vector3 diffIgnoreY;
	private Vector3 lastCharacterVector;


    // カメラの遅延追跡速度
    public float followSpeed;

    public float timerEnd;

    //プレイヤー死亡ジャンプ
    public bool isPlayerDead;
    public Vector3 playDeadPosition;

    public float lastPlayZ;


    //敵登場
    public bool isEnemyAppear;
    public bool isEnemyDead;

    public GameObject sun1;
    public GameObject sun2;
    private bool isSun1Show;
    private float sunTime = 0.5f;


    //カメラモーション
    public float cameraMvTime;
    public float cameraMvSpeed;
    public int cameraDirection;

    private float cameraPostionPlus;

  

    void Start()
    {
        // The follow offset is fixed here, so the distance kept is whatever separates camera and
        // target when the scene starts.
        diff = this.target.transform.position - this.transform.position;
        this.isPlayerDead = false;
        this.isEnemyAppear = false;
        this.isEnemyDead = false;
        this.timerEnd = 3f;
        this.isSun1Show = true;
        this.sun2.SetActive(false);

        this.cameraDirection = 0;
        this.cameraPostionPlus = 0f;
        this.cameraMvTime = 0f;
    }

    void Update()
    {

        this.sunTime -= Time.deltaTime;

        if (sunTime < 0)
        {
            sunTime = 0.5f;

            if (this.isSun1Show)
            {
                this.isSun1Show = false;
            }
            else
            {
                this.isSun1Show = true;
            }
            this.sun1.SetActive(this.isSun1Show);
            this.sun2.SetActive(!this.isSun1Show);

        }

        // changeTime stays 1 while timerEnd is 2.4 or more. As timerEnd falls it rises through
        // 1.8, 2.3, 2.8 and 3.2.
        float changeTime = 1f;
        if (this.isPlayerDead)
        {
            timerEnd -= Time.deltaTime;
            if (timerEnd < 0)
            {
                return;
            }


            if (timerEnd < 0.6)
            {
                changeTime = 3.2f;
            }
            else if (timerEnd < 1.2)
            {
                changeTime = 2.8f;
            }
            else if (timerEnd < 1.8)
            {
                changeTime = 2.3f;
            }
            else if (timerEnd < 2.4)
            {
                changeTime = 1.8f;
            }

			// Example: a last step of 0.3 with changeTime 1.8 moves the goal about 0.17 further in
			// z every frame. The larger changeTime values later make the drift slower.
			diffIgnoreY.z = diffIgnoreY.z + lastPlayZ/changeTime;

			this.transform.position = Vector3.Lerp(this.transform.position, diffIgnoreY, Time.deltaTime * followSpeed);

            return;
        }


    }

    void LateUpdate()
    {
        if (this.isPlayerDead)
        {
            // timerEnd is decremented here as well as in Update, so during death it falls by two
            // frame times each frame.
            timerEnd -= Time.deltaTime;
            if (timerEnd < 0)
            {
                return;
            }
            return;
        }


        if (this.cameraMvTime > 0)
        {

            this.cameraMvTime -= Time.deltaTime;

            if (this.cameraDirection == 1)
            {
                // The step is applied per frame, not per second. The offset is clamped to -3.5 in
                // this direction and to 1.74 in the other.
                this.cameraPostionPlus -= 0.01f * cameraMvSpeed;
                if (this.cameraPostionPlus < -3.5f)
                {
                    this.cameraPostionPlus = -3.5f;
                    print("cameraPostionPlus : " + this.cameraPostionPlus);
                }
            }
            else if (this.cameraDirection == -1)
            {
                this.cameraPostionPlus += 0.01f * cameraMvSpeed;
                if (this.cameraPostionPlus > 1.74f)
                {
                    this.cameraPostionPlus = 1.74f;
                }
            }

            if (this.cameraMvTime < 0)
            {
                this.cameraMvTime = 0;
                // When the time runs out the direction is cleared, but cameraPostionPlus keeps its
                // value, so the camera stays shifted.
                this.cameraDirection = 0;
            }
        }

		// The target's z change since the previous frame; the death branch in Update reuses it as
		// its forward speed.
		this.lastPlayZ = target.transform.position.z - lastCharacterVector.z;
		this.lastCharacterVector = new Vector3 (target.transform.position.x, target.transform.position.y, target.transform.position.z);

		diffIgnoreY.x = target.transform.position.x - this.diff.x;
		diffIgnoreY.y = target.transform.position.y - this.diff.y;
		diffIgnoreY.z = target.transform.position.z - this.diff.z + this.cameraPostionPlus;

        //　追跡対象の座標からカメラの演出用のオフセット値を引いて、カメラの座標とする
        this.transform.position = Vector3.Lerp(this.transform.position, diffIgnoreY, Time.deltaTime * followSpeed);
    }

}
