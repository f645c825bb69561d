/*
 * Runs the splash screen. The image fades in over about 50 frames, then the splash clip plays
 * once, at zero volume when music is muted. Once the clip has played past 1.5 seconds, the image
 * fades out, the ad SDKs are set up and the Title scene loads. Start also stores FirstPlay as 1.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class SplashController : MonoBehaviour {

    public AudioClip splashClip;
    private AudioSource splashSound;
    private Image splashImage;
    private float imgAlpha;
    private bool sePlay;
    private bool fadeOuting;
    private float fadeInTime = 0.5f;

    // Use this for initialization
    void Start () {
        sePlay = false;
        fadeOuting = false;
        splashImage = GetComponent<Image>();
        splashImage.color = new Vector4(1.0f, 1.0f, 1.0f, 0.0f);

        splashSound = gameObject.AddComponent<AudioSource>();
        splashSound.clip = splashClip;
        splashSound.loop = false;

        // 最初に始まったというのを保存しておく
        PlayerPrefs.SetInt("FirstPlay", 1);
        PlayerPrefs.Save();

    }
	
	// Update is called once per frame
	void Update () {

        fadeInTime -= Time.deltaTime;

        if (fadeOuting)
        {
            FadeOutImg();
        }
        else
        {
            // splashSound.time stays 0 until Play is called, so the fade-out cannot begin before
            // the clip has started.
            if (splashSound.time > 1.5f)
            {
                fadeOuting = true;
                return;
            }

            // Alpha grows per frame rather than per second, so how long the fade takes depends on
            // the frame rate.
            imgAlpha += 0.02f;
            if (imgAlpha > 1.0f)
            {
                imgAlpha = 1.0f;

                if (sePlay == false)
                {
                    sePlay = true;
                    splashSound.Play();

                    // ミュートなら0に
                    if(PlayerPrefs.GetInt("isSoundOff")==1)
                    {
                        splashSound.volume = 0.0f;
                    }
                }

            }
            splashImage.color = new Vector4(1.0f, 1.0f, 1.0f, imgAlpha);
        }
    }

    void FadeOutImg()
    {
        // Starting from 1.0, steps of 0.04 per frame take alpha below 0 after about 26 frames,
        // which starts the scene change.
        imgAlpha -= 0.04f;
        if (imgAlpha < 0.0f)
        {   
            OnStartButtonClicked();
        }
        splashImage.color = new Vector4(1.0f, 1.0f, 1.0f, imgAlpha);
    }

    public void OnStartButtonClicked()
    {
        ADGUnitySDK.initInterADG();
        ADGUnitySDK.initADG();
        ADGUnitySDK2.initADG();
        ADGUnitySDK3.initADG();
        SceneManager.LoadScene("Title");
    }
}
