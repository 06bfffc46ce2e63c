// Stand-in for the Facebook Android plug-in (FacebookAndroid, FacebookManager). Not the plug-in's code.
// No session until login; login opens one and the Java side's answers reach the scene object
// "FacebookManager" on a later frame.
using System;
using UnityEngine;

public static class FacebookAndroid
{
    private static string appId;
    private static bool sessionValid;

    static FacebookAndroid()
    {
        Engine.SceneStarting += () => { appId = null; sessionValid = false; };
    }

    public static void init(string id)
    {
        appId = id;
    }

    public static bool isSessionValid()
    {
        return sessionValid;
    }

    public static void login()
    {
        sessionValid = true;
        Engine.SendMessageLater("FacebookManager", "loginSucceeded", string.Empty);
    }

    public static void showPostMessageDialogWithOptions(string link, string name, string caption, string message)
    {
        Debug.Log("Facebook (app " + appId + ") posts: \"" + message + "\" [" + name + " " + link
                  + (string.IsNullOrEmpty(caption) ? "" : " - " + caption) + "]");
        Engine.SendMessageLater("FacebookManager", "dialogCompleted", string.Empty);
    }
}

// The scene object "FacebookManager" receives the plug-in's messages and raises the events.
public class FacebookManager : MonoBehaviour
{
    public static event Action loginSucceededEvent;
    public static event Action dialogCompletedEvent;

    static FacebookManager()
    {
        Engine.SceneStarting += () => { loginSucceededEvent = null; dialogCompletedEvent = null; };
    }

    public void loginSucceeded(string empty)
    {
        loginSucceededEvent?.Invoke();
    }

    public void dialogCompleted(string empty)
    {
        dialogCompletedEvent?.Invoke();
    }
}
