/// <summary>
/// Holds the achievement and leaderboard ID strings that AchievementsManager reports to Google Play
/// Games; the lookup array there refers to these constants by name, so their order here does not
/// matter.
/// </summary>
public static class GPGSIds {
     public const  string achievement_up_we_go = "ACHIEVEMENT_UP_WE_GO_ID";
     public const  string achievement_take_me_higher = "ACHIEVEMENT_TAKE_ME_HIGHER_ID";
     public const  string achievement_its_something = "ACHIEVEMENT_ITS_SOMETHING_ID";
     public const  string achievement_bad_luck_brian = "ACHIEVEMENT_BAD_LUCK_BRIAN_ID";
     public const  string achievement_higher_than_the_stars = "ACHIEVEMENT_HIGHER_THAN_THE_STARS_ID";
     public const  string achievement_good_guy_greg = "ACHIEVEMENT_GOOD_GUY_GREG_ID";
     public const  string achievement_wealthy = "ACHIEVEMENT_WEALTHY_ID";
     public const  string achievement_hello_darkness_my_old_friend = "ACHIEVEMENT_HELLO_DARKNESS_MY_OLD_FRIEND_ID";
     public const  string leaderboard_score = "LEADERBOARD_SCORE_ID";
}
