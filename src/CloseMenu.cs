using UnityEngine;

/// <summary>
/// Confirmation dialog for quitting the game.
/// </summary>
public class CloseMenu : MonoBehaviour
{
    public void Yus()
    {
        Application.Quit();
    }

    public void Nus()
    {
        SoundManager.Instance.PlaySound("buttontap");

        gameObject.SetActive(false);
    }
}
