/*
 * Publishes itself as Instance and keeps the ball's phase flags and speed settings. Freeze zeroes
 * the velocities of the first Rigidbody on it or its children and holds it kinematic for the given
 * seconds.
 */
using UnityEngine;

public class Player : MonoBehaviour
{
    public static Player Instance;

    public bool launchingPhase;
    public bool cruisePhase;
    public Renderer ballRenderer;
    public float distanceBetweenMultipliers = 150;
    public float cruiseSpeed = 20;
    public float FireSpeedBoost = 10;

    void Awake()
    {
        Instance = this;
    }

    public void Freeze(float seconds)
    {
        Rigidbody r = GetComponentInChildren<Rigidbody>();
        r.velocity = Vector3.zero;
        r.angularVelocity = Vector3.zero;
        r.isKinematic = true;
        // Invoke looks Unfreeze up by its name, so renaming that method means changing this string
        // too.
        Invoke("Unfreeze", seconds);
    }

    void Unfreeze()
    {
        GetComponentInChildren<Rigidbody>().isKinematic = false;
    }
}
