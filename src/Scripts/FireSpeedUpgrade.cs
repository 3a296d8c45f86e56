/*
 * Shows an upgrade's name, cost and resulting fire speed. Displays left unset are skipped. Speed
 * is cruise plus a share of the boost: cruise 20, boost 10, 50 percent gives 25.
 */
using UnityEngine;
using UnityEngine.UI;     

public class FireSpeedUpgrade : Upgrade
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
            CurrentLevelDisplayer.text = (Player.Instance.cruiseSpeed + Player.Instance.FireSpeedBoost * CurrentPercentage / 100).ToString() + "<size=50>mph</size>";
        }
    }


}
