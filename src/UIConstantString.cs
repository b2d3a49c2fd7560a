/// <summary>
/// Localization keys whose values equal their names; GetLocalizationValue returns the key itself
/// when the file lacks it.
/// </summary>
public class UIConstantString {
    public const string DAILY_CHALLENGE_NO_NET = "DAILY_CHALLENGE_NO_NET";
    public const string DAILY_TOP_SCORE = "DAILY_TOP_SCORE";
    public const string STATISTICS = "STATISTICS";
    public const string NO_HINT = "NO_HINT";
    public const string RATE_TO_UNLOCK = "RATE_TO_UNLOCK";
    public const string INVITE_TO_UNLOCK = "INVITE_TO_UNLOCK";
}
