using System.IO;
using UnityEngine;
using Xunit;

public class RoundTests : Play
{
    [Fact]
    public void Round_TutorialTapsLandOnTheStillFirstSphereAndTheOneAboveIt()
    {
        Do("Menu OnPlayClick", "wait 2");
        Assert.Equal("game", Engine.SceneName);
        Assert.Equal(-5, Player.position.y);
        Assert.Equal(0, Camera.main.transform.position.y);

        Do("tap", "wait 1");
        Transform first = Player.parent;
        Assert.Equal("1", Text("UI/Score"));
        Assert.Equal(0, first.GetComponent<drehBehaviour>().DrehSpeed);

        Do("tap", "wait 1.5");
        Assert.Equal("2", Text("UI/Score"));
        Assert.NotSame(first, Player.parent);
        Assert.Equal(first.position.x, Player.parent.position.x);
        Assert.Equal(2, Manager.earnedDots);
        Assert.True(Camera.main.transform.position.y > 4);
    }

    [Fact]
    public void Round_SpheresKeepComingAndAreRecycledBelowTheScreen_ParticlesComeAndGo()
    {
        Do("seed 3", "Menu OnPlayClick");
        GameObject first = GameObject.FindGameObjectsWithTag("Scheibe")[0];
        int most = 0;
        for (int i = 0; i < 40 && Find("Player") != null; i++)
        {
            Do("tap", "wait 0.3");
            most = System.Math.Max(most, Spheres);
        }

        Assert.True(Manager.Score >= 3);
        Assert.True(most > 10);
        Assert.True(!first.activeInHierarchy || first.transform.position.y > 0);

        GameObject particle = ParticleManager.Instance.ActiveParticles.Find(p => p != null);
        Assert.NotNull(particle);
        Do("wait 4");
        Assert.True(particle == null);
    }

    [Fact]
    public void Death_ShowsScoreDistanceDotsAndHighscore_PostsTheScore_KeptAfterRestart()
    {
        Do("Menu OnPlayClick", "tap", "wait 1");
        while (Find("Player") != null)
        {
            Do("wait 0.25");
        }
        Assert.Contains("[sound] death", Log);
        Assert.True(Find("Death Animation(Clone)") != null);
        Assert.NotEqual(0, Camera.main.transform.position.x);
        Assert.True(Find("UI/Score") == null);

        Do("wait 0.3");
        Assert.Equal("1", Text("DeathScreen/Neppy/Score"));
        Assert.Equal("! NEW HIGHSCORE: 1 !", Text("DeathScreen/Neppy/HighScore"));
        Assert.Equal("YOU EARNED 6 DOTS", Text("DeathScreen/Earned/Money"));
        Assert.Equal("0.0 M", Text("DeathScreen/Distance"));
        Assert.Contains("[play games] score 1 posted to LEADERBOARD_SCORE_ID", Log);
        Assert.Contains("ACHIEVEMENT_BAD_LUCK_BRIAN_ID", Log);
        Assert.Equal(6, Dots);

        PlayAndDie("DeathScreen Replay");
        Assert.Equal("HIGHSCORE: 1", Text("DeathScreen/Neppy/HighScore"));
        Assert.Equal(7, Dots);

        Restart();
        Assert.Equal(7, Dots);
        Assert.Equal(1, StatsHandler.Instance.Highscore);
    }

    [Fact]
    public void Death_ShowsAnAdOnlyAfter90SecondsOfPlay()
    {
        PlayAndDie();
        Assert.DoesNotContain("[ads] shown", Log);

        Do("DeathScreen Replay", "wait 80", "tap", "wait 1", "wait 15");
        Assert.Contains("[ads] shown: video", Log);
    }

    [Fact]
    public void Pause_FreezesTheGame_ContinueCountsDownWhileStillPaused()
    {
        Do("Menu OnPlayClick", "tap", "wait 1", "GameController PauseButtonClicked");
        float y = Camera.main.transform.position.y;
        Assert.Equal(0, Time.timeScale);
        Assert.True(Find("PauseScreen") != null && Find("PauseButton") == null && Find("UI/Score") == null);

        Do("PauseScreen OnSoundClick", "wait 2");
        Assert.Equal("sound_off", Sprite("PauseScreen/Sound"));
        Assert.Equal(y, Camera.main.transform.position.y);

        Do("GameController PauseButtonClicked");
        Assert.Equal("3", Text("Continue/ContinueText"));
        Do("wait 1");
        Assert.Equal("2", Text("Continue/ContinueText"));
        Do("wait 1");
        Assert.Equal("1", Text("Continue/ContinueText"));
        Assert.Equal(y, Camera.main.transform.position.y);
        Do("wait 1");
        Assert.Equal("GO", Text("Continue/ContinueText"));
        Assert.Equal(1, Time.timeScale);
        Assert.Contains("Continue plays CountDown", Log);

        Do("wait 0.5");
        Assert.True(Find("Continue") == null && Find("PauseButton") != null);
        Assert.True(Camera.main.transform.position.y > y);
    }

    [Fact]
    public void DeathScreen_AdOnceLeaderboardNightSoundAndShare()
    {
        PlayAndDie("Menu OnExtremeClick");
        int dots = Dots;
        Do("DeathScreen OnWatchAd", "DeathScreen OnWatchAd");
        Assert.Equal(dots + 20, Dots);
        Assert.Equal("You earned 20 extra dots!", Text("DeathScreen/AdText"));

        Do("DeathScreen OnRateClick");
        Assert.Contains("[play games] score 1 posted to LEADERBOARD_EXTREME_SCORE_ID", Log);
        Assert.Contains("[play games] leaderboard shown: LEADERBOARD_EXTREME_SCORE_ID", Log);

        Do("DeathScreen OnNightClick", "DeathScreen OnSoundClick");
        Assert.Equal("night", Sprite("DeathScreen/Night"));
        Assert.Equal("sound_off", Sprite("DeathScreen/Sound"));
        Assert.Equal(ColorManager.Instance.ScheibenColor, Find("Scheibe(Clone)/GFX").GetComponent<SpriteRenderer>().color);

        Do("DeathScreen OnShareClick");
        byte[] png = File.ReadAllBytes(Assert.Single(Directory.GetFiles(Folder, "*.png")));
        Assert.Equal(new byte[] { 137, 80, 78, 71 }, png[..4]);
        Assert.Contains("setType(image/png)", Log);
        Assert.Contains("startActivity(android.content.Intent.createChooser)", Log);
    }

    [Fact]
    public void DeathScreen_ReplayKeepsTheMode_ShopOpensTheShop_BackKeyGoesToMenu()
    {
        PlayAndDie("Menu OnExtremeClick");
        PlayAndDie("DeathScreen Replay");
        Assert.Equal("extreme", Engine.SceneName);

        Do("DeathScreen OnShopClick");
        Assert.Equal("shop", UIController.CurrentWindow);
        Assert.True(Find("ShopPlayer") != null && Find("MenuPlayer") == null);

        PlayAndDie("Menu OnPlayClick");
        Do("key Escape");
        Assert.Equal("menu", Engine.SceneName);
    }
}
