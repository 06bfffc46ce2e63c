/*
 * Collects the game's fixed settings: store and package ids, coin package sizes, service keys,
 * gameplay tuning values and score awards. The properties in the lower part are computed on every
 * read from upgrade levels in GameManager.ItemsManager. Because of this, they change as soon as an
 * item's Points change, and ItemsManager must be set up before they are read. CanShowAds reads
 * PlayerPrefs directly.
 */
using UnityEngine;

public static class Constants
{
    public const ProductType Product = ProductType.Free;
    public const string QuaraLorUrl = "http://www.quaralorstudios.example";
	
    public const string CoinsPackageId01 = "coinspackage01";
    public const string CoinsPackageId02 = "coinspackage02";
    public const string CoinsPackageId03 = "coinspackage03";
	
    public const string DIRUrl = "market://details?id=com.quaralorstudios.robotdir";
    public const string FreeKicksUrl = "market://details?id=com.quaralorstudios.soccerfreekicks";
    public const string MoreGamesUrl = "market://search?q=pub:\"QuaraLor Studios\"";
    public const string DeluxeUrl = "market://details?id=com.quaralorstudios.swampadventuredeluxe";
	
    public const string GoogleAnalyticsTrackingCode = "GOOGLE_ANALYTICS_TRACKING_CODE";
	
    public const int CoinsPackageQuantity01 = 5000;
    public const int CoinsPackageQuantity02 = 26000;
    public const int CoinsPackageQuantity03 = 105000;
	
	public const int FollowLikePrize = 500;
    public static readonly string RateUrl = "market://details?id=com.quaralorstudios.swampadventure";
    public static readonly string AndroidPublickKey = "ANDROID_PUBLIC_KEY";
    public static readonly string TwitterConsumerKey = "TWITTER_CONSUMER_KEY";
    public static readonly string TwitterConsumerSecret = "TWITTER_CONSUMER_SECRET";
    public static readonly string FacebookAppId = "FACEBOOK_APP_ID";
    public static readonly string ProjectName = "swampadventure";
    /// <summary>
    /// Static readonly fields are initialized in declaration order, so ProjectName must stay above
    /// this line. Otherwise BundleIdentifier would be built from null and hold only the prefix.
    /// </summary>
    public static readonly string BundleIdentifier = "com.quaralorstudios." + ProjectName;
	
	
    #region Framerate
    /// <summary>
    /// These are plain static fields, not constants, so other code can change them while the game
    /// runs.
    /// </summary>
    public static float MaxDistanceToDragLilypad = 60.0f;
    public static float LimitDeltaTime = 0.06f;
    public static int MaxBirdsNumber = 8;
    public static int MaxBugsNumber = 3;
    public static int MaxAlligatorsNumber = 2;
    public static int MaxEaglesNumber = 5;
    public static int MaxHourGlassNumber = 1;
    public static int MaxPufferfishSpawn = 4;
    public static int MaxSoccerBallSpawn = 1;
	
    public static float TimeToRestart = 2;
    public static float Gravity = -370;
    public static int FirefliesToNewLife = 10;

    public static float ColorInvencibleTime = 0.2f;

    public static int ScoreKilledBird = 1;
    public static int ScoreKilledEagle = 10;
    public static int ScoreKilledAlligator = 25;
    public static int ScoreChangedLevel = 25;
    public static int ScoreChangedNewLifeInScore = 50;
    public static int ScoreGotTimeWarp = 3;
    public static int ScoreGotBug = 20;
    public static int ScoreKillPufferfish = 100;
    public static int ScoreSoccerBall = 1000;
	
	
	#endregion
	#region OpenFeint
    public static readonly string OpenFeintAppName = "Swamp Adventure";
    public static readonly string OpenFeintKey = "OPENFEINT_KEY";
    public static readonly string OpenFeintSecret = "OPENFEINT_SECRET";
    public static readonly string OpenFeintId = "OPENFEINT_ID";
    #endregion
    #region ChartBoost
    public static string ChartBoostAppID
    {
        get
        {
            return "CHARTBOOST_APP_ID";
        }
    }
    public static string ChartBoostAppSignature
    {
        get
        {
            return "CHARTBOOST_APP_SIGNATURE";
        }
    }
    #endregion
    #region TapJoy
    public static string TapjoyAppID
    {
        get
        {
            return "TAPJOY_APP_ID";
        }
    }
    public static string TapjoyAppSecret
    {
        get
        {
            return "TAPJOY_APP_SECRET";
        }
    }
    #endregion
	
    #region VirtualItems
    /// <summary>
    /// Builds the item id from the bundle id and the enum name, for example
    /// "com.quaralorstudios.swampadventure.OneMoreLive".
    /// </summary>
    public static string VirtualItemId(ItemType itemType)
    {
        return BundleIdentifier + "." + itemType.ToString();
    }
    #endregion

    /// <summary>
    /// For example, 90 degrees give PI / 2.
    /// </summary>
    public static float DegreesToRadians(float degrees)
    {
        return degrees * Mathf.PI / 180f;
    }
            
	#region Object States
    public static int MaxLives
    {
        get
        {
            // Lives start at one and each OneMoreLive point adds one, so 2 points give 3 lives.
            // MaxLivesToHave uses MaxPoints the same way to give the upper bound.
            return 1 + GameManager.ItemsManager.Items[ItemType.OneMoreLive].Points;
        }   
    }
    public static int MaxLivesToHave
    {
        get
        {
            return 1 + GameManager.ItemsManager.Items[ItemType.OneMoreLive].MaxPoints;
        }   
    }
	
	public static int FirefliesToInvencibility
	{
		get
		{
			// Each MoreInvincibleProbability point lowers the number of fireflies needed by one,
			// so 3 points give 15.
			return 18 - GameManager.ItemsManager.Items[ItemType.MoreInvincibleProbability].Points;
		}		
	}
	
	public static float InvencibleTime
	{
		get 
		{ 
			// Three seconds plus half a second per point, so 4 points give 5 seconds.
			return 3 + 0.5f * GameManager.ItemsManager.Items[ItemType.MoreInvincibleTime].Points;
		}
	}
	
	public static float TongueSize
	{
		get
		{
			// The base size of 20 grows by 3.4 per point, so 5 points give 37.
			return 20f + 3.4f * GameManager.ItemsManager.Items[ItemType.MoreTong].Points;
		}
	}
	
	public static float TimeInFrozenConstant
	{
		get
		{
			// Half a second plus 0.4 per point, so 2 points give 0.5 + 0.8 = 1.3.
			return 0.5f + 0.4f * GameManager.ItemsManager.Items[ItemType.MoreHourglassTime].Points;
		}
	}
	
    #endregion
	
	public static bool CanShowAds
	{
		get
		{
			// Ads stay on unless HasNoAds is stored as exactly 1. A missing key reads as 0, so ads
			// show until the flag is saved.
			return PlayerPrefs.GetInt(PlayerPrefsKeys.HasNoAds.ToString(), 0) != 1;
		}	
	}
}
