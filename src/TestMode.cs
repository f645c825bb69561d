/*
 * Debug panel that shows a speed value and camera-style position and rotation values in seven
 * input fields, loaded from PlayerPrefs. Start fills the fields from saved values, or from the
 * defaults through ResetData, and SaveData parses each field and persists it. The spdZ key is also
 * read and written by TestMode2.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// デバッグ用ゲーム難易度調整スクリプト
/// </summary>
public class TestMode : MonoBehaviour
{
    public static bool TEST_MODE = true;

    public InputField speed;
    public InputField posX;
    public InputField posY;
    public InputField posZ;
    public InputField rotX;
    public InputField rotY;
    public InputField rotZ;
    /// <summary>
    /// These defaults serve both as fallbacks for missing keys in Start and as the values ResetData
    /// writes.
    /// </summary>
    private float posXDefault = 0;
    private float posYDefault = 0.56f;
    private float posZDefault = -0.92f;
    private float rotXDefault = 18.46f;
    private float rotYDefault = 0;
    private float rotZDefault = 0;
    private float speedDefault = 1.0f;

    private void Start()
    {
        // GetFloat returns 0 for a missing key, so a stored speed of 0 counts as no saved data and
        // every field falls back to the defaults, even if other keys exist.
        if (PlayerPrefs.GetFloat("spdZ") != 0)
        {
            speed.text = FloatToString(PlayerPrefs.GetFloat("spdZ"));
            posX.text = FloatToString(PlayerPrefs.GetFloat("posX", posXDefault));
            posY.text = FloatToString(PlayerPrefs.GetFloat("posY", posYDefault));
            posZ.text = FloatToString(PlayerPrefs.GetFloat("posZ", posZDefault));
            rotX.text = FloatToString(PlayerPrefs.GetFloat("rotX", rotXDefault));
            rotY.text = FloatToString(PlayerPrefs.GetFloat("rotY", rotYDefault));
            rotZ.text = FloatToString(PlayerPrefs.GetFloat("rotZ", rotZDefault));
        }
        else
        {
            ResetData();
        }
    }

    public void ResetData()
    {
        speed.text = FloatToString(speedDefault);
        posX.text = FloatToString(posXDefault);
        posY.text = FloatToString(posYDefault);
        posZ.text = FloatToString(posZDefault);
        rotX.text = FloatToString(rotXDefault);
        rotY.text = FloatToString(rotYDefault);
        rotZ.text = FloatToString(rotZDefault);
    }

    /// <summary>
    /// Both conversions use the current culture, so text from FloatToString parses back on the same
    /// device; float.Parse throws FormatException on empty or non-numeric text.
    /// </summary>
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
        print(StringToFloat(speed.text));

        // Keys are set in field order; if a later field fails to parse, earlier keys are already
        // set in memory but Save is never reached.
        PlayerPrefs.SetFloat("spdZ", StringToFloat(speed.text));
        PlayerPrefs.SetFloat("posX", StringToFloat(posX.text));
        PlayerPrefs.SetFloat("posY", StringToFloat(posY.text));
        PlayerPrefs.SetFloat("posZ", StringToFloat(posZ.text));
        PlayerPrefs.SetFloat("rotX", StringToFloat(rotX.text));
        PlayerPrefs.SetFloat("rotY", StringToFloat(rotY.text));
        PlayerPrefs.SetFloat("rotZ", StringToFloat(rotZ.text));
        PlayerPrefs.Save();
    }
}
