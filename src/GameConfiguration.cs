using UnityEngine;
/// <summary>
/// The game's saved settings and cash, and the button sound
/// </summary>
public static class GameConfiguration
{
    public const string sensitivityKey = "Sensitivity";
    /// <summary>
    /// 0 while sound is on, 1 while it is off
    /// </summary>
    public const string gameSoundKey = "GameSound";
    public const string gameCashKey = "GameCash";
    public static int GetIntegerGameKeyValue(string key)
    {
        return PlayerPrefs.GetInt(key);
    }
    public static void SetIntegerGameKeyValue(string key, int value)
    {
        PlayerPrefs.SetInt(key, value);
    }
    public static float GetFloatGameKeyValue(string key)
    {
        return PlayerPrefs.GetFloat(key);
    }
    public static void SetFloatGameKeyValue(string key, float value)
    {
        PlayerPrefs.SetFloat(key, value);
    }
    /// <summary>
    /// Plays the object tagged ButtonSound, while sound is on
    /// </summary>
    public static void PlayButtonSound()
    {
        if (GetIntegerGameKeyValue(gameSoundKey).Equals(0))
        {
            GameObject.FindGameObjectWithTag("ButtonSound").GetComponent<AudioSource>().Play();
        }
    }
}
