/*
 * Fills a 3D score panel. SetScore writes the score, clears every multiplier label, then fills the
 * one label that matches the hit. A golden arrow adds its own X2. SetAsBest places the panel along
 * z from the score saved by the last SetScore.
 */
using UnityEngine;
using TMPro;

public class ScorePanel : MonoBehaviour
{
    public TextMeshPro Score;
    public TextMeshPro Multiplier;
    public TextMeshPro MultiplierShadow;
    public TextMeshPro MultiplierPerfect;
    public TextMeshPro MultiplierPerfectShadow;
    public TextMeshPro GoldenMultiplier;
    public TextMeshPro GoldenMultiplierShadow;
    public GameObject Perfect;

    private int _score;

    public void SetScore(int score, bool inTarget = false,bool perfect = false,bool golden = false, bool goldenArrow = false)
    {
        this._score = score;
        this.Score.text = score.ToString();
        // Clearing every label first keeps a multiplier from a previous call from lingering on a
        // miss.
        GoldenMultiplier.text = MultiplierPerfectShadow.text = MultiplierPerfect.text = MultiplierShadow.text = Multiplier.text = GoldenMultiplierShadow.text = string.Empty;

        Perfect.SetActive(false); //Display a PERFECT
        if (inTarget)
        {
            // A golden target shows X10 for a perfect hit and X5 otherwise; a normal target shows
            // X4 and X2.
            if (golden)
            {
                if (perfect)
                {
                    Perfect.SetActive(true);
                    MultiplierPerfect.text = "X10";
                    MultiplierPerfectShadow.text = "X10";
                }
                else
                {
                    Multiplier.text = "X5";
                    MultiplierShadow.text = "X5";
                }
            }
            else
            {
                if (perfect)
                {
                    Perfect.SetActive(true);
                    MultiplierPerfect.text = "X4";
                    MultiplierPerfectShadow.text = "X4";
                }
                else
                {
                    Multiplier.text = "X2";
                    MultiplierShadow.text = "X2";
                }
            }
        }

        if (goldenArrow)
        {
            GoldenMultiplier.text = GoldenMultiplierShadow.text = "X2";
        }
    }

    public void SetAsBest()
    {
        // The panel sits at 10 units of z per point of the stored score, so SetScore must run
        // first.
        transform.position = new Vector3(2, 2.66f, _score*10);
    }
}
