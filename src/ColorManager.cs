/*
 * Keeps a single persistent instance that chooses the camera background color, either at random
 * from a day or night palette or from a shop-unlocked custom color. It derives a darker color for
 * the m_ScheibenPrefab sprite from that choice. Night mode and the custom color are stored through
 * StatsHandler, and both setters recolor at once through UpdateColors.
 */
using UnityEngine;

public class ColorManager : MonoBehaviour {

    [SerializeField]
    Color[] m_DayColors;
    [SerializeField]
    Color[] m_NightColors;

    static ColorManager m_Instance;

    bool m_NightMode;

    [SerializeField]
    SpriteRenderer m_ScheibenPrefab;

    Color m_CameraColor;
    Color m_ScheibenColor;

    Color m_CustomBackgroundColor = Color.white;

    [Range(0.0f, 1.0f)]
    [SerializeField]
    float m_Darkening = 0.1f;

    void Awake()
    {
        if (m_Instance != null)
        {
            Destroy(gameObject);
            return;
        }

        DontDestroyOnLoad(gameObject);
        m_Instance = this;

        // Night mode must be loaded before UpdateColors so that the first pick comes from the
        // right palette.
        m_NightMode = StatsHandler.Instance.GetInt(StatsHandler.KEYS.NIGHTMODE, 0) == 1;
        UpdateColors();
    }

    public void UpdateColors()
    {
        Color newColor;

        // If the lookup finds no item, the returned default struct has a UseState of 0, which is
        // none of the enum values, so the random palette is used.
        if (ShopSystem.Instance != null && ShopSystem.Instance.GetOtherItemByName("custom_background").UseState == ShopSystem.UsedState.USED)
        {
            newColor = m_CustomBackgroundColor;
        }
        else
        {
            newColor = PickRandomColor();

            // Redraws until the color differs from the current one, so each call with random
            // colors visibly changes the background.
            while (newColor == m_CameraColor)
                newColor = PickRandomColor();
        }

        m_CameraColor = newColor;
        // This constructor leaves alpha at 1. For example, a camera color of (0.8, 0.6, 0.4) with
        // darkening 0.1 gives (0.7, 0.5, 0.3).
        m_ScheibenColor = new Color(m_CameraColor.r - m_Darkening, m_CameraColor.g - m_Darkening, m_CameraColor.b - m_Darkening);

        Camera.main.backgroundColor = m_CameraColor;
        m_ScheibenPrefab.color = m_ScheibenColor;
    }

    public Color PickRandomColor()
    {
        if (m_NightMode)
        {
            return m_NightColors[Random.Range(0, m_NightColors.Length)];
        }
        else
        {
            return m_DayColors[Random.Range(0, m_DayColors.Length)];
        }
    }

    #region Properties

    /// <summary>
    /// Stores the color as invariant-culture text such as 1,0.5,0 so the decimal points survive any
    /// locale, and ShopSystem parses this text back in its Start.
    /// </summary>
    public Color CustomBackgroundColor { get{ return m_CustomBackgroundColor; } set { m_CustomBackgroundColor = value; StatsHandler.Instance.SetString(StatsHandler.KEYS.CUSTOMBACKGROUNDCOLOR, string.Format(System.Globalization.CultureInfo.InvariantCulture, "{0},{1},{2}", value.r, value.g, value.b)); UpdateColors(); } }

    public float Darkening { get { return m_Darkening; } }
    public SpriteRenderer ScheibenPrefab { get { return m_ScheibenPrefab; } }
    public Color CameraColor { get { return m_CameraColor; } }
    public Color ScheibenColor { get { return m_ScheibenColor; } }
    public static ColorManager Instance { get { return m_Instance; } }

    public bool IsInNightMode { get { return m_NightMode; } set { m_NightMode = value; StatsHandler.Instance.SetInt(StatsHandler.KEYS.NIGHTMODE, (value ? 1 : 0)); UpdateColors(); if (value) AchievementsManager.AchieveAchievement(AchievementsManager.Achievement.HELLO_DARKNESS_MY_OLD_FRIEND); } }

    #endregion
}
