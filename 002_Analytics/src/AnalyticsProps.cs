/*
 * Holds string constants used as analytics event names and parameter keys, plus a context class
 * with no members.
 */
namespace Analytics{
    public class AnalyticsEvent{
        /// <summary>
        /// These are static readonly fields rather than const, so their values are read at run time
        /// and cannot serve as switch case labels or attribute arguments.
        /// </summary>
        public static readonly string AppStart = "AppStart";
        public static readonly string EarnCurrency = "EarnCurrency";
        public static readonly string SpendCurrency = "SpendCurrency";
        public static readonly string Purchase = "Purchase";
        public static readonly string Refund = "Refund";
        public static readonly string TutorialStart = "TutorialStart";
        public static readonly string TutorialEnd = "TutorialEnd";
        public static readonly string LevelStart = "LevelStart";
        public static readonly string LevelEnd = "LevelEnd";
        public static readonly string Auth = "Auth";
        public static readonly string Share = "Share";
        public static readonly string AchievementUnlock = "AchievementUnlock";
        public static readonly string ScreenChange = "ScreenChange";
    }

    public class AnalyticsParameter{
        /// <summary>
        /// Unlike the event names, this key contains a space, so receivers see it exactly as
        /// written here.
        /// </summary>
        public static readonly string LevelName = "Level Name";
    }

    public class AnalyticsEventContext{

    }
}
