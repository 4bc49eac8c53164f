/*
 * Fills in an upgrade button. It shows the cost in short form (1500 shows 1.5K) and the level, and
 * the button is clickable only when GameManager's golds cover the cost.
 */
using UnityEngine;
using UnityEngine.UI;

public class ButtonUpgrade : MonoBehaviour
{
    public Text CostText;
    public Text LevelText;
    public Button Button;

    public void MaJDatas(int cost, int level)
    {
        CostText.text = cost.ToShortString();
        LevelText.text = level.ToString();
        Button.interactable = GameManager.instance.GetGolds() >= cost;
    }
}
