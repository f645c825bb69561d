/*
 * Shows the on or off sprite on this object's Image according to the stored isSoundOff flag, where
 * 1 means off.
 */
using UnityEngine;
using UnityEngine.UI;

public class SoundButtonController : MonoBehaviour {

    private Image buttonImage_;
    int isImageOn;
    public Image onImage;
    public Image offImage;

    // Use this for initialization
    void Start () {
        buttonImage_ = GetComponent<Image>();
        isImageOn = PlayerPrefs.GetInt("isSoundOff");
        if(isImageOn==1)
        {
            buttonImage_.sprite = offImage.sprite;
        }
        else
        {
            buttonImage_.sprite = onImage.sprite;
        }

    }
	
	// Update is called once per frame
	void Update () {
	    
	}

    /// <summary>
    /// Only reads the flag and never changes it, so the sprite matches whatever value was stored
    /// before this call; the mute setting must already have been written.
    /// </summary>
    public void OnClickBtn()
    {
        buttonImage_ = GetComponent<Image>();
        if (PlayerPrefs.GetInt("isSoundOff")==1)
        {
            buttonImage_.sprite = offImage.sprite;
        }
        else
        {
            buttonImage_.sprite = onImage.sprite;
        }
    }
}
