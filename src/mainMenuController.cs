/*
 * Drives the main menu: it toggles sound and night mode, switches between the menu and shop
 * panels, starts the classic game and shows a quit confirmation. While ClosePopup is active, most
 * buttons return without acting. The current panel is kept in the shared
 * UIController.CurrentWindow string, which the Escape handler reads to choose where to go back to.
 * On start it signs into Google Play Games unless an earlier sign-in succeeded, and it may open
 * the shop straight away.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class mainMenuController : MonoBehaviour {

    [SerializeField]
    Sprite m_SoundEnabled;
    [SerializeField]
    Sprite m_SoundDisabled;

    [SerializeField]
    Sprite m_DayImage;
    [SerializeField]
    Sprite m_NightImage;

    [SerializeField]
    Image m_NightToggle;
    [SerializeField]
    Image m_SoundToggle;

    [SerializeField]
    RectTransform m_Shop;
    [SerializeField]
    RectTransform m_Menu;

    [SerializeField]
    GameObject MenuPlayer;
    [SerializeField]
    GameObject ShopPlayer;

    [SerializeField]
    GameObject ClosePopup;

    [SerializeField]
    GameObject NoAds;

    bool m_IsInShop;
    void Start ()
    {
        // Initialized is set only by a successful sign-in, so a failed attempt is retried the next
        // time this menu starts.
        if (!AchievementsManager.Initialized)
        {
            GooglePlayGames.PlayGamesPlatform.Activate();
            Social.localUser.Authenticate((bool success) => { AchievementsManager.Initialized = success; });
        }

        UpdateSoundSprite();
        UpdateNightSprite();

        // When DeathScreenHandler's static flag is set, the menu opens with the shop already
        // showing.
        if (DeathScreenHandler.m_OpenShopInstantly)
        {
            OnShopClick();
        }
    }

    void Update()
    {
        // Checked every frame: the NoAds button hides once the store reports a receipt for the
        // NoAds product. getProduct returns null before store initialization, so until then the
        // button stays.
        if (NoAds.activeInHierarchy && Purchaser.Instance.getProduct(Purchaser.m_ProductIDNoAds) != null && Purchaser.Instance.getProduct(Purchaser.m_ProductIDNoAds).receipt != null)
        {
            NoAds.SetActive(false);
        }

        // Escape steps back according to CurrentWindow: from the shop to the menu, from the menu
        // to the quit popup, and from gamemodes through UIController.
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            if (UIController.CurrentWindow == "shop")
            {
                OnBackClick();
            }
            else if (UIController.CurrentWindow == "menu")
            {
                OnCloseClick();
            }
            else if (UIController.CurrentWindow == "gamemodes")
            {
                UIController.Instance.ONGamemodesBackClick();
            }
        }
    }

    public void OnNoAdsClick()
    {
        Purchaser.Instance.BuyNoAds();
    }

    public void OnCloseClick()
    {
        ClosePopup.SetActive(true);

        SoundManager.Instance.PlaySound("buttontap");
    }

    public void OnPlayClick()
    {
        if (ClosePopup.activeInHierarchy)
        {
            return;
        }

        SoundManager.Instance.PlaySound("buttontap");

        // Same start-up as GamemodesController.LoadMode for classic mode: reset the counter and
        // raise the tutorial flag on the very first start.
        gameManager.m_DeathsSinceColorChange = 0;
        gameManager.m_CurrentGamemode = "classic";

        if (PlayerPrefs.GetInt("FirstTime", 0) == 0)
        {
            gameManager.IsTutorial = true;
            PlayerPrefs.SetInt("FirstTime", 1);
        }

        SceneManager.LoadScene("game");
    }

    public void OnSoundClick()
    {
        if (ClosePopup.activeInHierarchy)
        {
            return;
        }

        SoundManager.Instance.SoundsEnabled = !SoundManager.Instance.SoundsEnabled;
        SoundManager.Instance.PlaySound("buttontap");
        // Refreshed after the toggle so the icon shows the new state.
        UpdateSoundSprite();
    }

    public void OnNightClick()
    {
        if (ClosePopup.activeInHierarchy)
        {
            return;
        }

        SoundManager.Instance.PlaySound("buttontap");
        ColorManager.Instance.IsInNightMode = !ColorManager.Instance.IsInNightMode;
        UpdateNightSprite();
    }

    public void OnShopClick()
    {
        if (ClosePopup.activeInHierarchy)
        {
            return;
        }

        SoundManager.Instance.PlaySound("buttontap");
        // Must be set here so that Escape in Update routes to OnBackClick.
        UIController.CurrentWindow = "shop";
        MenuPlayer.SetActive(false);
        ShopPlayer.SetActive(true);
        UIController.Instance.PlayOpenShopAnimation();
    }

    public void OnLeaderboardClick()
    {
        AchievementsManager.ShowLeaderboard();
    }

    public void OnBackClick()
    {
        if (ClosePopup.activeInHierarchy)
        {
            return;
        }

        SoundManager.Instance.PlaySound("buttontap");
        UIController.CurrentWindow = "menu";
        // ActivateMenu shows the menu player 0.4 seconds later while the shop player hides at
        // once, so the two are never visible together.
        StartCoroutine(ActivateMenu());
        ShopPlayer.SetActive(false);

        // Removes only the first child of the shop's PreviewParent, if there is one, to clear the
        // item preview.
        Transform previewParent = transform.parent.FindChild("Shop").FindChild("PreviewParent");
        if (previewParent.childCount > 0)
        {
            Destroy(previewParent.GetChild(0).gameObject);
        }

        UIController.Instance.PlayCloseShopAnimation();
    }

    IEnumerator ActivateMenu()
    {
        yield return new WaitForSeconds(0.4f);
        MenuPlayer.SetActive(true);
    }

    /// <summary>
    /// Both sprite updaters read the current state from the managers, so they can be called at any
    /// time to resync the icons.
    /// </summary>
    void UpdateNightSprite()
    {
        m_NightToggle.sprite = ColorManager.Instance.IsInNightMode ? m_NightImage : m_DayImage;
    }

    void UpdateSoundSprite()
    {
        m_SoundToggle.sprite = SoundManager.Instance.SoundsEnabled ? m_SoundEnabled : m_SoundDisabled;
    }
}
