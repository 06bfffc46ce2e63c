// Stand-in for the Twitter Android plug-in (TwitterAndroid). Not the plug-in's code.
// It keeps the consumer key and secret it is set up with; nothing is sent anywhere.
using UnityEngine;

public static class TwitterAndroid
{
    private static string consumerKey;
    private static string consumerSecret;

    static TwitterAndroid()
    {
        Engine.SceneStarting += () => { consumerKey = null; consumerSecret = null; };
    }

    public static void init(string key, string secret)
    {
        consumerKey = key;
        consumerSecret = secret;
    }
}
