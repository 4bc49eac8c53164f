/*
 * Builds one slot per skin at Start, then refreshes every slot on enable and whenever other code
 * calls UpdateList.
 */
using System.Collections.Generic;
using UnityEngine;

public class SkinList : MonoBehaviour
{
    public SkinSlot skinSlotPrefab;

    private List<SkinSlot> slotList = new List<SkinSlot>();

    private void Start()
    {
        List<SkinParameter.Skin> skinList = InventoryManager.instance.GetSkinList();

        foreach (SkinParameter.Skin skin in skinList)
        {
            SkinSlot slot = Instantiate(skinSlotPrefab);
            slot.transform.SetParent(transform);
            // SetParent keeps world scale by default, so scale is reset to one here, and position
            // goes to the world origin.
            slot.transform.position = Vector3.zero;
            slot.transform.localScale = Vector3.one;
            slot.skin = skin;
            slotList.Add(slot);
        }
    }

    public void UpdateList()
    {
        foreach (SkinSlot slot in slotList)
        {
            slot.Refresh();
 
        }
    }

    private void OnEnable()
    {
        // On first activation OnEnable runs before Start while slotList is still empty, so each
        // slot's first refresh comes from its own Start.
        UpdateList();
    }

    // Update is called once per frame
    void Update()
    {

    }
}
