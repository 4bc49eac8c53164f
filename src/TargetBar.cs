/*
 * Redraws the progress bar toward the next skin level. The gauge follows the current player's z
 * position over the goal distance. The counters show the goal, the current score and the best
 * score, on a scale one tenth of the goal.
 */
using Lean.Localization;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class TargetBar : MonoBehaviour
{
    public TextMeshProUGUI Score;
    public RectTransform ScoreCounter;
    public Image ScoreGauge;
    public TextMeshProUGUI GoalCounter;
    public TextMeshProUGUI BestCounterTxt;
    public RectTransform BestCounter;
    public Text Level;
    public Text NextLevelTxt;

    // Start is called before the first frame update
    void Start()
    {
    }

    public void SetScoreGauge() {
        int scoreGoal = SkinProgressManager.instance.GetNextGoal();
        float ratioScoreGoal = 0f;

        if (GameManager.instance.CurrentPlayer != null) {
            // The ratio is capped at 1, and it stays 0 when there is no player.
            ratioScoreGoal = Mathf.Min(1f , GameManager.instance.CurrentPlayer.transform.position.z / scoreGoal);
        }
        int currentScore = GameManager.instance.GetScore();

        // scoreGoal / 10 is integer division, so the level 1 goal of 350 displays 35, and 355
        // would also display 35.
        GoalCounter.text = Mathf.RoundToInt(scoreGoal / 10).ToString();
        Score.text = Mathf.RoundToInt(Mathf.Min(currentScore, scoreGoal / 10)).ToString();

        ScoreGauge.fillAmount = ratioScoreGoal;
        // Setting both anchors to the same ratio pins the counter at that fraction of the bar's
        // width.
        ScoreCounter.anchorMin = new Vector2(ratioScoreGoal, ScoreCounter.anchorMin.y);
        ScoreCounter.anchorMax = new Vector2(ratioScoreGoal, ScoreCounter.anchorMax.y);

        int bestScore = Mathf.Max(currentScore,GameManager.instance.GetBestScore()) ;
        // This places the best score against the displayed goal: a best of 20 with goal 350 puts
        // the marker at 20 / 35, about 0.57.
        float ratioScoreBest = Mathf.Min(1f, bestScore / (scoreGoal / 10f));

        BestCounter.anchorMax = new Vector2(ratioScoreBest, BestCounter.anchorMax.y);
        BestCounter.anchorMin = new Vector2(ratioScoreBest, BestCounter.anchorMin.y);
        BestCounterTxt.text = bestScore.ToString();

        Level.text = SkinProgressManager.instance.GetLevel().ToString();
        string totranslate = LeanLocalization.GetTranslationText("_NEXT_LEVEL_PHRASE");

        if (totranslate != null) {
            NextLevelTxt.text = totranslate.Replace("{X}", Mathf.RoundToInt(scoreGoal / 10).ToString());
        } else
        {
            NextLevelTxt.text = "reach {X} to level up".Replace("{X}", Mathf.RoundToInt(scoreGoal / 10).ToString());
        }
        
    }
}
