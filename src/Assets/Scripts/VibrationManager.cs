/*
 * Publishes itself as Instance and vibrates the handheld device on VibrateSuccess.
 */
using UnityEngine;

public class VibrationManager : MonoBehaviour
{
    public static VibrationManager Instance;

    void Awake()
    {
        Instance = this;
    }

    public void VibrateSuccess()
    {
        Handheld.Vibrate();
    }
}
