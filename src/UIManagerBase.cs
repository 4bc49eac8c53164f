/*
 * Switches among three screen roots (home, game, game over) so that one is active at a time, and
 * writes score and best-score text into labels on those screens. The last instance to wake is
 * reachable through instance, and GameStart and GameOver are virtual so subclasses can extend the
 * switch.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIManagerBase : MonoBehaviour
{
    public static UIManagerBase instance;

    public GameObject home;
    public GameObject game;
    public GameObject gameOver;
    
    public Text textScore;
    public Text textBestScore;
    public Text textBestScoreHome;
    public Text textScoreGameOver;
    public Text textBestScoreGameOver;
    public Text textTitleBestScore;

    void Awake ()
    {
        // A later instance overwrites this one here rather than being destroyed.
        instance = this;

        home.SetActive ( true );
        game.SetActive ( false );
        gameOver.SetActive ( false );
    }

    public virtual void GameStart ()
    {
        home.SetActive ( false );
        game.SetActive ( true );
        gameOver.SetActive ( false );
    }

    public virtual void GameOver ()
    {
        home.SetActive ( false );
        game.SetActive ( false );
        gameOver.SetActive ( true );
    }

    public void SetScore ( int score )
    {
        // Zero or negative scores show blank in both labels, while 5 shows "5".
        if ( score > 0 )
        {
            textScoreGameOver.text = textScore.text = score.ToString ();
        }
        else
        {
            textScoreGameOver.text = textScore.text = string.Empty;
        }
    }

    /// <summary>
    /// The string overload writes the text as given, including "0" or empty.
    /// </summary>
    public void SetScore ( string score )
    {
        textScore.text = textScoreGameOver.text = score;
    }

    /// <summary>
    /// The same value goes to the in-game, game-over and home labels.
    /// </summary>
    public void SetBestScore ( int score )
    {
        textBestScore.text = textBestScoreGameOver.text = textBestScoreHome.text = score.ToString ();
    }

    public void SetBestScore ( string score )
    {
        textBestScore.text = textBestScoreGameOver.text = textBestScoreHome.text = score;
    }

    public void SetGameTextColor ( Color color )
    {
        textScore.color = textBestScore.color = color;
        // The title label is the only one here checked for null.
        if ( textTitleBestScore != null )
        {
            textTitleBestScore.color = color;
        }
    }
}
