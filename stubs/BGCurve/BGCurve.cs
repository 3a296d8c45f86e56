// Small working replacement of BG Curve (BansheeGz.BGSpline) for running the game's scripts without Unity: curve, points and distance math.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace BansheeGz.BGSpline.Examples
{
    static class Examples
    {
    }
}

namespace BansheeGz.BGSpline.Curve
{
    public interface BGCurvePointI
    {
        Vector3 PositionWorld { get; set; }
        Vector3 PositionLocal { get; set; }
        Transform PointTransform { get; set; }
    }

    public class BGCurve : MonoBehaviour
    {
        public enum EventModeEnum { Update, LateUpdate, NoEvents }
        internal const int Parts = 30;

        [SerializeField] List<BGCurvePoint> points = new List<BGCurvePoint>();

        /// <summary>
        /// This stub only stores EventMode, and curve changes raise no events here, unlike BG
        /// Curve, which uses this mode to decide when changes are reported.
        /// </summary>
        public EventModeEnum EventMode { get; set; }
        public BGCurvePointI[] Points { get { return points.ToArray(); } }
        public int PointsCount { get { return points.Count; } }

        public void AddPoint(BGCurvePoint point)
        {
            point.Curve = this;
            points.Add(point);
        }

        // World positions along the curve: Parts straight parts per segment, so point i is sample i * Parts.
        internal List<Vector3> Sample()
        {
            List<Vector3> r = new List<Vector3>();
            for (int i = 0; i < points.Count; i++)
            {
                if (i == 0) { r.Add(points[0].PositionWorld); continue; }
                Vector3 p0 = points[i - 1].PositionWorld, c0 = points[i - 1].ControlSecondWorld, c1 = points[i].ControlFirstWorld, p1 = points[i].PositionWorld;
                for (int k = 1; k <= Parts; k++)
                {
                    float t = k / (float)Parts, u = 1 - t;
                    r.Add(u * u * u * p0 + 3 * u * u * t * c0 + 3 * u * t * t * c1 + t * t * t * p1);
                }
            }
            return r;
        }
    }

    [Serializable]
    public class BGCurvePoint : BGCurvePointI
    {
        /// <summary>
        /// Only two control types exist in this stub, unlike BG Curve, which also has
        /// BezierIndependant.
        /// </summary>
        public enum ControlTypeEnum { Absent, BezierSymmetrical }

        BGCurve curve;
        Vector3 positionLocal, controlFirstLocal, controlSecondLocal;
        ControlTypeEnum controlType;
        Transform pointTransform;

        BGCurvePoint() { }

        public BGCurvePoint(BGCurve curve, Vector3 position, ControlTypeEnum controlType, Vector3 controlFirst, Vector3 controlSecond, bool useWorldCoordinates)
        {
            this.curve = curve;
            this.controlType = controlType;
            Quaternion back = useWorldCoordinates ? Quaternion.Inverse(Turn) : Quaternion.identity;
            positionLocal = useWorldCoordinates ? back * (position - Origin) : position;
            controlFirstLocal = back * controlFirst;
            controlSecondLocal = back * controlSecond;
        }

        Vector3 Origin { get { return curve != null ? curve.transform.position : Vector3.zero; } }
        Quaternion Turn { get { return curve != null ? curve.transform.rotation : Quaternion.identity; } }
        Quaternion Frame { get { return pointTransform != null ? pointTransform.rotation : Turn; } }

        internal BGCurve Curve { set { curve = value; } }
        public Transform PointTransform { get { return pointTransform; } set { pointTransform = value; } }

        public Vector3 PositionLocal
        {
            get { return pointTransform != null ? Quaternion.Inverse(Turn) * (pointTransform.position - Origin) : positionLocal; }
            set { if (pointTransform != null) pointTransform.position = Origin + Turn * value; else positionLocal = value; }
        }

        public Vector3 PositionWorld
        {
            get { return pointTransform != null ? pointTransform.position : Origin + Turn * positionLocal; }
            set { PositionLocal = Quaternion.Inverse(Turn) * (value - Origin); }
        }

        internal Vector3 ControlFirstWorld { get { return controlType == ControlTypeEnum.Absent ? PositionWorld : PositionWorld + Frame * controlFirstLocal; } }
        internal Vector3 ControlSecondWorld { get { return controlType == ControlTypeEnum.Absent ? PositionWorld : PositionWorld + Frame * controlSecondLocal; } }
    }

    public class BGCurveBaseMath
    {
        public enum Fields { Position, PositionAndTangent }
        public enum Field { Position, Tangent }

        public class Config
        {
            public Fields Fields;
            public Config(Fields fields) { Fields = fields; }
        }

        Vector3[] world;
        float[] dist;
        Vector3 origin;
        Quaternion back;

        public BGCurveBaseMath(BGCurve curve, Config config)
        {
            world = curve.Sample().ToArray();
            dist = new float[world.Length];
            for (int i = 1; i < world.Length; i++) dist[i] = dist[i - 1] + Vector3.Distance(world[i - 1], world[i]);
            origin = curve.transform.position;
            back = Quaternion.Inverse(curve.transform.rotation);
        }

        public float GetDistance(int pointIndex = -1)
        {
            if (world.Length == 0) return 0;
            int i = pointIndex < 0 ? world.Length - 1 : Math.Min(pointIndex * BGCurve.Parts, world.Length - 1);
            return dist[i];
        }

        public Vector3 CalcPositionByDistance(float distance, bool useLocal = false) { return CalcByDistance(Field.Position, distance, useLocal); }
        public Vector3 CalcTangentByDistance(float distance, bool useLocal = false) { return CalcByDistance(Field.Tangent, distance, useLocal); }

        public Vector3 CalcByDistance(Field field, float distance, bool useLocal = false)
        {
            int n = world.Length;
            if (n < 2) return n == 0 || field == Field.Tangent ? Vector3.zero : useLocal ? back * (world[0] - origin) : world[0];
            distance = Mathf.Clamp(distance, 0, dist[n - 1]);
            int i = 1;
            while (i < n - 1 && (dist[i] < distance || dist[i] == dist[i - 1])) i++;
            if (field == Field.Tangent)
            {
                Vector3 t = (world[i] - world[i - 1]).normalized;
                return useLocal ? back * t : t;
            }
            float len = dist[i] - dist[i - 1];
            Vector3 p = len > 0 ? Vector3.Lerp(world[i - 1], world[i], (distance - dist[i - 1]) / len) : world[i - 1];
            return useLocal ? back * (p - origin) : p;
        }
    }
}
