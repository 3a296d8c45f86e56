/*
 * Places a pin onto the curve once. Its z is read as distance along the curve and its x as a
 * sideways offset along its right after it faces the tangent. Repeat calls do nothing.
 */
using UnityEngine;

public class Pin : MonoBehaviour
{
    public Renderer PinBodyRenderer;
    public Renderer PinBorderRenderer;

    bool adapted;

    public void AdaptToCurve()
    {
        if (adapted) return;
        adapted = true;

        float z = transform.position.z;
        float x = transform.position.x;

        transform.position = CurveManager.Instance.CalcPositionByDistance(z);
        transform.forward = CurveManager.Instance.CalcTangentByDistance(z);

        transform.position += transform.right * x;
    }
}
