/*
 * Owns the game audio. Start adds one AudioSource per clip to this object, with looping music and
 * one-shot effects at fixed volumes, and loads two mute flags from PlayerPrefs, where 1 means
 * muted. Callers ask for music and effects by string name through PlayBgm, PlaySe and StopSe,
 * which do nothing while the matching flag is 1. The SetSound methods change a flag, store it and
 * save at once, and stop or restart music where needed. The sources exist only after Start, so
 * play requests must come later.
 */
using UnityEngine;

public class SoundController : MonoBehaviour {

    //BGMの用意
    public AudioClip bgmClip;
    private AudioSource bgmSound;
    public AudioClip bgmClip2;  // ステージ3
    private AudioSource bgmSound2;

    public AudioClip jump1Clip; // 通常
    private AudioSource jump1Sound;
    public AudioClip jump2Clip; // ジェット
    private AudioSource jump2Sound;
    public AudioClip jump3Clip; // ポケット
    private AudioSource jump3Sound;

    public AudioClip deadClip1;
    private AudioSource deadSound1;
    public AudioClip deadClip2;
    private AudioSource deadSound2;
    public AudioClip landingClip;
    private AudioSource landingSound;
    public AudioClip startClip;
    private AudioSource startSound;

    public AudioClip springClip;
    private AudioSource springSound;

    public AudioClip waterClip;
    private AudioSource waterSound;

    public AudioClip bridgeClip;
    private AudioSource bridgeSound;

    public AudioClip fanClip;
    private AudioSource fanSound;

    /// <summary>
    /// Cached copies of the stored mute flags. The play methods read these fields, not PlayerPrefs,
    /// so each setter updates both.
    /// </summary>
    public int isSoundOff;
    public int isSoundOffSE;

    // Use this for initialization
    void Start () {
        // ミュートをチェック
        isSoundOff = PlayerPrefs.GetInt("isSoundOff");

        isSoundOffSE = PlayerPrefs.GetInt("isSoundOffSE");

        // Every source is added to the same GameObject, so they share its position and lifetime.
        bgmSound = gameObject.AddComponent<AudioSource>();
        bgmSound.clip = bgmClip;
        bgmSound.loop = true;
        bgmSound.volume = 0.7f;

        bgmSound2 = gameObject.AddComponent<AudioSource>();
        bgmSound2.clip = bgmClip2;
        bgmSound2.loop = true;
        bgmSound2.volume = 0.7f;

        //ジャンプ
        jump1Sound = gameObject.AddComponent<AudioSource>();
        jump1Sound.clip = jump1Clip;
        jump1Sound.loop = false;
        jump1Sound.volume = 0.6f;

        jump2Sound = gameObject.AddComponent<AudioSource>();
        jump2Sound.clip = jump2Clip;
        jump2Sound.loop = false;
        jump2Sound.volume = 0.6f;

        jump3Sound = gameObject.AddComponent<AudioSource>();
        jump3Sound.clip = jump3Clip;
        jump3Sound.loop = false;
        jump3Sound.volume = 0.6f;

        //死亡
        deadSound1 = gameObject.AddComponent<AudioSource>();
        deadSound1.clip = deadClip1;
        deadSound1.loop = false;
        deadSound1.volume = 0.6f;

        deadSound2 = gameObject.AddComponent<AudioSource>();
        deadSound2.clip = deadClip2;
        deadSound2.loop = false;
        deadSound2.volume = 0.6f;

        //スタート
        startSound = gameObject.AddComponent<AudioSource>();
        // Volume is left at the AudioSource default of 1.
        startSound.clip = startClip;
        startSound.loop = false;

        //着地
        landingSound = gameObject.AddComponent<AudioSource>();
        landingSound.clip = landingClip;
        landingSound.loop = false;
        landingSound.volume = 0.5f;

        //バネ
        springSound = gameObject.AddComponent<AudioSource>();
        springSound.clip = springClip;
        springSound.loop = false;
        springSound.volume = 0.6f;

        //水滴
        waterSound = gameObject.AddComponent<AudioSource>();
        waterSound.clip = waterClip;
        waterSound.loop = false;
        waterSound.volume = 1.0f;

        //ブリッジ
        bridgeSound = gameObject.AddComponent<AudioSource>();
        bridgeSound.clip = bridgeClip;
        bridgeSound.loop = false;
        bridgeSound.volume = 0.7f;

        //扇風機
        fanSound = gameObject.AddComponent<AudioSource>();
        fanSound.clip = fanClip;
        fanSound.loop = false;
        fanSound.volume = 0.9f;
    }

    /// <summary>
    /// Stops both music tracks, whichever one is playing.
    /// </summary>
    void StopBgm()
    {
        bgmSound.Stop();
        bgmSound2.Stop();
    }

    /// <summary>
    /// Toggles based on the stored preference rather than the isSoundOff field. A missing key reads
    /// as 0, so the first toggle mutes. Turning music back on restarts the first track, not bgm2.
    /// </summary>
    public void SetSoundOnOff()
    {
        if(PlayerPrefs.GetInt("isSoundOff")==0)
        {
            PlayerPrefs.SetInt("isSoundOff",1);
            isSoundOff = 1;
            StopBgm();
        }
        else
        {
            PlayerPrefs.SetInt("isSoundOff",0);
            isSoundOff = 0;
            // The field is set to 0 before this call because PlayBgm returns early while it is 1.
            PlayBgm("bgm");
        }
        PlayerPrefs.Save();
    }

    public void SetSoundOn()
    {
        PlayerPrefs.SetInt("isSoundOff", 0);
        isSoundOff = 0;
        PlayBgm("bgm");
        PlayerPrefs.Save();
    }

    public void SetSoundOff()
    {
        PlayerPrefs.SetInt("isSoundOff", 1);
        isSoundOff = 1;
        StopBgm();
        PlayerPrefs.Save();
    }

    //SE
    public void SetSoundOnSE()
    {
        // The effect flag only controls later PlaySe calls; effects that are already playing keep
        // playing.
        PlayerPrefs.SetInt("isSoundOffSE", 0);
        isSoundOffSE = 0;
        PlayerPrefs.Save();
    }

    public void SetSoundOffSE()
    {
        PlayerPrefs.SetInt("isSoundOffSE", 1);
        isSoundOffSE = 1;
        PlayerPrefs.Save();
    }



    /// <summary>
    /// Names that match no case play nothing. Calling Play on a source that is already playing
    /// starts it again from the beginning.
    /// </summary>
    public void PlayBgm(string bgmName)
    {
        if(isSoundOff==1)
        {
            return;
        }

        switch (bgmName)
        {
            case "bgm":
                bgmSound.Play();
                break;

            case "bgm2":
                bgmSound2.Play();
                break;

        }

    }

    public void PlaySe(string seName)
    {
        if (isSoundOffSE == 1)
        {
            return;
        }

        switch (seName)
        {
            case "jump1":
                jump1Sound.Play();
                break;

            case "jump2":
                jump2Sound.Play();
                break;

            case "jump3":
                jump3Sound.Play();
                break;

            case "dead1":
                deadSound1.Play();
                break;

            case "dead2":
                deadSound2.Play();
                break;

            case "landing":
                landingSound.Play();
                break;

            case "start":
                startSound.Play();
                break;

            case "spring":
                springSound.Play();
                break;

            case "water":
                // Water and bridge are skipped while already playing, so repeated requests let the
                // clip run on instead of restarting it on every call.
                if(waterSound.isPlaying==true)
                {
                    break;
                }
                waterSound.Play();
                break;

            case "bridge":
                if (bridgeSound.isPlaying == true)
                {
                    break;
                }
                bridgeSound.Play();
                break;

            case "fan":
                fanSound.Play();
                break;

        }
    }

    /// <summary>
    /// Only water and bridge can be stopped here; other names are ignored, and a source that is not
    /// playing is left as it is.
    /// </summary>
    public void StopSe(string seName)
    {
        if (isSoundOffSE == 1)
        {
            return;
        }

        switch (seName)
        {
            case "water":
                if(waterSound.isPlaying==false)
                {
                    break;
                }
                waterSound.Stop();
                break;

            case "bridge":
                if (bridgeSound.isPlaying == false)
                {
                    break;
                }
                bridgeSound.Stop();
                break;
        }
    }
}
