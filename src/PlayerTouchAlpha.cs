using UnityEngine;

public class PlayerTouchAlpha : MonoBehaviour {

	public GameObject soundOb;
	public SoundController soundCtl;



	// Use this for initialization
	void Start () {
		soundOb = GameObject.FindGameObjectWithTag("SoundCtl");
		soundCtl = soundOb.GetComponent<SoundController>();
	}
	
	// Update is called once per frame
	void Update () {
	
	}






	void OnTriggerEnter( Collider col ){
		print(col.gameObject.tag);
		switch(col.gameObject.tag){
		case "Water":
			soundCtl.PlaySe("water");
			break;
		}
	}

}
