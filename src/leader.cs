using UnityEngine;
using UnityEngine.Events;

/**
 * Keeper of all IDs for achievements and leaderboards, so we don't lose them.
 */
public static class leader
{
    /// <summary>
    /// These are const, so callers compile the values in. Changing one requires rebuilding its
    /// callers.
    /// </summary>
    public const string achievement_level_1 = "ACHIEVEMENT_LEVEL_1_ID";
    public const string achievement_level_2 = "ACHIEVEMENT_LEVEL_2_ID";
    public const string achievement_level_3 = "ACHIEVEMENT_LEVEL_3_ID";
    public const string achievement_level_4 = "ACHIEVEMENT_LEVEL_4_ID";
    public const string achievement_level_5 = "ACHIEVEMENT_LEVEL_5_ID";

    public const string leaderboard_survival_endless = "LEADERBOARD_SURVIVAL_ENDLESS_ID";
}
