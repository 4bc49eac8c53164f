/*
 * Demo hooks for UI buttons. TriggerAchievement adds 1 to the persistent counter under
 * AchievementKeys.Example. The two Show methods swap a landscape or portrait panel with the menu
 * container, which is hidden whenever a panel is shown.
 */
using UnityEngine;

public class DemoManager : MonoBehaviour
{
    public GameObject landscapeUI;
    public GameObject portraitUI;
    public GameObject menuContainer;

    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    public void TriggerAchievement() {
        Debug.Log("Trigger Achievement");
        AchievementManager.instance.IncrementPersistentData( AchievementKeys.Example, 1);
    }

    public void ShowLandscapeUI (bool show) {
        landscapeUI.SetActive(show);
        menuContainer.SetActive(!show);
    }

    public void ShowPortraitUI (bool show) {
        portraitUI.SetActive(show);
        menuContainer.SetActive(!show);
    }
}
