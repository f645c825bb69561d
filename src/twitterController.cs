/*
 * Shares the saved distance and award, a link and an optional screenshot path after the frame
 * renders.
 */
using UnityEngine;
using System.Collections;

public class twitterController : MonoBehaviour {

	public void OnPushShare () {
		StartCoroutine (Share());
	}

	private IEnumerator Share() {
		yield return new WaitForEndOfFrame();

		string text = PlayerPrefs.GetInt ("PresentDistance") + "m 達成！「" +
			PlayerPrefs.GetString ("RewordTxt") + "」表彰をもらった！ #チャリ走3D 2nd";
		string url = "http://goo.gl/murXJ4";
		string texture_url = Application.persistentDataPath + "/screenShot.png";

		// A bare file name means there is no data path, so no image is sent.
		if (texture_url == "/screenShot.png") {
			SocialConnector.Share (text, url, null);
		} else {
			SocialConnector.Share (text, url, texture_url.ToString ());
		}
	}
}
