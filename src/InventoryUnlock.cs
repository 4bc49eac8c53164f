/*
 * Default unlock handler that passes the skin to InventoryManager's display queue; subclasses can
 * override SkinUnlocked.
 */
using UnityEngine;

public class InventoryUnlock : MonoBehaviour
{
    public virtual void SkinUnlocked(SkinParameter.Skin skin)
    {
        InventoryManager.instance.SkinUnlocked(skin);
    }
}
