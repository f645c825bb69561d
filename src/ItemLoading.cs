/*
 * Shows a spinning loading image while a purchase is pending, then polls PlayerPrefs flags to pick
 * the window that replaces it. Each frame bumps a counter: every 14th frame the image turns 22.5
 * degrees, and every 30th frame the SIGNIN, BUYING and BUYCOMP flags are checked, each match
 * hiding this window and opening its result window.
 */
using UnityEngine;
using UnityEngine.SocialPlatforms;

public class ItemLoading : MonoBehaviour {

	public GameObject selfWin;
	public GameObject buyCompleteWin;
	public GameObject buyFailWin;
	public GameObject buyFailSigninWin;

	public ItemBuyComp itemBuyCompCtl;
	public GameObject loadingImg;

	int cnt;

	// Use this for initialization
	void Start () {
		cnt = 0;
	}
	
	// Update is called once per frame
	void Update () {
		
		cnt++;


		if(cnt % 14 == 0){
			loadingImg.transform.Rotate(new Vector3(0.0f,0.0f,-22.5f),22.5f);
		}

		// 確認処理
		if(cnt % 30 == 0){
			// The three checks are independent, so more than one result window can be activated in
			// the same pass.
			if(PlayerPrefs.GetString("SIGNIN") == "false"){
				ClosedWindowAndBuyFailSignin();
			}
			if(PlayerPrefs.GetString("BUYING") == "false"){
				ClosedWindowAndBuyFail();
			}
			if(PlayerPrefs.GetString("BUYCOMP") == "true"){
				ClosedWindowAndBuyComplete();
			}
		}
	}




	//ウインドウを閉じ、購入失敗画面を表示する
	void ClosedWindowAndBuyFail(){
		selfWin.SetActive(false);
		buyFailWin.SetActive(true);
	}

	//ウインドウを閉じ、サインイン失敗画面を表示する
	void ClosedWindowAndBuyFailSignin(){
		selfWin.SetActive(false);
		buyFailSigninWin.SetActive(true);
	}

	//ウインドウを閉じ、購入完了画面を表示する
	void ClosedWindowAndBuyComplete(){

		selfWin.SetActive(false);
		buyCompleteWin.SetActive(true);
		itemBuyCompCtl.ReWriteInfo();

	}


}
