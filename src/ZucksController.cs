/*
 * Reports a conversion to an ad-measurement plugin on Android, both when the component starts and
 * each time the app resumes.
 */
using UnityEngine;

public class ZucksController : MonoBehaviour {

	public ZucksController()
    {
    }

	// Use this for initialization
	void Start ()
	{
        if (Application.platform == RuntimePlatform.Android){
            ZucksMeasurePlugin.setConversionWithcode("YOUR_TRACKING_CODE", "YOUR_CONVERSION_TAG");
        }

    }

    void OnApplicationPause(bool pause)
    {
        if(Application.platform == RuntimePlatform.Android)
        {
            // pause is false on resume.
            if(!pause)
            {
                ZucksMeasurePlugin.setConversionWithcode("YOUR_TRACKING_CODE", "YOUR_CONVERSION_TAG");
            }
        }

    }

}
