/*
 * Debug panel for speed progression: start speed, maximum speed and two interval values in four
 * input fields. It follows the same load, reset and save flow as TestMode and shares the spdZ key
 * with it, so saving either panel changes the start speed the other one shows.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// デバッグ用ゲーム難易度調整スクリプト
/// </summary>
public class TestMode2 : MonoBehaviour
{
    public static bool TEST_MODE2 = true;

    public InputField startSpeedZ;
    public InputField maxSpeedZ;
    public InputField intervalMeter;
    public InputField intervalSpeed;
    private float fspeedDefault = 0.8f;
    private float mspeedDefault = 1.4f;
    private float meterDefault = 500;
    private float speedDefault = 0.1f;

    private void Start()
    {
        // Only a non-zero spdZ counts as saved data; otherwise all four fields show the defaults,
        // e.g. start 0.8 and max 1.4.
        if (PlayerPrefs.GetFloat("spdZ") != 0)
        {
            startSpeedZ.text = FloatToString(PlayerPrefs.GetFloat("spdZ"));
            maxSpeedZ.text = FloatToString(PlayerPrefs.GetFloat("maxSpdZ", mspeedDefault));
            intervalMeter.text = FloatToString(PlayerPrefs.GetFloat("intervalMeter", meterDefault));
            intervalSpeed.text = FloatToString(PlayerPrefs.GetFloat("intervalSpeed", speedDefault));
        }
        else
        {
            ResetData();
        }
    }

    public void ResetData()
    {
        startSpeedZ.text = FloatToString(fspeedDefault);
        maxSpeedZ.text = FloatToString(mspeedDefault);
        intervalMeter.text = FloatToString(meterDefault);
        intervalSpeed.text = FloatToString(speedDefault);
    }

    private string FloatToString(float num)
    {
        return num.ToString();
    }

    private float StringToFloat(string str)
    {
        return float.Parse(str);
    }

    public void SaveData()
    {
        // A FormatException on any field stops the remaining sets and skips Save.
        PlayerPrefs.SetFloat("spdZ", StringToFloat(startSpeedZ.text));
        PlayerPrefs.SetFloat("maxSpdZ", StringToFloat(maxSpeedZ.text));
        PlayerPrefs.SetFloat("intervalMeter", StringToFloat(intervalMeter.text));
        PlayerPrefs.SetFloat("intervalSpeed", StringToFloat(intervalSpeed.text));
        PlayerPrefs.Save();
    }
}
