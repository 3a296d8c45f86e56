/*
 * Sells levels of one upgrade, keeping the level in PlayerPrefs under UpgradeName (0 when the key
 * is absent) and raising the price with each level. TryUpgrade compares the price with
 * UpgradeManager's cash. On success it deducts the price, and ValidateUpgrade saves the next
 * level, plays a sound and refreshes the optional name, cost and level texts. Without enough cash,
 * the cost text flashes red and shakes instead.
 */
using UnityEngine;
using UnityEngine.UI;

public class Upgrade : MonoBehaviour
{
    public string UpgradeName;
    public Text UpgradeNameDisplayer;
    public Text UpradeCostDisplayer;
    public Text CurrentLevelDisplayer;

    public int BaseCost = 100;
    public int PercentagePerLevel = 10;

    protected Color defaultUpgradeCostColor;

    float localXNormal;

    public int CurrentLevel { get { return PlayerPrefs.GetInt(UpgradeName, 0); } }

    /// <summary>
    /// The price rises by BaseCost per level: with the default 100, level 0 costs 100 and level 1
    /// costs 200.
    /// </summary>
    public int CurrentUpgradeCost { get { return BaseCost * (CurrentLevel + 1); } }

    public int CurrentPercentage { get { return 100 + PercentagePerLevel * CurrentLevel; } }

    void Awake()
    {
        if (UpradeCostDisplayer != null)
        {
            localXNormal = UpradeCostDisplayer.transform.localPosition.x;
        }
    }

    void Start()
    {
        UpdateButtonState();
    }

    protected virtual void UpdateButtonState()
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
            CurrentLevelDisplayer.text = (CurrentLevel + 1).ToString();
        }
    }

    public virtual void TryUpgrade()
    {
        if (UpgradeManager.Instance.CurrentCash >= CurrentUpgradeCost)
        {
            // The price is taken before ValidateUpgrade raises the level. In the other order, the
            // next level's higher price would be charged.
            UpgradeManager.Instance.RemoveCash(CurrentUpgradeCost);
            ValidateUpgrade();
        }
        else
            FailedUpgradeAnimation();
    }

    public virtual void ValidateUpgrade()
    {
        PlayerPrefs.SetInt(UpgradeName, CurrentLevel + 1);
        SoundManager.Instance.Play(SoundManager.Instance.BuyUpgrade);
        UpdateButtonState();
    }

    public void FailedUpgradeAnimation()
    {
        SoundManager.Instance.Play(SoundManager.Instance.FailedUpgrade);

        if (UpradeCostDisplayer == null)
            return;

        // The colour is saved only while the text is at rest, so a second failed try during a
        // shake does not store red as the default.
        if (!LeanTween.isTweening(UpradeCostDisplayer.gameObject))
            defaultUpgradeCostColor = UpradeCostDisplayer.color;
        UpradeCostDisplayer.color = Color.red;

        LeanTween.cancel(UpradeCostDisplayer.gameObject);
        // Any running shake is cancelled first. The new one aims 5 units right of the x saved in
        // Awake, not of wherever an earlier shake left the text, and bounces back and forth before
        // the colour is restored.
        LeanTween.moveLocalX(UpradeCostDisplayer.gameObject, localXNormal + 5, .05f).setLoopPingPong(3).setOnComplete(c =>
        {
            UpradeCostDisplayer.color = defaultUpgradeCostColor;
        });
    }
}
