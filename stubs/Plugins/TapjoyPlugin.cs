// Stand-in for the Tapjoy Android plug-in (TapjoyPlugin) and the Java VM hook it needs (JavaVM).
// Not the plug-in's code. It keeps a tap-point balance (0 to start; nothing earns points here) and
// answers the callback handler object by name on a later frame, as the Java side does.
using UnityEngine;

public static class TapjoyPlugin
{
    private static bool logging;
    private static string handler;
    private static string appId;
    private static bool earnedPointsNotifier;
    private static int userColor;
    private static int tapPoints;

    static TapjoyPlugin()
    {
        Engine.SceneStarting += () =>
        {
            logging = false;
            handler = null;
            appId = null;
            earnedPointsNotifier = false;
            userColor = 0;
            tapPoints = 0;
        };
    }

    private static void Answer(string method, string message)
    {
        if (handler == null)
        {
            Debug.Log("Tapjoy: no callback handler for " + method + "(" + message + ")");
            return;
        }
        Engine.SendMessageLater(handler, method, message);
    }

    public static void EnableLogging(bool enable) { logging = enable; }

    public static void SetCallbackHandler(string objectName) { handler = objectName; }

    public static void RequestTapjoyConnect(string id, string secret)
    {
        appId = id;
        Debug.Log("Tapjoy: connect requested for app " + id + (logging ? " (logging on)" : ""));
    }

    public static void SetEarnedPointsNotifier() { earnedPointsNotifier = true; }

    public static void SetUserDefinedColorWithIntValue(int color) { userColor = color; }

    public static void GetFeaturedApp() { Answer("FeaturedAppError", "no ad server"); }

    public static void GetTapPoints() { Answer("TapPointsLoaded", tapPoints.ToString()); }

    public static int QueryTapPoints() { return tapPoints; }

    public static void SpendTapPoints(int points)
    {
        if (points > tapPoints)
        {
            Answer("TapPointsSpendError", "balance " + tapPoints + " is short of " + points);
            return;
        }
        tapPoints -= points;
        Answer("TapPointsSpent", tapPoints.ToString());
    }

    public static void ShowDisplayAd()
    {
        Debug.Log(string.Format("Tapjoy: would show the banner ad (app {0}, colour #{1:X6})", appId, userColor));
    }
}

public static class JavaVM
{
    // There is no Java VM here: nothing to attach.
    public static void AttachCurrentThread() { }
}
