/*
 * Registers itself with MonetizationManager in Awake and shows or hides its own object by ad
 * availability. It forwards show requests with its RewardType, and CollectReward adds CashReward
 * through UpgradeManager; closing an ad early only logs a message.
 */
using UnityEngine;

public class RewardedButton : MonoBehaviour
{
    public string RewardType = "shopreward";
    public int CashReward = 100;

    void Awake()
    {
        MonetizationManager.rewardedButtons.Add(this);
    }

    public void ShowRewarded()
    {
        MonetizationManager.Instance.ShowRewarded(RewardType, this);
    }

    public void Initialize()
    {
        SetStatus(MonetizationManager.Instance.isRewardedAdAvailable);
    }

    public void SetStatus(bool available)
    {
        gameObject.SetActive(available);
    }

    public void CollectReward()
    {
        UpgradeManager.Instance.AddCash(CashReward);
    }

    public void RewardedClosed()
    {
        Debug.Log("Rewarded closed before its end: no reward for " + RewardType);
    }
}
