/*
 * Holds the items of one shop category and stores the equipped item's list index in PlayerPrefs
 * under UniqueGroupID, defaulting to 0. InitGroup must run first: it links each item back to the
 * group and unlocks the first item, so the default index points at an owned item.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class CustomizationGroup : MonoBehaviour
{
    public string UniqueGroupID;

    public List<CustomItem> AvailableItems = new List<CustomItem>();

    public bool IsEquipped(CustomItem item)
    {
        if (AvailableItems.Contains(item) && item.Owned && EquippedItemIndex == AvailableItems.IndexOf(item))
            return true;

        return false;
    }

    public int EquippedItemIndex
    {
        get { return PlayerPrefs.GetInt(UniqueGroupID, 0); }
    }

    void Awake()
    {
    }

    public void InitGroup()
    {
        if(UniqueGroupID.Equals(string.Empty))
        {
            Debug.LogError("!!!!!! GROUP ID MUST BE UNIQUE AND NOT EMPTY !!!!!");
            return;
        }

        foreach (CustomItem CI in AvailableItems)
        {
            CI.ParentGroup = this;
        }

        if (AvailableItems.Count > 0 && !AvailableItems[0].Owned)
        {
            AvailableItems[0].Unlock();
        }
    }

    public void EquipLastItem()
    {
        EquipItem(AvailableItems[EquippedItemIndex]);
    }

    public void EquipItem(CustomItem item)
    {
        // Items not in the list or not owned are ignored, but the shop display is refreshed either
        // way.
        if (AvailableItems.Contains(item) && item.Owned)
        {
            int itemIndex = AvailableItems.IndexOf(item);
            PlayerPrefs.SetInt(UniqueGroupID, itemIndex);
            item.ApplyCustomItem();
        }

        CustomizationManager.Instance.updateShopItems();
    }
}
