/// <summary>
/// Groups five achievement identifier strings as named constants, so calling code refers to each
/// achievement by field instead of by literal.
/// </summary>
public static class GooglePlayGamesConstants
{
    /// <summary>
    /// As const fields, these values are copied into callers at compile time, so changing one
    /// requires recompiling them.
    /// </summary>
    public const string achievement_lab_3_completed = "ACHIEVEMENT_LAB_3_COMPLETED_ID";
    public const string achievement_lab_2_completed = "ACHIEVEMENT_LAB_2_COMPLETED_ID";
    public const string achievement_survived_lab_1 = "ACHIEVEMENT_SURVIVED_LAB_1_ID";
    public const string achievement_lab_4_completed = "ACHIEVEMENT_LAB_4_COMPLETED_ID";
    public const string achievement_welcome_to_my_laboratory = "ACHIEVEMENT_WELCOME_TO_MY_LABORATORY_ID"; 
}
