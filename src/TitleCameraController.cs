/*
 * Makes the camera follow the target smoothly, keeping the offset it had at Start.
 */
using UnityEngine;

public class TitleCameraController : MonoBehaviour {
	private Vector3 diff;//写すキャラの座標からカメラの位置を引いた距離
	private Vector3 diffIgnoreY;//カメラの移動先の座標
	public GameObject target;//注視するオブジェクトの指定
	public float followSpeed;

	void Start(){
		diff = target.transform.position - this.transform.position;
	}

	void LateUpdate(){
		//対象のキャラとの距離を保つ座標にする
		diffIgnoreY = new Vector3 (target.transform.position.x - diff.x, target.transform.position.y - diff.y, target.transform.position.z - diff.z);
		// The factor deltaTime × followSpeed closes that share of the gap each frame, e.g.
		// followSpeed 5 at 60 fps closes about 8%.
		this.transform.position = Vector3.Lerp(this.transform.position, diffIgnoreY, Time.deltaTime * followSpeed);
	}
}
