/*
 * Reports scores and full achievement unlocks through Unity's Social API and opens leaderboard
 * screens, all as static calls. Every method returns without effect until Initialized is set to
 * true, so the flag has to be switched on before any report or screen can go through.
 */
using UnityEngine;
using GooglePlayGames;

public class AchievementsManager
{

    public const string Score_Leaderbord_ID = GPGSIds.leaderboard_score;
    public const string Extreme_Score_Leaderboard_ID = "LEADERBOARD_EXTREME_SCORE_ID";
    static System.Action<bool> writeStatsInResolution;
    static System.Action<bool> readStatsInResolution;
    static System.Action<bool> deleteStatsInResolution;

    /// <summary>
    /// The order must match the Achievement enum below, because the enum's numeric value is used
    /// directly as the index here; reordering either side reports the wrong ID.
    /// </summary>
    static string[] Achievements = { GPGSIds.achievement_up_we_go, GPGSIds.achievement_take_me_higher, GPGSIds.achievement_higher_than_the_stars, GPGSIds.achievement_wealthy, GPGSIds.achievement_hello_darkness_my_old_friend, GPGSIds.achievement_bad_luck_brian, GPGSIds.achievement_good_guy_greg, GPGSIds.achievement_its_something, "ACHIEVEMENT_DIVERSITY_ID" };

    static bool m_Initialized = false;

    public static void PostToScoreLeaderbord(int Score)
    {
        if (!m_Initialized) return;
        // The completion callback ignores its result, so a failed report is silently dropped.
        Social.ReportScore(Score, Score_Leaderbord_ID, (bool success) => { });
    }

    public static void PostToExtremeScoreLeaderbord(int Score)
    {
        if (!m_Initialized) return;
        Social.ReportScore(Score, Extreme_Score_Leaderboard_ID, (bool success) => { });
    }

    public static void AchieveAchievement(Achievement Achievement)
    {
        AchieveAchievement(Achievements[(int)Achievement]);
    }

    public static void AchieveAchievement(string AchievementID)
    {
        if (!m_Initialized) return;
        // A progress of 100 marks the achievement fully unlocked in one report instead of raising
        // it step by step.
        Social.ReportProgress(AchievementID, 100d, (bool success) => { });
    }

    public static void ShowLeaderboard()
    {
        if (!m_Initialized) return;
        Social.ShowLeaderboardUI();
    }

    public static void ShowLeaderboard(string LBID)
    {
        if (!m_Initialized) return;
        // Goes to the Play Games platform directly so the screen can open on the given leaderboard
        // ID, which the overload above does not take.
        GooglePlayGames.PlayGamesPlatform.Instance.ShowLeaderboardUI(LBID);
    }

    public static bool Initialized { get { return m_Initialized; } set { m_Initialized = value; } }

    public enum Achievement
    {
        UP_WE_GO,
        TAKE_ME_HIGHER,
        HIGHER_THAN_THE_STARS,
        WEALTHY,
        HELLO_DARKNESS_MY_OLD_FRIEND,
        BAD_LUCK_BRIAN,
        GOOD_GUY_GREG,
        ITS_SOMETHING,
        DIVERSITY
    }
}
