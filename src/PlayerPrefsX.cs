/*
 * String arrays and vectors kept in PlayerPrefs.
 */
using System.Globalization;
using LitJson;
using UnityEngine;

public class PlayerPrefsX
{
    public static void SetStringArray(string key, string[] value)
    {
        // The array is kept as one JSON string, which GetStringArray reads back with LitJson.
        PlayerPrefs.SetString(key, JsonMapper.ToJson(value));
    }

    /// <summary>An empty array when the key is missing.</summary>
    public static string[] GetStringArray(string key)
    {
        if (!PlayerPrefs.HasKey(key)) return new string[0];
        return JsonMapper.ToObject<string[]>(PlayerPrefs.GetString(key));
    }

    public static void SetVector3(string key, Vector3 value)
    {
        // Stored as x|y|z with invariant culture, so a comma-decimal locale never writes or reads
        // 1,5; for example (1.5, 0, -2) becomes 1.5|0|-2.
        PlayerPrefs.SetString(key, string.Format(CultureInfo.InvariantCulture, "{0}|{1}|{2}", value.x, value.y, value.z));
    }

    /// <summary>
    /// A missing key gives Vector3.zero.
    /// </summary>
    public static Vector3 GetVector3(string key)
    {
        return GetVector3(key, Vector3.zero);
    }

    /// <summary>The default when the key is missing.</summary>
    public static Vector3 GetVector3(string key, Vector3 defaultValue)
    {
        if (!PlayerPrefs.HasKey(key)) return defaultValue;
        // Expects exactly the x|y|z form that SetVector3 writes; the three parts parse with the
        // same invariant culture.
        string[] parts = PlayerPrefs.GetString(key).Split('|');
        return new Vector3(float.Parse(parts[0], CultureInfo.InvariantCulture), float.Parse(parts[1], CultureInfo.InvariantCulture), float.Parse(parts[2], CultureInfo.InvariantCulture));
    }
}
