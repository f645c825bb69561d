/*
 * Keeps the best distance in an XML file under the persistent data path. Start creates the file
 * with distance 0 if it is absent, then loads it and shows it on scoreLabel. SaveData writes the
 * StageGenerator distance only when it beats the stored one.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Xml;			//XML専用
using System.IO;			//StreamWriter, StreamReader用
using System;

public class SaveController : MonoBehaviour
{
	//
	//	xmlを使ってセーブデータを扱う
	//

	public GameObject stage;
	public StageGenerator sgGene;					//距離
	public Text scoreLabel;
	string FileLocation;							// ファイル格納場所
	string FileName;							        // ファイル名
	string TemplateLocation;						// テンプレートDBのファイル保存場所
	XmlDocument XmlDoc = new XmlDocument();			// XMLをロードする変数
	int saveDistance;								// 記録用プレイヤー変数

	void Start () {

		//再描画があったら、このスクリプトもアタッチする
		stage = GameObject.FindGameObjectWithTag ("StageGene");
		sgGene = stage.GetComponent<StageGenerator> ();

		FileLocation = Application.persistentDataPath + "/";	// ファイル保存場所の取得
		FileName = "saveData.xml";						// 新規DBのファイル名を設定

		// なければ作成
		if (!File.Exists(FileLocation + FileName))
			CreateXML();

		// 外部エンティティを解決しない
		XmlDoc.XmlResolver = null;

		// XMLファイルをロード
		XmlDoc.Load(Path.Combine(FileLocation, FileName));

		if(scoreLabel){
			LoadData();
		}

	}

	void CreateXML(){

		//XML作成とデータの記録用変数
		StreamWriter sw;
		FileInfo fi = new FileInfo(FileLocation + FileName);

		//ファイルがあるか確認して生成
		if (!fi.Exists) {
			sw = fi.CreateText();
		} else {
			// Any existing file is replaced by the zero-distance template.
			fi.Delete();
			sw = fi.CreateText();
		}
				
		//セーブ開始
		sw.Write("<savedata><distance>0</distance></savedata>");
		sw.Close();

		Debug.Log ("File written.");
	}

	public void SaveData(){

		print (FileLocation + FileName);

		// CreateXML writes no declaration, so FirstChild is the savedata root.
		XmlNode node = XmlDoc.FirstChild;						// ルートノードを取得
		foreach (XmlNode child in node.ChildNodes){				// 子ノードを順番にチェック 

			switch(child.Name){

			case "distance":

				//記録済みのデータ
				int lastDistance = (int)LoadData();

				//今プレイしたデータ
				int nowDistance = int.Parse(sgGene.distance.ToString());

				print (lastDistance);
				print (nowDistance);

				// Only a strictly larger value is written; for example, with 1200 stored, a run of
				// 950 keeps 1200. The LoadData call above also refreshes scoreLabel.
				if(nowDistance > lastDistance){
					//XMLに記録
					print("SAVE");
					child.InnerText = sgGene.distance.ToString();
				}

				break;

			case "test":
				child.InnerText = "TEST";
				break;
				
			}
		}
		
		// ドキュメントを保存
		XmlDoc.Save(Path.Combine(FileLocation, FileName));	
		
	}

	public float LoadData(){

			float distance = 0;

			XmlNode node = XmlDoc.FirstChild;							// ルートノードを取得
			foreach (XmlNode child in node.ChildNodes){					// 子ノードを順番にチェック

				switch(child.Name){
					
				case "distance":
					// The value is parsed as a float; SaveData truncates it to int.
					distance = Convert.ToSingle(child.InnerText);
					break;
				}
			}

		if(scoreLabel){
			scoreLabel.text = distance + "m";
		}

		return distance;
	}
}
