/*
 * Steers the ball. Each Update clamps currentRotation to plus or minus MaxAngle, counter-rotates
 * the player model by it and yaws this transform by it. It then reads the arrow keys for straight
 * or drift controls. The joystick methods change currentRotation: drags add to it, and release
 * tweens it back to zero.
 */
using UnityEngine;

public class PhysicsBallControl : MonoBehaviour
{
    public static PhysicsBallControl Instance;

    [Header("PHYSICS SETTINGS")]
    public float MovingForce = 50;
    public float RotationForce = 50;
    public float Drift_MovingForce = 50;
    public float Drift_RotationForce = 50;
    public float RotationMultiplier = 1;
    public float MaxAngle = 45;
    public float ReturnToZero = .25f;

    public bool DRIFT = false;
    public Transform DriftArrow;
    public float AmplitudeMax = 2;
    Rigidbody r;

    [Header("Thumb Drift")]
    public Transform Pivot;
    public Transform PlayerModel;

    [Range(-1, 1)]
    public float DEBUG_Slide = 0;
    public float currentRotation = 0;


    void Awake()
    {
        Instance = this;
    }


    // Use this for initialization
    void Start()
    {
        r = GetComponentInChildren<Rigidbody>();
    }

    // Update is called once per frame
    void Update()
    {
        SetRotation();
        // The yaw step is applied once per frame without Time.deltaTime, so the turn rate in
        // degrees per second follows the frame rate.
        transform.Rotate(new Vector3(0, currentRotation * RotationMultiplier, 0));

        if (DRIFT)
        {
            DriftControls();
        }
        else
        {
            StraightControls();
        }
    }

    public void StraightControls()
    {
        if (Input.GetKey(KeyCode.UpArrow))
        {
            // Adds a velocity change of one unit per frame along forward, since transform.forward
            // has length one.
            r.AddForce(transform.forward, ForceMode.VelocityChange);
        }
        if (Input.GetKey(KeyCode.LeftArrow))
        {
            r.AddTorque(Vector3.up * -RotationForce);
        }
        if (Input.GetKey(KeyCode.RightArrow))
        {
            r.AddTorque(Vector3.up * RotationForce);
        }
    }
    public void DriftControls()
    {
        if (Input.GetKey(KeyCode.UpArrow))
        {
            r.AddForce(DriftArrow.forward, ForceMode.VelocityChange);
        }
        if (Input.GetKey(KeyCode.LeftArrow))
        {
            // DriftArrow turns at Drift_RotationForce degrees per second, and thrust follows its
            // direction.
            DriftArrow.transform.localEulerAngles += Vector3.up * -Drift_RotationForce * Time.deltaTime;
        }
        if (Input.GetKey(KeyCode.RightArrow))
        {
            DriftArrow.transform.localEulerAngles += Vector3.up * Drift_RotationForce * Time.deltaTime;
        }
    }

    [Header("JOYSTICK")]
    public float Sensitivity = 1f / 5;

    public void SetRotation()
    {
        currentRotation = Mathf.Clamp(currentRotation, -MaxAngle, MaxAngle);
        PlayerModel.transform.localEulerAngles = new Vector3(0, -currentRotation, 0);
    }

    public void BeginJoystick()
    {
        // Stops a running return-to-zero tween so it does not overwrite the drag.
        LeanTween.cancel(gameObject);
    }

    public void JoystickControls(float f)
    {
        // Example: Sensitivity 0.2, MaxAngle 45 and input 0.5 add 4.5 degrees; the clamp is
        // applied in the next Update.
        f *= Sensitivity;
        currentRotation += f * MaxAngle;
    }

    public void ReleaseJoystick()
    {
        LeanTween.cancel(gameObject);

        // Eases currentRotation from its value to zero over ReturnToZero seconds through
        // ltUpdateRotation.
        LeanTween.value(gameObject, ltUpdateRotation, currentRotation, 0, ReturnToZero);
    }

    void ltUpdateRotation(float f)
    {
        currentRotation = f;
    }
}
