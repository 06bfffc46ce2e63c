/*
 * Posts a score to Facebook, logging in first when there is no valid session. PostScoreMessage
 * either sends at once, or stores the score in _tempScore and starts login. The login-succeeded
 * event then sends that stored score. A completed dialog sends mail, credits the achievement and
 * logs an analytics event.
 */
using UnityEngine;

public class Facebook
{
    #region Public
    public Facebook()
    {
        // Each instance initializes the plugin and adds its own handlers to the static manager
        // events.
        FacebookAndroid.init(Constants.FacebookAppId);

        FacebookManager.loginSucceededEvent += this.LoginSucceededEvent;
        FacebookManager.dialogCompletedEvent += this.DialogCompletedEvent;
    }
	
	private void	LoginSucceededEvent()
    {
        this.SendMessage(_tempScore);
    }
	
    private void    DialogCompletedEvent()
    {
        GameManager.Mail.SendMail(Strings.Get(StringsKeys.FacebookMessageSent));
		GameManager.AchievementManager.SpredTheWord();
		
	    Google.analytics.logEvent("GameOver", "Facebook", "POSTED");
    }
   
    public void PostScoreMessage(int score, GameModeType gameMode)
    {
        if (!FacebookAndroid.isSessionValid())
        {
            FacebookAndroid.login();
            this._tempScore = score;
            
            return;
        }
        
        this.SendMessage(score);
    }
    #endregion

    #region Private
    private int _tempScore;

    void    SendMessage(int score)
    {        
        if (FacebookAndroid.isSessionValid())
        {
            FacebookAndroid.showPostMessageDialogWithOptions("http://swampadventure.example", "Swamp Adventure", string.Empty, 
                                                             string.Format(Strings.Get(StringsKeys.FacebookMessage), score));
        }
    }
   
	#endregion
}
