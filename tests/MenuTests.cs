using UnityEngine;
using Xunit;

public class MenuTests : Play
{
    [Fact]
    public void Start_LoadsTheMenuStartsTheManagersAndSignsIn()
    {
        Assert.Equal("menu", Engine.SceneName);
        Assert.True(ColorManager.Instance && SoundManager.Instance && ParticleManager.Instance && ShopSystem.Instance && Purchaser.Instance);
        Assert.True(AchievementsManager.Initialized);
        Assert.Contains("[play games] signed in", Log);
        Assert.Equal("1/5", Text("Shop/Bought_Items"));

        Do("wait 89.5");
        Vector3 last = Find("MenuPlayer").transform.position;
        for (int i = 0; i < 60; i++)
        {
            Do("wait 0");
            Assert.True(Vector3.Distance(last, Find("MenuPlayer").transform.position) < 0.1f);
            last = Find("MenuPlayer").transform.position;
        }
    }

    [Fact]
    public void Managers_StayOneAcrossSceneLoads_BackgroundParticlesKeepComing()
    {
        ColorManager colors = ColorManager.Instance;
        Do("seed 1");
        for (int i = 0; i < 5; i++)
        {
            Do("Menu OnPlayClick", "wait 3", "GameController PauseButtonClicked", "PauseScreen OnMenuClick", "wait 3");
            Assert.Contains(ParticleManager.Instance.ActiveParticles, p => p != null);
        }

        Assert.Equal("menu", Engine.SceneName);
        Assert.Same(colors, ColorManager.Instance);
        Assert.Single(GameObject.FindGameObjectsWithTag("MainCamera"));
        Assert.Equal(1, Time.timeScale);
        Assert.Equal(1, Log.Split("[play games] signed in").Length - 1);
    }

    [Fact]
    public void Menu_SoundNightAndLeaderboards_NightKeptAfterRestart()
    {
        Do("Menu OnSoundClick", "Menu OnNightClick", "Menu OnLeaderboardClick");

        Assert.False(SoundManager.Instance.SoundsEnabled);
        Assert.Equal("sound_off", Sprite("Menu/Sound"));
        Assert.Equal("night", Sprite("Menu/Night"));
        Assert.Contains("HELLO_DARKNESS", Log);
        Assert.Contains("[play games] leaderboards shown", Log);

        Restart();

        Assert.True(ColorManager.Instance.IsInNightMode);
        Assert.Equal("night", Sprite("Menu/Night"));
        Color c = Camera.main.backgroundColor;
        Assert.True(c.r < 0.3f && c.g < 0.3f && c.b < 0.35f);
    }

    [Fact]
    public void Menu_BackKeyOpensQuitPopup_NoClosesIt_YesQuits()
    {
        Do("key Escape");
        Assert.True(Find("ClosePopup") != null);

        Do("Menu OnPlayClick", "ClosePopup Nus");
        Assert.Equal("menu", Engine.SceneName);
        Assert.True(Find("ClosePopup") == null);

        Assert.False(Do("key Escape", "ClosePopup Yus"));
        Assert.True(Engine.QuitRequested);
    }

    [Fact]
    public void Modes_PanelOpensAndCloses_ClassicPlaysGame()
    {
        Do("UI OnGamemodesClick");
        Assert.Equal("gamemodes", UIController.CurrentWindow);

        Do("key Escape");
        Assert.Equal("menu", UIController.CurrentWindow);
        Assert.True(Find("ClosePopup") == null);

        Do("UI OnGamemodesClick", "Menu OnClassicClick");
        Assert.Equal("game", Engine.SceneName);
        Assert.Equal("classic", gameManager.m_CurrentGamemode);
        Assert.True(gameManager.IsTutorial == false && Spheres == 3);

        Do("GameController PauseButtonClicked", "PauseScreen OnMenuClick", "key Escape");
        Assert.True(Find("ClosePopup") != null);
    }

    [Fact]
    public void Modes_ExtremeMovesSpheresSidewaysWithinTheScreen_AndUnlocksDiversity()
    {
        Do("Menu OnExtremeClick");
        Assert.Equal("extreme", Engine.SceneName);
        Assert.Contains("ACHIEVEMENT_DIVERSITY_ID", Log);

        GameObject[] spheres = GameObject.FindGameObjectsWithTag("Scheibe");
        float x = spheres[1].transform.position.x;
        Do("wait 0.5");
        Assert.NotEqual(x, spheres[1].transform.position.x);

        for (int i = 0; i < 10; i++)
        {
            Do("wait 1");
            foreach (GameObject s in spheres)
            {
                Assert.InRange(s.transform.position.x, -4.5f - s.transform.localScale.x, 4.5f + s.transform.localScale.x);
            }
        }
    }
}
