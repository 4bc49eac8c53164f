using UnityEngine;

public class ExampleAchievement : Achievement
{
    
    public override int GetRealCurrentState()
    {
        return AchievementManager.instance.GetData(AchievementKeys.Example);
    }

    public override void OnValidation(){
        // Put here anything which should happen on achievement validation
        InventoryManager.instance.UnlockSkin(unlockableSkinId);
    }
}
