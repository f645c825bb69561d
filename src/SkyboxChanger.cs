/*
 * Alternates the scene skybox between two materials, switching every 40 frames.
 */
using UnityEngine;

public class SkyboxChanger : MonoBehaviour {

    public Material skybox1;
    public Material skybox2;
    bool isSkybox1;
    int cnt;

	// Use this for initialization
	void Start () {
        RenderSettings.skybox = skybox1;
        isSkybox1 = true;
        cnt = 0;

	}
	
	// Update is called once per frame
	void Update () {
        cnt++;
	    if(cnt==int.MaxValue)
        {
            cnt = 0;
        }

        // With cnt counting frames, a switch happens at frames 40, 80, 120 and so on; the reset at
        // int.MaxValue keeps the increment from overflowing.
        if(cnt%40==0)
        {
            SkyboxChange();
        }
	}

    void SkyboxChange()
    {
        if(isSkybox1)
        {
            RenderSettings.skybox = skybox2;
            isSkybox1 = false;
        }
        else
        {
            RenderSettings.skybox = skybox1;
            isSkybox1 = true;
        }
    }
}
