/*
 * Rolls this object around Z by an angle that follows the target's X, keeping its other angles.
 */
using UnityEngine;

public class CameraRoller : MonoBehaviour
{
    public Transform Target;
    public bool UseLocalPosition;
    public float MaxRollAngle = 10;
    public float MaxTargetAmplitude = 5;

    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {
        if(Target != null)
        {
            if (UseLocalPosition)
            {
                // X is clamped to plus or minus MaxTargetAmplitude and mapped to 0..1, so
                // MaxTargetAmplitude must be above zero. With amplitude 5 and angle 10, x 2.5
                // gives (2.5 + 5) / 10 = 0.75 and a roll of 5 degrees.
                float normalizedValue = (Mathf.Clamp(Target.localPosition.x, -MaxTargetAmplitude, MaxTargetAmplitude) + MaxTargetAmplitude) / (2 * MaxTargetAmplitude);
                float z = Mathf.Lerp(-MaxRollAngle, MaxRollAngle, normalizedValue);
                transform.localEulerAngles = new Vector3(transform.localEulerAngles.x, transform.localEulerAngles.y, z);
            }
            else
            {
                // Same mapping, using world X.
                float normalizedValue = (Mathf.Clamp(Target.position.x, -MaxTargetAmplitude, MaxTargetAmplitude) + MaxTargetAmplitude) / (2 * MaxTargetAmplitude);
                float z = Mathf.Lerp(-MaxRollAngle, MaxRollAngle, normalizedValue);
                transform.localEulerAngles = new Vector3(transform.localEulerAngles.x, transform.localEulerAngles.y, z);
            }
        }
    }
}
