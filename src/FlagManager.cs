/*
 * Exposes a sprite array to other code through a static instance assigned in Awake.
 */
using UnityEngine;

public class FlagManager : MonoBehaviour
{
    public static FlagManager instance;

    public Sprite[] Flags;

    void Awake()
    {
        // A later-awakening copy overwrites this reference.
        instance = this;
    }
}
