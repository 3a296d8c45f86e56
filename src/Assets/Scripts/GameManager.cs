/*
 * Publishes itself as Instance; FireDuration scales BaseFireDuration by the fire-time upgrade's
 * percentage, so 5 at 120 percent gives 6.
 */
using UnityEngine;

public class GameManager : MonoBehaviour
{
    public static GameManager Instance;

    public float BaseFireDuration = 5;
    public FireTimeUpgrade FireTimeUpgrade;

    public float FireDuration { get { return BaseFireDuration * FireTimeUpgrade.CurrentPercentage / 100; } }

    void Awake()
    {
        Instance = this;
    }
}
