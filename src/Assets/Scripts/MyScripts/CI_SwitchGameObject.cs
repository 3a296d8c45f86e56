/*
 * Shop item that turns off the target object of every item of this exact type in its group, then
 * turns its own target on.
 */
using UnityEngine;

public class CI_SwitchGameObject : CustomItem
{
    public GameObject TargetGameObject;

    public override void ApplyCustomItem()
    {
        foreach (CustomItem CI in ParentGroup.AvailableItems)
        {
            if (CI.GetType() == typeof(CI_SwitchGameObject))
            {
                ((CI_SwitchGameObject)CI).TargetGameObject.SetActive(false);
            }
        }

        TargetGameObject.SetActive(true);
    }
}
