// Stand-in for the PlayerPrefsX script: float arrays kept in PlayerPrefs as one string of invariant-culture numbers.
using System;
using System.Globalization;
using UnityEngine;

public static class PlayerPrefsX
{
    public static void SetFloatArray(string key, float[] floatArray)
    {
        // The real PlayerPrefsX stores the floats Base64-encoded instead, so neither reads the
        // other's saved arrays.
        PlayerPrefs.SetString(key, string.Join(";", Array.ConvertAll(floatArray, f => f.ToString(CultureInfo.InvariantCulture))));
    }

    public static float[] GetFloatArray(string key, float defaultValue, int defaultSize)
    {
        if (!PlayerPrefs.HasKey(key))
        {
            float[] values = new float[defaultSize];
            Array.Fill(values, defaultValue);
            return values;
        }
        string text = PlayerPrefs.GetString(key);
        return text.Length == 0 ? new float[0] : Array.ConvertAll(text.Split(';'), s => float.Parse(s, CultureInfo.InvariantCulture));
    }
}
