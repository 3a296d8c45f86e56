// Small working replacement of BG Curve's line renderer component for running the game's scripts without Unity.
using System.Collections.Generic;
using BansheeGz.BGSpline.Curve;
using UnityEngine;

namespace BansheeGz.BGSpline.Components
{
    public class BGCcVisualizationLineRenderer : MonoBehaviour
    {
        public bool UpdateAtStart = true;

        void Start() { if (UpdateAtStart) FireChangedParams(); }

        // Writes the sampled curve into the LineRenderer next to it, in the curve's local space.
        public void FireChangedParams()
        {
            BGCurve curve = GetComponent<BGCurve>();
            LineRenderer line = GetComponent<LineRenderer>();
            if (curve == null || line == null) return;
            List<Vector3> points = curve.Sample();
            Quaternion back = Quaternion.Inverse(curve.transform.rotation);
            line.positionCount = points.Count;
            for (int i = 0; i < points.Count; i++) line.SetPosition(i, back * (points[i] - curve.transform.position));
        }
    }
}
