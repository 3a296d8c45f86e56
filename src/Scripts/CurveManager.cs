/*
 * Builds an endless track by cloning random spline templates from AvailableCurves as children and
 * placing each clone's start on the previous clone's last point. For each clone it keeps the
 * curve, its BGCurveBaseMath and its running end distance in three lists that share one index.
 * CalcPositionByDistance and CalcTangentByDistance map a distance along the whole chain to one
 * segment and a local distance on it. Position lookups past the known length append segments and
 * retry; tangent lookups return zero there. Awake sets the static Instance and spawns the first
 * segment, so lookups have data from the start. AutoGeneratePoint separately grows the single
 * curve in Generated.
 */
using System.Collections.Generic;
using UnityEngine;
using BansheeGz.BGSpline.Curve;
public class CurveManager : MonoBehaviour
{
    /// <summary>
    /// Set in Awake, so with several managers in a scene the last one to wake is the one callers
    /// reach.
    /// </summary>
    public static CurveManager Instance;
    public List<BGCurve> AvailableCurves = new List<BGCurve>();
    /// <summary>
    /// Sum of every spawned segment's length, so it always equals the last entry of
    /// GeneratedCurveDistances; ClearGenerated resets it to 0.
    /// </summary>
    public float CurrentCurveDistance = 0;
    /// <summary>
    /// Running totals, not lengths: segments of length 10 and 15 give [10, 25]. Index i matches
    /// GeneratedCurves[i] and GeneratedMath[i].
    /// </summary>
    public List<float> GeneratedCurveDistances = new List<float>();
    public List<BGCurve> GeneratedCurves = new List<BGCurve>();
    public List<BGCurveBaseMath> GeneratedMath = new List<BGCurveBaseMath>();
    public float DEBUG_T;
    [Header("Point Generation")]
    public BGCurve Generated;
    /// <summary>
    /// Offset added to the last point of Generated for each new point; its x sign is flipped at
    /// random.
    /// </summary>
    public Vector3 MaxAmplitude;
    private void Awake()
    {
        Instance = this;
        // Spawning here, before any Start, means a lookup from another component's Start already
        // finds at least one segment.
        AddCurveToGenerated();
    }
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    /// <summary>
    /// Returns the world position at distance d along the chain, spawning segments as needed; each
    /// spawn adds one segment and recurses once.
    /// </summary>
    public Vector3 CalcPositionByDistance(float d)
    {
 

        float distanceOnCurve = d;

        // Past the total length, one segment is appended and the lookup repeats, so a far distance
        // spawns segments until the total covers it.
        if (d > CurrentCurveDistance)
        {
            Debug.LogError("d : " + d + " is out of current curve distance : " + CurrentCurveDistance);
            AddCurveToGenerated();
            return CalcPositionByDistance(d);
        }

        // Finds the first running total above d. With totals [10, 25, 40], d = 18 fails at i = 0
        // and matches at i = 1. The loop stops before the last total, so a d that only the last
        // total covers reaches the append below.
        for(int i=0;i<GeneratedCurveDistances.Count-1;i++)
        {
            if(d<GeneratedCurveDistances[i])
            {
                if(i>0)
                {
                    // Converts to a distance local to segment i: in the example 18 - 10 = 8. For i
                    // = 0 the global distance is already local.
                    distanceOnCurve = d - GeneratedCurveDistances[i - 1];
                }
                return GeneratedMath[i].CalcPositionByDistance(distanceOnCurve, false);
            }
        }

        // Reached when no total below the last one matched; one more segment is added and the
        // search repeats.
        AddCurveToGenerated();
        return CalcPositionByDistance(d);

    }
    public Vector3 CalcTangentByDistance(float d)
    {


        float distanceOnCurve = d;

        // At or past the end no segment is spawned; callers get a zero vector instead of a
        // direction.
        if (d >= CurrentCurveDistance)
        {
           return Vector3.zero;
        }

        for (int i = 0; i < GeneratedCurveDistances.Count - 1; i++)
        {
            // Uses <= where the position lookup uses <, so at d exactly equal to a total the
            // tangent comes from the end of the earlier segment.
            if (d <= GeneratedCurveDistances[i])
            {
                if (i > 0)
                {
                    distanceOnCurve = d - GeneratedCurveDistances[i - 1];
                }
                return GeneratedMath[i].CalcTangentByDistance(distanceOnCurve, false);
            }
        }

        return Vector3.zero;

    }

    [ContextMenu ("Clear Curve")]
    public void ClearGenerated()
    {
        // Play mode defers destruction with Destroy; from the editor context menu outside play
        // mode Unity requires DestroyImmediate.
        foreach(BGCurve curve in GeneratedCurves)
        {
            if(curve != null)
            {
                if(Application.isPlaying)
                {
                    Destroy(curve.gameObject);
                }
                else
                {
                    DestroyImmediate(curve.gameObject);
                }
            }
        }
        // All three lists and the total reset together so their indices stay aligned.
        GeneratedCurveDistances.Clear();
        GeneratedCurves.Clear();
        GeneratedMath.Clear();
        CurrentCurveDistance = 0;
    }

    [ContextMenu ("Spawn Curve")]
    public void AddCurveToGenerated()
    {
      
        //INIT CURVE
        BGCurve curveToInstantiate = AvailableCurves[Random.Range(0, AvailableCurves.Count)];

        BGCurve curve = Instantiate(curveToInstantiate, gameObject.transform);
        curve.gameObject.SetActive(true);

        curve.transform.rotation = curveToInstantiate.transform.rotation;

        // The first segment sits at the origin with curve events off and its line renderer not
        // refreshed at start.
        if(GeneratedCurves.Count==0)
        {
            curve.transform.position = Vector3.zero;
            curve.EventMode = BGCurve.EventModeEnum.NoEvents;
            curve.GetComponent<BansheeGz.BGSpline.Components.BGCcVisualizationLineRenderer>().UpdateAtStart = false;

            curve.GetComponent<LineRenderer>().SetPosition(0, new Vector3(0, 0, -10f));
        }
        else
        {
           
            BGCurve CurrentCurve = GeneratedCurves[GeneratedCurves.Count-1];
            // Chaining: the new segment's origin is the previous segment's last point in world
            // space.
            curve.transform.position = CurrentCurve.Points [CurrentCurve.PointsCount - 1].PositionWorld;
            curve.GetComponent<BansheeGz.BGSpline.Components.BGCcVisualizationLineRenderer>().FireChangedParams();
        }

        BottomCurveLineRenderer copier = curve.GetComponentInChildren<BottomCurveLineRenderer>();

        if (copier!= null)
        {
            copier.ScheduleCopy();
        }
        else
        {
            Debug.LogError("no groundline : " + curve.name);
        }

        // Position and tangent data are precomputed because the two lookups above read both.
        BGCurveBaseMath curveMaths = new BGCurveBaseMath(curve, new BGCurveBaseMath.Config(BGCurveBaseMath.Fields.PositionAndTangent));


        GeneratedCurves.Add(curve);
        GeneratedMath.Add(curveMaths);
        // The new segment's length extends the total, and the new total is stored as this
        // segment's end.
        CurrentCurveDistance += curveMaths.GetDistance(-1);
        GeneratedCurveDistances.Add(CurrentCurveDistance);

        //Setting  the first poiint 
        curve.GetComponent<LineRenderer>().SetPosition(0, new Vector3(0, 0, -10f));
    }



    [ContextMenu ("Add Point to curve")]
    public void AutoGeneratePoint()
    {
        if(Generated == null)
        {
            Debug.LogError("No curve to add point to : ");
            return;
        }
        Vector3 AmplitudeToAdd = MaxAmplitude;

        // Random.Range(0,100) yields 0 to 99; only 51 to 99 pass, so the mirror happens on 49 of
        // 100 values.
        if(Random.Range(0,100)>50)
        {
            AmplitudeToAdd.x *= -1;
        }


        // Generated must already hold one point; the new point is placed relative to its last one.
        BGCurvePointI LastPoint = Generated.Points[Generated.PointsCount - 1];
        Vector3 Position = LastPoint.PositionWorld + AmplitudeToAdd;
        // Both handles are half the step, pointing in opposite directions along it.
        Vector3 TangentIn = AmplitudeToAdd * .5f;
        Vector3 TangentOut = AmplitudeToAdd * -.5f;

 
 

        BGCurvePoint Point = new BGCurvePoint(Generated, Position, BGCurvePoint.ControlTypeEnum.BezierSymmetrical, TangentOut, TangentIn, true);

        Generated.AddPoint(Point);

    }

    


    public void UpdateGeneratedControlPoints()
    {

    }
}
