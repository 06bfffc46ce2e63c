// Stand-in for the Google Analytics plug-in (Google.analytics, GoogleAnalytics, IGALogger). Not the
// plug-in's code. There is no network: each hit is built from its arguments and handed to the logger
// as a request that could not be sent.
using System;
using UnityEngine;

public interface IGALogger
{
    void log(string data);
    void logStartRequest(string url);
    void logSuccessfulRequest(string url);
    void logFailedRequest(string url, string error);
}

public static class Google
{
    static Google()
    {
        Engine.SceneStarting += () => { analytics = null; };
    }

    public static GoogleAnalytics analytics { get; set; }
}

public class GoogleAnalytics
{
    private readonly string trackingCode;
    private readonly IGALogger logger;

    public GoogleAnalytics(string trackingCode, IGALogger logger)
    {
        this.trackingCode = trackingCode;
        this.logger = logger;
    }

    public void logEvent(string category, string action, string label)
    {
        Send("t=event&ec=" + Esc(category) + "&ea=" + Esc(action) + "&el=" + Esc(label));
    }

    public void logEvent(string category, string action, string label, string valueLabel, int value)
    {
        Send("t=event&ec=" + Esc(category) + "&ea=" + Esc(action) + "&el=" + Esc(label)
             + "&vl=" + Esc(valueLabel) + "&ev=" + value);
    }

    public void logPageView(string page)
    {
        Send("t=pageview&dp=" + Esc(page));
    }

    private static string Esc(string value)
    {
        return Uri.EscapeDataString(value ?? string.Empty);
    }

    private void Send(string hit)
    {
        string url = "http://www.google-analytics.com/collect?v=1&tid=" + Esc(trackingCode) + "&" + hit;
        logger.logStartRequest(url);
        logger.logFailedRequest(url, "no network");
    }
}
