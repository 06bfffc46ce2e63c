/*
 * Sets up the Tapjoy plugin on Android and receives its callbacks as string messages, most of
 * which are only logged. CurrencyEarned turns earned currency into saved coins, refreshes the
 * store and queues a prize popup. The featured-ad callbacks leave flags on GameManager for other
 * code to read. Start must run first because it registers this object as the callback target; on
 * other platforms it registers nothing.
 */
using UnityEngine;

public class CallJavaCode : MonoBehaviour
{
	private bool hideBanner = false;
	private int bannerY = -9999;
	
	// Use this for initialization
	void Start ()
	{
        if (Application.platform != RuntimePlatform.Android)
        {
            return;
        }
		
        // The thread is attached to the Java VM before any TapjoyPlugin call is made, which is why
        // this step comes first.
        JavaVM.AttachCurrentThread();
		
		TapjoyPlugin.EnableLogging(true);
		// Callbacks are sent to the GameObject with this name, so this component has to sit on an
		// object named CallJavaCode for the public methods below to be reached.
		TapjoyPlugin.SetCallbackHandler("CallJavaCode");
		TapjoyPlugin.RequestTapjoyConnect(Constants.TapjoyAppID, Constants.TapjoyAppSecret);
        TapjoyPlugin.SetEarnedPointsNotifier();
		TapjoyPlugin.SetUserDefinedColorWithIntValue(0x005599);
	}
	
    string showOffers = "show offers";
    string featuredApp = "show full screen ad";
    string displayAd = "banner ad";
    string getPoints = "get tap points";
    string spendPoints = "spend points";
    string awardPoints = "award points";
    string bannerHide = "hide banner";
    string vg = "virtual goods";
    string vgPurchasedItems = "get purchased vg items";
	
	#region TapPoints
	
	public void 	TapPointsLoaded(string message)
    {
        Debug.Log("TapPointsLoaded: " + message);
		Debug.Log("Total TapPoints: " + TapjoyPlugin.QueryTapPoints());
    }

    public void 	TapPointsLoadedError(string message)
    {
        Debug.Log("TapPointsLoadedError: " + message);
    }

    public void 	TapPointsSpent(string message)
    {
        Debug.Log("TapPointsSpent: " + message);
		Debug.Log("Total TapPoints: " + TapjoyPlugin.QueryTapPoints());
    }

    public void 	TapPointsSpendError(string message)
    {
        Debug.Log("TapPointsSpendError: " + message);
    }
    	
	public void 	TapPointsAwarded(string message)
    {
        Debug.Log("TapPointsAwarded: " + message);
		Debug.Log("Total TapPoints: " + TapjoyPlugin.QueryTapPoints());
    }
	
	public void 	TapPointsAwardError(string message)
    {
        Debug.Log("TapPointsAwardError: " + message);
    }
	
	#endregion

    public void CurrencyEarned(string message)
    {
        int totalCoins = PlayerPrefs.GetInt(PlayerPrefsKeys.Coins.ToString(), 0);
		// The message carries the earned amount as text. Text that int.Parse can't read throws
		// here, before any coins are saved. For example, 300 stored coins and a message of "50"
		// save 350, spend 50 tap points and show 50 in the popup.
		int prize = int.Parse(message);
				
        PlayerPrefs.SetInt(PlayerPrefsKeys.Coins.ToString(), totalCoins + prize);
	
    	// The coin sound is handed to the popup item rather than played here.
    	System.Action action = () => {
            GameManager.FX_CoinsOk.PlayFX();
    	};
        
        PlayerPrefs.Save();
        TapjoyPlugin.SpendTapPoints(prize);
		
		GameManager.StoreScript.RefreshCoins();
        GameManager.StoreScript.RefreshValues();
		
		string strMessage = string.Format(Strings.Get(StringsKeys.TapjoyPrizeContent), prize);
		
    	GameManager.PopupScript.EnqueueShow(new PopupItem(Strings.Get(StringsKeys.TapjoyPrizeTitle), strMessage, action));		
     
		Debug.Log("CurrencyEarned: " + message);
     	Google.analytics.logEvent("TapJoy", "CurrencyEarned", message);
    }
	
	public void 	FeaturedAppLoaded(string message)
    {
		GameManager.TapJoyFeaturedAdLoaded = true;
    }

    public void 	FeaturedAppError(string message)
    {
		// Clearing the loaded flag and setting the error flag together tell readers of GameManager
		// that no featured ad is available.
		GameManager.TapJoyFeaturedAdLoaded = false;
		GameManager.TapJoyFeaturedAdError = true;
        Debug.Log("FeaturedAppError: "+ message);
    }

    public void 	DisplayAdLoaded(string message)
    {
        Debug.Log("DisplayAdLoaded: " + message);
		
		// The banner is shown as soon as it loads unless hideBanner is set.
		if (!hideBanner)
		{
			TapjoyPlugin.ShowDisplayAd();
		}
    }

    public void 	DisplayAdError(string message)
    {
        Debug.Log("DisplayAdError: "+ message);
    }
	
	public void 	VideoReady(string message)
    {
        Debug.Log("VideoReady: " + message);
    }

    public void 	VideoError(string message)
    {
        Debug.Log("VideoError: "+ message);
    }
	
	public void 	VideoComplete(string message)
    {
        Debug.Log("VideoComplete: " + message);
    }
	
	public void 	VirtualGoodsDownloadListener(string message)
	{
        Debug.Log("VirtualGoodsDownloadListener: " + message);
	}
}
