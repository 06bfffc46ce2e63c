/** 
	Empty google analytics logger.
*/
public class GAEmptyLogger : IGALogger {
	
	/// <summary>
	/// Every method has an empty body, so logging calls made through IGALogger produce no output.
	/// </summary>
	public void log(string data) {}
	
	public void logStartRequest(string url) {}
				
	public void logSuccessfulRequest(string url) {}
	
	public void logFailedRequest(string url, string error) {}
}
