/*
 * Publishes itself as Instance and holds the spawn settings together with the pin and pin-group
 * templates.
 */
using UnityEngine;

public class SpawnManager : MonoBehaviour
{
    public static SpawnManager Instance;

    public int PinsPerCurve = 10;
    public int PinGroupPercentage = 20;
    public PinGroup PinGroupGO;
    public Pin PinModelGO;

    void Awake()
    {
        Instance = this;
    }
}
