/*
 * Holds the shop's customization groups. On Start it initializes each group and then equips that
 * group's last item, and updateShopItems refreshes the state and price of every item in every
 * group. Awake publishes the instance through a static field.
 */
using System.Collections.Generic;
using UnityEngine;

public class CustomizationManager : MonoBehaviour
{
    public static CustomizationManager Instance;

    public List<CustomizationGroup> CustomizationGroups = new List<CustomizationGroup>();

    void Awake()
    {
        Instance = this;
    }

    void Start()
    {
        foreach (CustomizationGroup group in CustomizationGroups)
        {
            group.InitGroup();
            group.EquipLastItem();
        }
    }

    public void updateShopItems()
    {
        foreach (CustomizationGroup group in CustomizationGroups)
        {
            foreach (CustomItem item in group.AvailableItems)
            {
                item.UpdateItemStateAndPrice();
            }
        }
    }
}
