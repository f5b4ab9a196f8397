/*
 * Mode-select buttons start a scene through LoadMode, then store the chosen mode string. LoadMode
 * resets the per-session death counter and raises the tutorial flag only on the very first game
 * start.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class GamemodesController : MonoBehaviour {

	public void OnClassicClick()
    {
        SoundManager.Instance.PlaySound("buttontap");
        LoadMode("game");
        gameManager.m_CurrentGamemode = "classic";
    }

    public void OnExtremeClick()
    {
        AchievementsManager.AchieveAchievement(AchievementsManager.Achievement.DIVERSITY);
        LoadMode("extreme");
        gameManager.m_CurrentGamemode = "extreme";
    }

    void LoadMode(string modeName)
    {
        gameManager.m_DeathsSinceColorChange = 0;
        // FirstTime stays 0 until the first mode start, so the tutorial flag is raised once per
        // saved prefs.
        if (PlayerPrefs.GetInt("FirstTime", 0) == 0)
        {
            gameManager.IsTutorial = true;
            PlayerPrefs.SetInt("FirstTime", 1);
        }

        SceneManager.LoadScene(modeName);
    }
}
