/*
 * Upgrade whose levels step through ballColors, recoloring the ball material and the shop icon.
 * The level is capped at the last color, after which a coming-soon text shows and the icon is
 * hidden.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class BallColorUpgrade : Upgrade
{
    public Image upgradeBallIcon;
    public Text newBallComingSoonText;

    public Material ballMaterial;

    [Header("Ball colors")]
    public List<Color> ballColors = new List<Color>();

    protected override void UpdateButtonState()
    {
        if (UpgradeNameDisplayer != null)
        {
            UpgradeNameDisplayer.text = UpgradeName;
        }

        if (UpradeCostDisplayer != null)
        {
            UpradeCostDisplayer.text = CurrentUpgradeCost + " $";
        }

        if (CurrentLevelDisplayer != null)
        {
            CurrentLevelDisplayer.text = (CurrentLevel + 1) + "<size=50>$</size>";
        }

        UpdateBallColor();
    }

    /// <summary>
    /// Upgrades only while a next color exists: with 4 colors, levels 0 to 2 can advance and level
    /// 3 plays the failure animation.
    /// </summary>
    public override void TryUpgrade()
    {
        if (CurrentLevel < ballColors.Count - 1)
            base.TryUpgrade();
        else
            FailedUpgradeAnimation();
    }

    public override void ValidateUpgrade()
    {
        base.ValidateUpgrade();
        upgradeBallIcon.color = ballColors[CurrentLevel];

        UpdateBallColor();
    }

    void UpdateBallColor()
    {
        // Mathf.Min keeps the index in range even if the stored level exceeds the list. Changing
        // this Material changes every renderer that uses it.
        ballMaterial.color = ballColors[Mathf.Min(CurrentLevel, ballColors.Count - 1)];

        if (CurrentLevel >= ballColors.Count - 1)
        {
            newBallComingSoonText.gameObject.SetActive(true);
            upgradeBallIcon.gameObject.SetActive(false);
        }
        else
        {
            upgradeBallIcon.gameObject.SetActive(true);
        }
    }
}
