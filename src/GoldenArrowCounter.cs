/*
 * Shows remaining golden runs as "X" text and a row of arrow images, lighting the first nb and
 * dimming the rest.
 */
using UnityEngine;
using UnityEngine.UI;

public class GoldenArrowCounter : MonoBehaviour {

    public Text counterTxt;
    public Image[] Arrows;

    public void SetCounter(int nb)
    {
        counterTxt.text = "X" + nb.ToString();

        foreach(Image arrow in Arrows)
        {
            arrow.color = new Color(0f, 0f, 0f, 0.78f);
        }

        // nb must not exceed Arrows.Length; SetGoldenMode starts the count at exactly that length.
        for(int i = 0; i < nb; i++)
        {
            Arrows[i].color = Color.white;
        }
    }
}
