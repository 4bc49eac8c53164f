/*
 * On the player, instantiates the current skin's prefab into SkinContainer and copies its string
 * anchor and spin setting onto the Player component.
 */
using UnityEngine;

public class UseSkin : MonoBehaviour
{
    SkinParameter.Skin skin;

    public GameObject SkinContainer;

    // Use this for initialization
    void Start()
    {
        skin = InventoryManager.instance.GetCurrentSkin();
        // With no current skin, nothing is spawned and the Player keeps its own settings.
        if (skin != null)
        {
            Instantiate(skin.skinGo, SkinContainer.transform);

            Skin skinComp = SkinContainer.GetComponentInChildren<Skin>();
            GetComponent<Player>().String1.Anchor = skinComp.stingAttach;
            GetComponent<Player>().String2.Anchor = skinComp.stingAttach;
            GetComponent<Player>().BlockSpin = skinComp.blockSpin;
        }
    }
}
