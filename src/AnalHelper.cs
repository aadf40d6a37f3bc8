/*
 * Turns game actions into Firebase Analytics events whose names are built with string.Format, so
 * every argument becomes part of the event name. Ad events go through one switch that can log
 * several events per call: a specific event plus a shared total. Button, content and progress
 * events each log one formatted name. Enum arguments are written by their member names, so
 * renaming a member changes the event sent. The class keeps no state, and its methods can be
 * called in any order.
 */
using Firebase.Analytics;
using UnityEngine;
public class AnalHelper
{
    public enum AdsType
    {
        BANNER,
        INTERSTITIAL_UNITY,
        INTERSTITIAL_ADMOB,
        REWARDED_UNITY,
        REWARDED_ADMOB
    }
    public enum StandartButton
    {
        START,
        MORE_GAMES,
        RATING,
        SHARE,
        INAPP_STORE
    }
    public enum StandartProgress
    {
        TUTOR,
        LEVEL,
        QUEST
    }
    public enum Screens
    {
        STARTSCREEN
    }
    public enum ControlButton
    {
        LIGHT_SENSOR,
        CONTROL_BUTTON
    }
    public enum HeroesContent
    {
        CAT,
        CAT_THIEF,
        MAN,
        DRAGON,
        BEAR,
        KNIGHT,
        ZOMBIE
    }
    public enum LocationContent
    {
        ANCIENT_SYMMETRY,
        CASTLE,
        DENSE_FOREST,
        FOREST,
        GREEN_HILLS,
        ROCKIES,
        SAHARA
    }
    /// <summary>
    /// Short form for callers with no content tag. For rewarded types it logs only the start event
    /// with an empty tag, because string.Format writes null as nothing, giving AD_REWARDED__START.
    /// </summary>
    public static void SendAdsEvent(AdsType type) { SendAdsEvent(type, null, true); }
    public static void SendAdsEvent(AdsType type, string content, bool isStart)
    {
        switch (type)
        {
            case AdsType.BANNER:
                {
                    FirebaseAnalytics.LogEvent("AD_BANNER");
                    break;
                }
            // Each interstitial case logs the network-specific name and then the shared
            // AD_INTERSITIAL name, so the shared event counts both networks together.
            case AdsType.INTERSTITIAL_ADMOB:
                {
                    FirebaseAnalytics.LogEvent("AD_INTERSITIAL_ADMOB");
                    FirebaseAnalytics.LogEvent("AD_INTERSITIAL");
                    break;
                }
            case AdsType.INTERSTITIAL_UNITY:
                {
                    FirebaseAnalytics.LogEvent("AD_INTERSITIAL_UNITY");
                    FirebaseAnalytics.LogEvent("AD_INTERSITIAL");
                    break;
                }
            // Rewarded ads log in two phases. isStart true logs only the tagged START event. false
            // logs the tagged FINISH event plus the network total and the shared total, e.g.
            // content "LIFE" gives AD_REWARDED_LIFE_FINISH, AD_REWARDED_UNITY and AD_REWARDED.
            case AdsType.REWARDED_UNITY:
                {
                    if (isStart)
                    {
                        FirebaseAnalytics.LogEvent(string.Format("AD_REWARDED_{0}_START", content));
                    }
                    else
                    {
                        FirebaseAnalytics.LogEvent(string.Format("AD_REWARDED_{0}_FINISH", content));
                        FirebaseAnalytics.LogEvent("AD_REWARDED_UNITY");
                        FirebaseAnalytics.LogEvent("AD_REWARDED");
                    }
                    break;
                }
            case AdsType.REWARDED_ADMOB:
                {
                    if (isStart)
                    {
                        FirebaseAnalytics.LogEvent(string.Format("AD_REWARDED_{0}_START", content));
                    }
                    else
                    {
                        FirebaseAnalytics.LogEvent(string.Format("AD_REWARDED_{0}_FINISH", content));
                        FirebaseAnalytics.LogEvent("AD_REWARDED_ADMOB");
                        FirebaseAnalytics.LogEvent("AD_REWARDED");
                    }
                    break;
                }
        }
    }
    public static void SendButtonEvent(string nameOfScreen, string nameOfButton)
    {
        FirebaseAnalytics.LogEvent(string.Format("BUTTON_{0}_{1}", nameOfScreen, nameOfButton));
    }
    /// <summary>
    /// The enum overload formats the member name, e.g. ("MAIN", StandartButton.SHARE) logs
    /// BUTTON_MAIN_SHARE.
    /// </summary>
    public static void SendButtonEvent(string nameOfScreen, StandartButton nameOfButton)
    {
        FirebaseAnalytics.LogEvent(string.Format("BUTTON_{0}_{1}", nameOfScreen, nameOfButton));
    }
    public static void SendContentEvent(string nameOfContent, int indexOfContent)
    {
        FirebaseAnalytics.LogEvent(string.Format("CONTENT_{0}_{1}", nameOfContent, indexOfContent));
    }
    public static void SendProgressEvent(string nameOfProgress, int stepOfProgress)
    {
        FirebaseAnalytics.LogEvent(string.Format("{0}_COMPLETE_{1}", nameOfProgress, stepOfProgress));
    }
    /// <summary>
    /// StandartProgress.LEVEL with step 3 logs LEVEL_COMPLETE_3; the string overload above yields
    /// the same name for the same text.
    /// </summary>
    public static void SendProgressEvent(StandartProgress nameOfProgress, int stepOfProgress)
    {
        FirebaseAnalytics.LogEvent(string.Format("{0}_COMPLETE_{1}", nameOfProgress, stepOfProgress));
    }
}
