/*
 * Wraps an OpenFeint facade so that game code never sees its exceptions: the constructor and every
 * public method run their facade calls inside a try block and only log what is thrown. The
 * constructor creates the facade and, outside the editor, initialises it with the settings from
 * Constants and the chosen orientation, unless a user is logged in or it is already initialised.
 * Integer leaderboard IDs are turned into strings before they reach the facade.
 */
using UnityEngine;
using System;

public class OpenFeintWrapper
{
    /// <summary>
    /// The implicit values, Landscape 0 and Portrait 1, are cast to int and passed to the facade's
    /// Init as the orientation.
    /// </summary>
    public enum ScreenOrientarionType
    {
        Landscape,
        Portrait
    }    

    private OpenFeintFacade _openFeintFacade;
     
	public OpenFeintWrapper(ScreenOrientarionType screenOrientarionType)
	{
        try
        {
            _openFeintFacade = new OpenFeintFacade();

            if (!Application.isEditor)
            {
                if (!_openFeintFacade.isUserLoggedIn() && !_openFeintFacade.isInitialized())
                {
                    _openFeintFacade.Init(Constants.OpenFeintAppName, Constants.OpenFeintKey, Constants.OpenFeintSecret, Constants.OpenFeintId, (int)screenOrientarionType);                    
                }
            }
        }
        catch(Exception ex)
        {
            // If creating the facade throws, _openFeintFacade stays null; each later call then
            // fails inside its own try block and is only logged.
            Debug.Log(ex);
        }
	}

    public void UnlockAchievement(int achievementID)
    {
        try
        {
            _openFeintFacade.UnlockAchievement(achievementID);
        }
        catch(Exception ex)
        {
            Debug.Log(ex);
        }
    }

    public void LaunchAchievements()
    {
        try
        {
            _openFeintFacade.LaunchAchievements();
        }
        catch(Exception ex)
        {
            Debug.Log(ex);
        }
    }

    public void LaunchLeaderboards()
    {
        try
        {
            _openFeintFacade.LaunchLeaderboards();
        }
        catch(Exception ex)
        {
            Debug.Log(ex);
        }
    }

    public void LaunchDashboard()
    {
        try
        {
            _openFeintFacade.OpenDashboard();
        }
        catch(Exception ex)
        {
            Debug.Log(ex);
        }
    }

    public void SubmitScore(int leaderboard, int score)
    {
        try
        {
            _openFeintFacade.SubmitScore(leaderboard.ToString(), score);
        }
        catch(Exception ex)
        {
            Debug.Log(ex);
        }
    }

    public long GetHighScoresFromLeaderBoardId(int id)
    {
        try
        {
            // The result is a Java list reached through Unity's AndroidJavaObject bridge: size()
            // gives the count, get(0) the first entry, and that entry's score field is returned. A
            // null or empty list, or any exception, gives 0.
            var list = _openFeintFacade.GetHighScoresFromLeaderBoardId(id.ToString());

            if (list != null)
            {
                var count = list.Call<int>("size");
                if (count > 0)
                {
                    var element = list.Call<AndroidJavaObject>("get", 0);

                    var score = element.Get<long>("score");
                    return score;
                }
            }

            return 0L;
        }
        catch(Exception ex)
        {
            Debug.Log(ex);
        }

        return 0L;
    }

    public void InGameNotification(string message, string imageName)
    {
        try
        {
            _openFeintFacade.InGameNotification(message, imageName);
        }
        catch(Exception ex)
        {
            Debug.Log(ex);
        }
    }

    public void LaunchDashboardWithLeaderboardID(int leaderboardID)
    {
        try
        {
            _openFeintFacade.LaunchDashboardWithLeaderboardID(leaderboardID.ToString());
        }
        catch(Exception ex)
        {
            Debug.Log(ex);
        }
    }

    public void SwitchGameFeed()
    {
        try
        {
        }
        catch (Exception ex)
        {
            Debug.Log(ex);
        }
    }
}
