/*
 * A shop settings asset that holds the item list ShopManager reads.
 */
using System.Collections.Generic;
using UnityEngine;

[CreateAssetMenu(fileName = "ShopSettings", menuName = "VoodooMTP/ShopItems", order = 1)]
public class ShopScriptableObject : ScriptableObject
{
    public List<ShopItem> Items;
}
