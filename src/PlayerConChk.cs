/*
 * On Player trigger entry, calls the enemy's big-item contact handler when ITEM_USE1 is 1,
 * otherwise its normal one.
 */
using UnityEngine;

public class PlayerConChk : MonoBehaviour {

	public EnemyController enemyCtl;

	void OnTriggerEnter( Collider col ){
		if(col.gameObject.tag == "Player"){
			if(PlayerPrefs.GetInt("ITEM_USE1") == 1){
				enemyCtl.PlayerBicCon();
			}else{
				enemyCtl.PlayerCon();
			}
		}
	}

}
