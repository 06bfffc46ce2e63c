// Stand-in for the OpenFeint Android plug-in (OpenFeintFacade). Not the plug-in's code.
// One OpenFeint for the app: every facade sees the same state (initialized, user logged in after
// Init, unlocked achievements, scores per leaderboard); the launch calls print what they would show.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class OpenFeintFacade
{
    private static bool initialized;
    private static bool userLoggedIn;
    private static string appName;
    private static readonly SortedSet<int> achievements = new SortedSet<int>();
    private static readonly SortedDictionary<string, List<long>> scores = new SortedDictionary<string, List<long>>();

    static OpenFeintFacade()
    {
        Engine.SceneStarting += () =>
        {
            initialized = false;
            userLoggedIn = false;
            appName = null;
            achievements.Clear();
            scores.Clear();
        };
    }

    // A leaderboard's scores as the Java side hands them: size() and get(i), each with a long score.
    private class ScoreList
    {
        private readonly List<ScoreEntry> entries;
        public ScoreList(IEnumerable<long> values) { entries = values.Select(v => new ScoreEntry { score = v }).ToList(); }
        public int size() { return entries.Count; }
        public ScoreEntry get(int i) { return entries[i]; }
    }

    private class ScoreEntry
    {
        public long score;
    }

    public void Init(string name, string key, string secret, string id, int orientation)
    {
        appName = name;
        initialized = true;
        userLoggedIn = true;
    }

    public bool isInitialized() { return initialized; }

    public bool isUserLoggedIn() { return userLoggedIn; }

    public void UnlockAchievement(int achievementId) { achievements.Add(achievementId); }

    public void SubmitScore(string leaderboard, long score)
    {
        if (!scores.TryGetValue(leaderboard, out var list)) scores[leaderboard] = list = new List<long>();
        list.Add(score);
        // Scores are kept highest first, so s.Value[0] in LaunchLeaderboards is the best score.
        // Here scores live only in this static list and reach no server.
        list.Sort((a, b) => b.CompareTo(a));
    }

    public AndroidJavaObject GetHighScoresFromLeaderBoardId(string leaderboard)
    {
        if (!scores.TryGetValue(leaderboard, out var list)) return null;
        return new AndroidJavaObject(new ScoreList(list));
    }

    public void LaunchAchievements()
    {
        Debug.Log("OpenFeint achievements: " + (achievements.Count == 0 ? "none unlocked" : "unlocked " + string.Join(", ", achievements)));
    }

    public void LaunchLeaderboards()
    {
        Debug.Log("OpenFeint leaderboards: " + (scores.Count == 0 ? "no scores"
            : string.Join("; ", scores.Select(s => s.Key + " best " + s.Value[0]))));
    }

    public void OpenDashboard()
    {
        Debug.Log("OpenFeint dashboard (" + appName + "): " + achievements.Count + " achievements unlocked, "
                  + scores.Count + " leaderboards with scores");
    }

    public void LaunchDashboardWithLeaderboardID(string leaderboard)
    {
        Debug.Log("OpenFeint leaderboard " + leaderboard + ": "
                  + (scores.TryGetValue(leaderboard, out var list) ? string.Join(", ", list) : "no scores"));
    }

    public void InGameNotification(string message, string imageName)
    {
        Debug.Log("OpenFeint notification: " + message + (string.IsNullOrEmpty(imageName) ? "" : " [" + imageName + "]"));
    }
}
