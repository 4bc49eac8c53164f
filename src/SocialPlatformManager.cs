/*
 * Wraps Unity's Social API for one leaderboard. If the local user is signed in, OpenLeaderBoard
 * shows the leaderboard; otherwise it stores itself as a pending callback and starts
 * authentication. A successful sign-in reports the best score and then runs that callback once.
 */
using UnityEngine;
using UnityEngine.SocialPlatforms;


public class SocialPlatformManager : MonoBehaviour
{
    public static SocialPlatformManager instance;
    
    private System.Action _authenticationCallback;

    private void Awake() {
        instance = this;
    }

    // Start is called before the first frame update
    void Start()
    {
    }

    private void Authenticate() {
        Social.localUser.Authenticate(ProcessAuthentication);
    }

    void ProcessAuthentication(bool success) {
        if (success) {
            Debug.Log("Authenticated");
            // Initial score
            RegisterScore(GameManager.instance.GetBest());

            // The callback is cleared after one run. After a failed sign-in it stays stored until
            // a later success.
            if (_authenticationCallback != null) {
                _authenticationCallback();
                _authenticationCallback = null;
            }
        }
        else {
            Debug.Log("Failed to authenticate");
        }
    }

    public void RegisterScore(int score) {
        // Reporting is skipped silently when the user is not signed in.
        if (Social.localUser.authenticated) {
            Social.ReportScore(score, "com.pridato.flyingarrow.leaderboard", ScoreReported);
        }
    }

    private void ScoreReported(bool success) {
        Debug.Log("Score reported : " + success);
    }

    public void OpenLeaderBoard() {
        if (Social.localUser.authenticated) {
            Social.ShowLeaderboardUI();
		}
		else {
			_authenticationCallback = OpenLeaderBoard;
			Authenticate();
		}
    }
}
