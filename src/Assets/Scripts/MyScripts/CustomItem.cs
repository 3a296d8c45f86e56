/*
 * Base for shop items in a CustomizationGroup. Ownership and the group's equipped index live in
 * PlayerPrefs, and subclasses define what equipping does by overriding ApplyCustomItem. Action is
 * the button entry point: owned items are equipped, and other items go through TryUnlock, which
 * pays with cash or checks the level. A successful unlock equips the item; a failed one shakes the
 * button. UpdateItemStateAndPrice redraws the button as equipped, owned or locked.
 */
using UnityEngine;
using UnityEngine.UI;

public class CustomItem : MonoBehaviour
{
    public CustomizationGroup ParentGroup;
    public GameObject EquippedGO;
    public Text PriceDisplayer;
    Image buttonImage;

    /// <summary>
    /// Key for the ownership flag; two items with the same object name in one group share it.
    /// </summary>
    public string UniqueID
    {
        get { return ParentGroup.UniqueGroupID + "_" + name; }
    }

    public bool UnlockByLevel;

    /// <summary>
    /// If UnlockByLevel is set to FALSE then it can be unlocked with in game cash, else with level
    /// </summary>
    public int PriceOrLevel;

    /// <summary>
    /// A price or level of zero or less makes the item owned from the start.
    /// </summary>
    public bool Owned
    {
        get { if (PriceOrLevel <= 0 || PlayerPrefs.GetInt(UniqueID, 0) == 1) return true; return false; }
    }

    protected Color defaultUpgradeCostColor;

    float localXNormal;

    void Awake()
    {
        buttonImage = GetComponent<Image>();
        // Rest X for the failure shake, so each shake starts from the same place.
        localXNormal = gameObject.transform.localPosition.x;
    }

    public void UpdateItemStateAndPrice()
    {
        // The Image is fetched here too in case Awake has not run on this object. Next, items
        // unlocked by level are granted once the current level reaches PriceOrLevel, before the
        // state is drawn.
        if(buttonImage == null)
        {
            buttonImage = GetComponent<Image>();
        }

        // Override
        if (UnlockByLevel && LevelManager.Instance.CurrentLevel >= PriceOrLevel && !Owned)
            Unlock();

        EquippedGO.SetActive(false);

        // EQUIPPED
        if (ParentGroup.IsEquipped(this))
        {
            EquippedGO.SetActive(true);
            PriceDisplayer.text = string.Empty;
            PriceDisplayer.color = Color.blue;
            buttonImage.color = Color.white;
        }
        // UNLOCKED
        else if (Owned)
        {
            PriceDisplayer.text = string.Empty;
            PriceDisplayer.color = Color.green;
            buttonImage.color = Color.white;
        }
        // LOCKED
        else
        {
            // Locked label example: a level item with 12 shows "LVL 12", and a cash item with 500
            // shows "$500".
            if (UnlockByLevel) PriceDisplayer.text = "LVL " + PriceOrLevel;
            else PriceDisplayer.text = "$" + PriceOrLevel;

            PriceDisplayer.color = Color.black;
            buttonImage.color = Color.grey;
        }
    }

    public void TryUnlock()
    {
        // Vérification de l'achat
        if (!UnlockByLevel)
        {
            if (UpgradeManager.Instance.CurrentCash >= PriceOrLevel)
            {
                SoundManager.Instance.Play(SoundManager.Instance.BuyUpgrade);
                UpgradeManager.Instance.RemoveCash(PriceOrLevel);
                Unlock();
                TryEquipItem();
            }
            else
                FailedUpgradeAnimation();
        }
        // Vérification par niveau
        else
        {
            if (LevelManager.Instance != null && LevelManager.Instance.CurrentLevel >= PriceOrLevel)
            {
                SoundManager.Instance.Play(SoundManager.Instance.BuyUpgrade);
                Unlock();
                TryEquipItem();
            }
            else
            {
                FailedUpgradeAnimation();
            }
        }
    }

    public void FailedUpgradeAnimation()
    {
        // The color is saved only when no shake is running, so a second tap during a shake does
        // not save red as the color to restore.
        if (!LeanTween.isTweening(gameObject))
            defaultUpgradeCostColor = PriceDisplayer.color;
        PriceDisplayer.color = Color.red;

        if (SoundManager.Instance != null)
        {
            SoundManager.Instance.Play(SoundManager.Instance.FailedUpgrade);
        }

        LeanTween.cancel(gameObject);
        LeanTween.moveLocalX(gameObject, localXNormal + 5, .05f).setLoopPingPong(3).setOnComplete(c =>
        {
            PriceDisplayer.color = defaultUpgradeCostColor;
        });

        // The rewarded-ad offer, panel 6, opens only for cash-priced items.
        if (MonetizationManager.Instance != null && MonetizationManager.Instance.isRewardedAdAvailable && !UnlockByLevel)
        {
            UIController.Instance.ShowPanel(6);
        }
    }

    public void Unlock()
    {
        PlayerPrefs.SetInt(UniqueID, 1);
        VibrationManager.Instance.VibrateSuccess();
    }

    public void TryEquipItem()
    {
        if (ParentGroup != null)
            ParentGroup.EquipItem(this);
    }

    public virtual void ApplyCustomItem()
    {
        Debug.LogError("This should be overriden to equip the item");
    }

    public void Action()
    {
        if (Owned)
        {
            TryEquipItem();
            SoundManager.Instance.Play(SoundManager.Instance.ClickSound);
        }
        else
        {
            TryUnlock();
        }
    }
}
