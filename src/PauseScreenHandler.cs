using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// Handles the events on buttons of the pausescreen.
/// </summary>
public class PauseScreenHandler : MonoBehaviour
{
    [SerializeField]
    private Image m_SoundToggle;  // Used for switching sprite

    [SerializeField]
    private Sprite m_SoundDisabled;  // Sprite that replaces the enabled one

    [SerializeField]
    private Sprite m_SoundEnabled;  // Sprite that replaces the disabled one

    private void Start()
    {
        UpdateSoundSprite();
    }

    /// <summary>
    /// Called by the botton, when pressed redirects the player to the menu.
    /// </summary>
    public void OnMenuClick()
    {
        SoundManager.Instance.PlaySound("buttontap");
        DeathScreenHandler.m_OpenShopInstantly = false;
        SceneManager.LoadScene("menu");
        Time.timeScale = 1;
    }

    /// <summary>
    /// Called by the button, when pressed toggles our sounds, yeah.
    /// </summary>
    public void OnSoundClick()
    {
        SoundManager.Instance.SoundsEnabled = !SoundManager.Instance.SoundsEnabled;
        SoundManager.Instance.PlaySound("buttontap");
        UpdateSoundSprite();
    }   

    /// <summary>
    /// Switches sound sprite.
    /// </summary>
    private void UpdateSoundSprite()
    {
        m_SoundToggle.sprite = SoundManager.Instance.SoundsEnabled ? m_SoundEnabled : m_SoundDisabled;
    }
}
