/*
 * Keeps cash only in PlayerPrefs under UM_CurrentCash, read on every access, so each add or remove
 * is written at once; a key never set reads as 0.
 */
using UnityEngine;

public class UpgradeManager : MonoBehaviour
{
    public static UpgradeManager Instance;

    public int CurrentCash { get { return PlayerPrefs.GetInt("UM_CurrentCash", 0); } }

    void Awake()
    {
        Instance = this;
    }

    public void AddCash(int amount)
    {
        PlayerPrefs.SetInt("UM_CurrentCash", CurrentCash + amount);
    }

    public void RemoveCash(int amount)
    {
        PlayerPrefs.SetInt("UM_CurrentCash", CurrentCash - amount);
    }
}
