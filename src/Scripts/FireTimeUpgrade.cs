/*
 * Shows an upgrade's name, cost and fire duration, scaled by the upgrade percentage: base 4 at 150
 * percent shows 6. Displays left unset are skipped.
 */
using UnityEngine;
using UnityEngine.UI;         

public class FireTimeUpgrade : Upgrade
{
    protected override void UpdateButtonState()
    {
        if (UpgradeNameDisplayer != null)
        {
            UpgradeNameDisplayer.text = UpgradeName;
        }
        if (UpradeCostDisplayer != null)
        {
            UpradeCostDisplayer.text = CurrentUpgradeCost.ToString()+" $";
        }
        if (CurrentLevelDisplayer != null)
        {
            CurrentLevelDisplayer.text = (GameManager.Instance.BaseFireDuration * CurrentPercentage / 100).ToString()+"<size=50>sec</size>";
        }
    }
}
