/*
 * Recolours a fill gauge from its fill amount every frame and hides the border while the bar is
 * empty.
 */
using UnityEngine;
using UnityEngine.UI;

public class Gauge : MonoBehaviour {

    public Image GaugeBar;
    public Image GaugeBarBorder;
    public Gradient Colors;
    public Gradient BorderColors;

	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		// Gradients are sampled at the fill amount, so 0.5 picks the middle colour; at 0 the bar
		// keeps its last colour.
		if(GaugeBar.fillAmount <= 0f)
        {
            GaugeBarBorder.gameObject.SetActive(false);
        }
        else
        {
            GaugeBar.color = Colors.Evaluate(GaugeBar.fillAmount);
            GaugeBarBorder.color = BorderColors.Evaluate(GaugeBar.fillAmount);

            GaugeBarBorder.gameObject.SetActive(true);
        }
    }
}
