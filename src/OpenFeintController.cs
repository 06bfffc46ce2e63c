/*
 * Keeps one controller alive across scene loads and exposes a static OpenFeint facade for
 * initialisation, score submission and the dashboard. Awake keeps the first instance and destroys
 * the GameObject of any later one. Start creates the facade and calls Init. The static methods
 * touch the facade only outside the Unity editor, and they rely on Start having assigned it.
 */
using UnityEngine;

public class OpenFeintController : MonoBehaviour
{    
    private const string appName = "froggy";
    private const string key = "YOUR_OPENFEINT_KEY";
    private const string secret = "YOUR_OPENFEINT_SECRET";
    private const string id = "YOUR_OPENFEINT_APP_ID";

    private static OpenFeintFacade openFeint;

    public static OpenFeintFacade OpenFeintFacade
    {
        get
        {
            return openFeint;
        }
    }

    private static OpenFeintController instance;

    void Awake()
    {        
        if (instance == null)
        {
            instance = this;
            DontDestroyOnLoad(this);
        }
        else
        {
            Destroy(gameObject);
        }
    }

    void Start()
    {
        openFeint = new OpenFeintFacade();
        Init();
    }

    public static void Init()
    {
        if (!Application.isEditor)
        {
            // Initialisation is skipped when a user is already logged in or the facade reports it
            // is initialised, so repeated calls do not initialise twice.
            if (!openFeint.isUserLoggedIn() && !openFeint.isInitialized())
            {
                Debug.Log("---- INIT OpenFeint ----");
                openFeint.Init(appName, key, secret, id, 1);
            }            
        }
    }

    public static void ReportScore(int score, string leaderboard)
    {
        if (!Application.isEditor)
        {            
            // A score is dropped without notice when no user is logged in.
            if (openFeint.isUserLoggedIn())
            {
                openFeint.SubmitScore(leaderboard, score);
            }            
        }        
    }

    public static void ViewDashboard()
    {
        if (!Application.isEditor)
        {
            openFeint.OpenDashboard();
        }        
    }
}
