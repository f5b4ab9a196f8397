/*
 * Drives the menu's transitions by playing clips from a single Animation component. Each view
 * switch rewinds one cached AnimationState and sets its speed to +1 to open the view, or sets its
 * time to the end and its speed to -1 to play the same clip backwards. The boolean flags ignore
 * repeated clicks on a view that is already active. CurrentWindow publicly records whether the
 * menu or the gamemodes view is showing. The states are cached in Awake, so the handlers depend on
 * Awake having run.
 */
using UnityEngine;

public class UIController : MonoBehaviour {

    public static string CurrentWindow = "menu";

    private Animation m_Animation;
    private AnimationState m_ShopOpenAnimation;
    private AnimationState m_GotoOthersAnimation;
    private AnimationState m_OpenGamemodesAnimation;

    static UIController m_Instance;
    public static UIController Instance
    {
        get
        {
            return m_Instance;
        }
    }

    /// <summary>
    /// Tracks which shop tab is showing, so only the opposite tab's button plays the switch clip.
    /// </summary>
    bool m_IsInOthers;
    public void OnOthersClick()
    {
        if (m_IsInOthers)
        {
            return;
        }
        m_IsInOthers = true;
        m_GotoOthersAnimation.time = 0;
        m_GotoOthersAnimation.speed = 1;
        m_Animation.Play("ShopSwitchToOthers");
    }
    public void OnSkinsClick()
    {
        if (!m_IsInOthers)
        {
            return;
        }
        m_IsInOthers = false;
        // Starting at the clip's end with speed -1 plays the switch back to the skins tab.
        m_GotoOthersAnimation.time = m_GotoOthersAnimation.length;
        m_GotoOthersAnimation.speed = -1;
        m_Animation.Play("ShopSwitchToOthers");
    }

    bool m_IsInGamemodes;
    public void OnGamemodesClick()
    {
        if (m_IsInGamemodes)
        {
            return;
        }
        CurrentWindow = "gamemodes";
        m_IsInGamemodes = true;
        m_OpenGamemodesAnimation.time = 0;
        m_OpenGamemodesAnimation.speed = 1;
        m_Animation.Play("OpenGamemodes");
    }

    /// <summary>
    /// Has no guard flag. Reverse playback starts at half the clip's length, so only the first half
    /// of the clip is replayed backwards to 0.
    /// </summary>
    public void ONGamemodesBackClick()
    {
        CurrentWindow = "menu";
        m_IsInGamemodes = false;
        m_OpenGamemodesAnimation.time = m_OpenGamemodesAnimation.length * 0.5f;
        m_OpenGamemodesAnimation.speed = -1;
        m_Animation.Play("OpenGamemodes");
    }

    void Awake()
    {
        m_Instance = this;
        CurrentWindow = "menu";
        m_Animation = GetComponent<Animation>();
        m_ShopOpenAnimation = m_Animation["OpenShop"];
        m_GotoOthersAnimation = m_Animation["ShopSwitchToOthers"];
        m_OpenGamemodesAnimation = m_Animation["OpenGamemodes"];
    }

    public void PlayOpenShopAnimation()
    {
        m_ShopOpenAnimation.time = 0;
        m_ShopOpenAnimation.speed = 1;
        m_Animation.Play("OpenShop");
    }

    public void PlayCloseShopAnimation()
    {
        m_ShopOpenAnimation.time = m_ShopOpenAnimation.length;
        m_ShopOpenAnimation.speed = -1;
        m_Animation.Play("OpenShop");
    }

    /// <summary>
    /// Plays the named clip with whatever time and speed its state currently has.
    /// </summary>
    public void PlayAnimation(string AnimationName)
    {
        m_Animation.Play(AnimationName);
    }
}
