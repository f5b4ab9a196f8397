using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using System.Collections;
using System.IO;
using System;
using UnityEngine.Advertisements;

/// <summary>
/// Handles the events on buttons on the deathscreen.
/// </summary>
public class DeathScreenHandler : MonoBehaviour
{
    [SerializeField]
    private Image m_NightToggle;  // Used for sprite switching

    [SerializeField]
    private Image m_SoundToggle;  // Used for sprite switching

    [SerializeField]
    private Sprite m_NightImage;  // Sprite that's the replacement one for day image

    [SerializeField]
    private Sprite m_DayImage; // Sprite that's the replacement one for night image

    [SerializeField]
    private Sprite m_SoundDisabled; // Sprite that's the replacement one for enabled sound

    [SerializeField]
    private Sprite m_SoundEnabled; // Sprite that's the replacement one for disabled sound

    [SerializeField]
    private Text m_AdText; // Text below the ad button, used for rewarded video

    private bool m_WatchedAd; // Whether or not the ad's been watched already

    /// <summary>
    /// Static so the value survives the scene load into the menu. OnShopClick sets it, and GoToMenu
    /// clears it so a stale true doesn't reopen the shop.
    /// </summary>
    public static bool m_OpenShopInstantly = false; // Used after leaving deathscreen into the main menu, opens the shop if set to true

    private void Start()
    {
        // Night mode and sound live on singletons that outlast this scene, so the toggle sprites
        // are synced to their current state on entry.
        UpdateNightSprite();
        UpdateSoundSprite();
    }

    /// <summary>
    /// Called by the button, replays the game with the proper gamemode.
    /// </summary>
    public void Replay()
    {
        SoundManager.Instance.PlaySound("buttontap");

        // Any other gamemode value loads no scene.
        switch (gameManager.m_CurrentGamemode)
        {
            case "classic":
                SceneManager.LoadScene("game");
                break;
            case "extreme":
                SceneManager.LoadScene("extreme");
                break;
        }
    }

    /// <summary>
    /// Called by the button, goes to the main menu.
    /// </summary>
    public void GoToMenu()
    {
        SoundManager.Instance.PlaySound("buttontap");
        m_OpenShopInstantly = false;
        SceneManager.LoadScene("menu");
    }

    /// <summary>
    /// Called by the button, when pressed will toggle the night mode.
    /// </summary>
    public void OnNightClick()
    {
        SoundManager.Instance.PlaySound("buttontap");
        ColorManager.Instance.IsInNightMode = !ColorManager.Instance.IsInNightMode;
        UpdateNightSprite();

        // Update all the sphere's colors
        GameObject[] GameObjects = GameObject.FindGameObjectsWithTag("Scheibe");
        for (int i = 0; i < GameObjects.Length; i++)
        {
            var Child = GameObjects[i].transform.Find("GFX");

            // Tagged objects without a GFX child are skipped.
            if (Child != null)
            {
                GameObjects[i].transform.Find("GFX").GetComponent<SpriteRenderer>().color = ColorManager.Instance.ScheibenColor;
            }
        }
    }

    /// <summary>
    /// Called by the button, when pressed will toggle the sound.
    /// </summary>
    public void OnSoundClick()
    {
        // The setting is flipped before the tap sound, unlike the other buttons, so the tap is
        // played under the new setting.
        SoundManager.Instance.SoundsEnabled = !SoundManager.Instance.SoundsEnabled;
        SoundManager.Instance.PlaySound("buttontap");
        UpdateSoundSprite();
    }

    /// <summary>
    /// Called by the button, when pressed will open the shop after going to the main menu.
    /// </summary>
    public void OnShopClick()
    {
        SoundManager.Instance.PlaySound("buttontap");
        m_OpenShopInstantly = true;
        SceneManager.LoadScene("menu");
    }
    
    /// <summary>
    /// Called by the button, when pressed if we already show it, will show an opta which rewards the player with some dots.
    /// </summary>
    public void OnWatchAd()
    {
        // The flag is set only on a finished video, so a skipped or failed ad can be tried again.
        // It is an instance field, so each load of this scene allows one reward.
        if (m_WatchedAd)
        {
            return;
        }

        // If no rewarded video is ready, the tap silently does nothing and the text stays
        // unchanged.
        if (Advertisement.IsReady("rewardedVideo"))
        {
            var options = new ShowOptions { resultCallback = HandleWatchResult };

            Advertisement.Show("rewardedVideo", options);
        }
    }

    /// <summary>
    /// Called by the event above, handles what to do after player watches the video.
    /// </summary>
    private void HandleWatchResult(ShowResult result)
    {
        switch (result)
        {
            case ShowResult.Finished:
                m_WatchedAd = true;

                // Adds to the stored total, treating a missing key as 0, so 35 dots becomes 55.
                StatsHandler.Instance.SetInt(StatsHandler.KEYS.DOTS, StatsHandler.Instance.GetInt(StatsHandler.KEYS.DOTS, 0) + 20);
                m_AdText.text = "You earned 20 extra dots!";

                break;
            case ShowResult.Skipped:
                break;
            case ShowResult.Failed:
                break;
        }
    }

    /// <summary>
    /// Called by the button, when pressed how shows the leaderboards based on the gamemode player played.
    /// </summary>
    public void OnRateClick()
    {
        // Any other gamemode value shows no leaderboard.
        switch (gameManager.m_CurrentGamemode)
        {
            case "classic":
                AchievementsManager.ShowLeaderboard(AchievementsManager.Score_Leaderbord_ID);
                break;
            case "extreme":
                AchievementsManager.ShowLeaderboard(AchievementsManager.Extreme_Score_Leaderboard_ID);
                break;
        }
    }

    /// <summary>
    /// Called by the button, when pressed will take a screenshot, copy it and share it with your friends.
    /// </summary>
    public void OnShareClick()
    {
        StartCoroutine(Share());
    }

    /// <summary>
    /// Handles the sharing of the screenshot.
    /// </summary>
    private IEnumerator Share()
    {
        // Waits until the frame is fully rendered, because ReadPixels copies whatever is in the
        // frame buffer and would capture a half-drawn screen if called earlier.
        yield return new WaitForEndOfFrame();

        Texture2D screenTexture = new Texture2D(Screen.width, Screen.height, TextureFormat.RGB24, true);
        screenTexture.ReadPixels(new Rect(0, 0, Screen.width, Screen.height), 0, 0);
        screenTexture.Apply();

        byte[] dataToSave = screenTexture.EncodeToPNG();
        // The file name uses local time to the second, so two shares within the same second write
        // to the same file and the later one overwrites the earlier.
        string destination = Path.Combine(Application.persistentDataPath, DateTime.Now.ToString("yyyy-MM-dd-HHmmss") + ".png");
        File.WriteAllBytes(destination, dataToSave);

        // The share intent is sent only on device; in the editor the screenshot is just saved to
        // persistentDataPath.
        if (!Application.isEditor)
        {
            AndroidJavaClass intentClass = new AndroidJavaClass("android.content.Intent");
            AndroidJavaObject intentObject = new AndroidJavaObject("android.content.Intent");
            intentObject.Call<AndroidJavaObject>("setAction", intentClass.GetStatic<string>("ACTION_SEND"));

            AndroidJavaClass uriClass = new AndroidJavaClass("android.net.Uri");
            AndroidJavaObject uriObject = uriClass.CallStatic<AndroidJavaObject>("parse", "file://" + destination);

            intentObject.Call<AndroidJavaObject>("putExtra", intentClass.GetStatic<string>("EXTRA_STREAM"), uriObject);
            intentObject.Call<AndroidJavaObject>("setType", "image/png");

            AndroidJavaClass unity = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
            AndroidJavaObject currentActivity = unity.GetStatic<AndroidJavaObject>("currentActivity");

            AndroidJavaObject jChooser = intentClass.CallStatic<AndroidJavaObject>("createChooser", intentObject, "Share your score with friends!");
            currentActivity.Call("startActivity", jChooser);
        }
    }

    /// <summary>
    /// Switches night sprite to another one/
    /// </summary>
    private void UpdateNightSprite()
    {
        m_NightToggle.sprite = ColorManager.Instance.IsInNightMode ? m_NightImage : m_DayImage;
    }

    /// <summary>
    /// Switches sound sprite to another one.
    /// </summary>
    private void UpdateSoundSprite()
    {
        m_SoundToggle.sprite = SoundManager.Instance.SoundsEnabled ? m_SoundEnabled : m_SoundDisabled;
    }

    /// <summary>
    /// Handles the back button instead of doing nothing.
    /// </summary>
    private void Update()
    {
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            // The back button acts like the menu button, including clearing the shop flag.
            GoToMenu();
        }
    }
}
