/// <summary>
/// Sets up the Twitter plug-in with the game's consumer key and secret.
/// </summary>
public class Twitter
{
	public Twitter()
	{
		TwitterAndroid.init(Constants.TwitterConsumerKey, Constants.TwitterConsumerSecret);
	}
}
