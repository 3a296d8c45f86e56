/*
 * Mirrors the points of a LineRenderer found on the parent chain into this object's own
 * LineRenderer. The copy happens at once, or through ScheduleCopy, once at the next Update.
 */
using UnityEngine;

public class BottomCurveLineRenderer : MonoBehaviour
{
    public LineRenderer toCopy;
    public LineRenderer toDisplay;

    bool scheduled = false;

    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {
        if(scheduled)
        {
            CopyValues();
            scheduled = false;
        }
    }

    public void ScheduleCopy()
    {
        scheduled = true;
    }

    [ContextMenu("Generate")]
    public void CopyValues()
    {
        // The search starts at the parent, so a LineRenderer on this object itself is never picked
        // as the source.
        toCopy = transform.parent.GetComponentInParent<LineRenderer>();

        if (toCopy == null)
        {
            Debug.LogError("NO line renderer on parent : " + name);
            return;
        }

        toDisplay = GetComponent<LineRenderer>();

        if (toDisplay == null)
        {
            Debug.LogError("NO line renderer on component : " + name);
            return;
        }

        // The point count is matched first so SetPositions copies every point.
        toDisplay.positionCount = toCopy.positionCount;
        Vector3[] vector3s = new Vector3[toDisplay.positionCount];

        toCopy.GetPositions(vector3s);

        toDisplay.SetPositions(vector3s);
    }
}
