// Stand-in for the Android in-app billing plug-in (IABAndroid, IABAndroidManager). Not the plug-in's code.
// The store always answers unpaid: only a test can send the manager a "purchaseSucceeded" message itself.
using System;
using UnityEngine;

public static class IABAndroid
{
    // The store reports billing supported on a later frame.
    public static void init(string publicKey)
    {
        Engine.SendMessageLater("IABAndroidManager", "billingSupported", "true");
    }

    // No payment can be made here: every purchase fails on a later frame.
    public static void purchaseProduct(string productId)
    {
        Engine.SendMessageLater("IABAndroidManager", "purchaseFailed", productId);
    }
}

// The scene object "IABAndroidManager" receives the store's messages and raises the events.
public class IABAndroidManager : MonoBehaviour
{
    public static event Action<bool> billingSupportedEvent;
    public static event Action<string> purchaseSucceededEvent;
    public static event Action<string> purchaseFailedEvent;

    static IABAndroidManager()
    {
        Engine.SceneStarting += () =>
        {
            billingSupportedEvent = null;
            purchaseSucceededEvent = null;
            purchaseFailedEvent = null;
        };
    }

    public void billingSupported(string supported)
    {
        billingSupportedEvent?.Invoke(supported == "true");
    }

    public void purchaseSucceeded(string productId)
    {
        purchaseSucceededEvent?.Invoke(productId);
    }

    public void purchaseFailed(string productId)
    {
        purchaseFailedEvent?.Invoke(productId);
    }
}
