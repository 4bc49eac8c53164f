/*
 * Shows collected skins against the total as text and a fill bar, refreshed on Start and on each
 * enable; for example 3 of 12 gives "3 / 12" and a fill of 0.25.
 */
using UnityEngine;
using UnityEngine.UI;

public class SkinUI : MonoBehaviour
{

    public Text skinProgressText;
    public Image skinProgressBar;

    // Use this for initialization
    void Start()
    {
      
        skinProgressText.text = InventoryManager.instance.GetPlayerSkinList().Count.ToString() + " / " + InventoryManager.instance.GetSkinList().Count.ToString();
        // The float cast keeps integer division from truncating the fill to 0.
        skinProgressBar.fillAmount = (float)InventoryManager.instance.GetPlayerSkinList().Count / InventoryManager.instance.GetSkinList().Count;
    }

    // Update is called once per frame
    void Update()
    {

    }

    private void OnEnable()
    {
        skinProgressText.text = InventoryManager.instance.GetPlayerSkinList().Count.ToString() + " / " + InventoryManager.instance.GetSkinList().Count.ToString();
        skinProgressBar.fillAmount = (float)InventoryManager.instance.GetPlayerSkinList().Count / InventoryManager.instance.GetSkinList().Count;
    }
}
