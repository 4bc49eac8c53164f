/*
 * Reacts to a skin unlock by logging that skin's id.
 */
using UnityEngine;

public class ExampleUnlocker : InventoryUnlock
{
    public override void SkinUnlocked(SkinParameter.Skin skin){
        
        Debug.Log(skin.id + " unlocked !");
    }
}
