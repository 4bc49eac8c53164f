/*
 * ScriptableObject asset listing the skins; InventoryManager copies each entry before it changes
 * the unlocked flag.
 */
using UnityEngine;

public class SkinParameter : ScriptableObject
{
    [System.Serializable]
    public  class Skin
    {
        public bool defaultSkin; // this skin will be uplocked by default;
        public bool unlocked;
        public string id;
        public GameObject skinGo;
        public Sprite icon;
        public Sprite lockedIcon;

        /// <summary>
        /// Copies the fields but shares the Unity object references, so only value fields such as
        /// unlocked are independent of the source.
        /// </summary>
        public Skin(Skin other)
        { 
            defaultSkin = other.defaultSkin;
            unlocked = other.unlocked;
            id = other.id;
            skinGo = other.skinGo;
            icon = other.icon;
            lockedIcon = other.lockedIcon;
        }

        /// <summary>
        /// Builds a skin from explicit values in the same field order as the copy constructor.
        /// </summary>
        public Skin(bool newDefaultSkin, bool newUnlocked, string newId, GameObject newGo, Sprite newIcon, Sprite newLockedIcon)
        {
            defaultSkin = newDefaultSkin;
            unlocked = newUnlocked;
            id = newId;
            skinGo = newGo;
            icon = newIcon;
            lockedIcon = newLockedIcon;
        }
    }

    public Skin[] skins;
    

}
