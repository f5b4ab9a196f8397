/*
 * Wraps PlayerPrefs behind an enum of keys and uses each enum member's name as the prefs key, with
 * a separate literal "Highscore" key. One instance, made lazily, is shared through Instance.
 * DeathsSinceLastAd lives only in memory and is never saved.
 */
using UnityEngine;

/// <summary>
/// Keeps the player's dots, purchases, settings and highscore in the player prefs.
/// </summary>
public class StatsHandler
{
    /// <summary>
    /// Renaming a member changes its prefs key, so values saved under the old name are no longer
    /// found.
    /// </summary>
    public enum KEYS
    {
        NIGHTMODE,
        CUSTOMBACKGROUNDCOLOR,
        DOTS,
        BOUGHT,
        BOUGHTOTHERITEMS,
        USEDOTHERITEMS,
        USED
    }

    static StatsHandler m_Instance;

    public int GetInt(KEYS Key, int Default)
    {
        return PlayerPrefs.GetInt(Key.ToString(), Default);
    }

    public void SetInt(KEYS Key, int Value)
    {
        PlayerPrefs.SetInt(Key.ToString(), Value);
    }

    public string GetString(KEYS Key, string Default)
    {
        return PlayerPrefs.GetString(Key.ToString(), Default);
    }

    public void SetString(KEYS Key, string Value)
    {
        PlayerPrefs.SetString(Key.ToString(), Value);
    }

    public int Highscore { get { return PlayerPrefs.GetInt("Highscore", 0); } set { PlayerPrefs.SetInt("Highscore", value); } }

    public int DeathsSinceLastAd { get; set; }

    /// <summary>
    /// Singleton, made when it is first asked for.
    /// </summary>
    public static StatsHandler Instance
    {
        get
        {
            if (m_Instance == null)
            {
                m_Instance = new StatsHandler();
            }

            return m_Instance;
        }
    }
}
