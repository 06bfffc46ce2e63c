// Stand-in for the ChartBoost Android ads plug-in (ChartBoostAndroid). Not the plug-in's code.
// It keeps the ids it is set up with; no ad is ever shown.
using UnityEngine;

public static class ChartBoostAndroid
{
    private static string appId;
    private static string appSignature;

    static ChartBoostAndroid()
    {
        Engine.SceneStarting += () => { appId = null; appSignature = null; };
    }

    public static void init(string id, string signature)
    {
        appId = id;
        appSignature = signature;
    }
}
