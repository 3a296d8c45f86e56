/*
 * A track segment that maps its flat-laid content onto the curve and spawns extra pins along its
 * own spline. ApplyPatternToGeneratedCurve places the trigger, spawns pins, then adapts pins,
 * bonuses, block groups and single blocks through CurveManager. Static fields carry the previous
 * pin curve's end point and angle and the pin on/off run state from one segment to the next.
 */
using System.Collections.Generic;
using UnityEngine;
using BansheeGz.BGSpline.Components;
using BansheeGz.BGSpline.Examples;

public class Pattern : MonoBehaviour {

    public int MinimumLevel;

    public int spawnedInLevel = -1;
    public List<Pin> pins = new List<Pin>();
    public List<GameObject> blocks = new List<GameObject>();
    public GameObject trigger;
    private bool hasBeenTouched;
    public GameObject timerPowerup;
    /// <summary>
    /// Shared by all patterns; Vector3.zero means no earlier curve, which selects a random start in
    /// SpawnPinsOnCurve.
    /// </summary>
    public static Vector3 lastCurveEnd = Vector3.zero;
    public static float lastCurveEndAngle = 0;
    public static bool spawnState = false;
    /// <summary>
    /// Steps spent in the current spawnState; a flip is possible only once it exceeds 2.
    /// </summary>
    public static int sameState = 0;
    public BansheeGz.BGSpline.Curve.BGCurve  PinCurve;

    // Use this for initialization
    void Start () {
        InitializeBlocks();
        float rng = Random.Range(0f, 100f);

        if (rng < 50f)
        {

        }
    }
	
	// Update is called once per frame
	void Update () {
    }

    public void InitializeBlocks()
    {
    }

    public void SetTheme(LevelTheme t)
    {
        pins.Clear();
        // Re-collected from children so that spawned pins get the theme too.
        pins = new List<Pin>(GetComponentsInChildren<Pin>());
        foreach (Pin pin in pins)
        {
            if (pin.PinBodyRenderer != null)
            {
                pin.PinBodyRenderer.material.mainTexture = t.PinColor;
            }
            if (pin.PinBorderRenderer != null)
            {
                pin.PinBorderRenderer.material.mainTexture = t.PinStripeColor;
            }
        }
    }

    public void ApplyPatternToGeneratedCurve()
    {
        AdaptTriggerToCurve();
        SpawnPinsOnCurve();

        // This loop also covers the pins SpawnPinsOnCurve just created.
        foreach (Pin pin in GetComponentsInChildren<Pin>())
        {
            pin.AdaptToCurve();
        }

        foreach (BonusPickable bonus in GetComponentsInChildren<BonusPickable>())
        {
            bonus.AdaptToCurve();
        }

        // Groups run before single blocks so their children are already marked adapted and skipped
        // below.
        foreach (ObstacleBlockGroup block in GetComponentsInChildren<ObstacleBlockGroup>())
        {
            block.AdaptGroup();
        }

        foreach (ObstacleBlock block in GetComponentsInChildren<ObstacleBlock>())
        {
            block.AdaptToCurve();
        }
    }

    public void ApplyPatternToCurve(BansheeGz.BGSpline.Curve.BGCurve curve)
    {
        BansheeGz.BGSpline.Curve.BGCurveBaseMath model = new BansheeGz.BGSpline.Curve.BGCurveBaseMath(curve, new BansheeGz.BGSpline.Curve.BGCurveBaseMath.Config(BansheeGz.BGSpline.Curve.BGCurveBaseMath.Fields.PositionAndTangent));
        foreach (Pin pin in GetComponentsInChildren<Pin>())
        {
            float z = pin.transform.position.z;
            pin.GetComponent<Rigidbody>().useGravity = false;
            // GetDistance(-1) is used as the curve's full length; items beyond it are logged and
            // left unmoved. Example: z 12, x -2 puts the item 12 units along the curve, 2 units to
            // its left.
            if (z < model.GetDistance(-1))
            {
                float x = pin.transform.position.x;
                pin.transform.position = model.CalcPositionByDistance(z, false);
                pin.transform.forward = model.CalcByDistance(BansheeGz.BGSpline.Curve.BGCurveBaseMath.Field.Tangent, z, false);
                pin.transform.position += pin.transform.right * x;
            }
            else
            {
                Debug.LogError("too far : " + z + " out of " + model.GetDistance(-1));   
            }
        }
        foreach (ObstacleBlock block in GetComponentsInChildren<ObstacleBlock>())
        {
            float z = block.transform.position.z;
            if (z < model.GetDistance(-1))
            { 
                float x = block.transform.position.x;
                block.transform.position = model.CalcPositionByDistance(z, false);
                block.transform.forward = model.CalcByDistance(BansheeGz.BGSpline.Curve.BGCurveBaseMath.Field.Tangent, z, false);
                block.transform.position += block.transform.right * x;
            }
            else
            {
                Debug.LogError("too far : " + z + " out of " + model.GetDistance(-1));
            }
        }
        
    }

    private void AdaptTriggerToCurve()
    {
        float z = trigger.transform.position.z;
        float x = trigger.transform.position.x;

        trigger.transform.position = CurveManager.Instance.CalcPositionByDistance(z);
        trigger.transform.forward = CurveManager.Instance.CalcTangentByDistance(z);

        trigger.transform.position += trigger.transform.right * x;
    }

    public void SpawnPinsOnCurve()
    {
        if (PinCurve == null)
            return;

        Debug.Log("Points : " + PinCurve.PointsCount);
        // After an earlier curve, the first point is set 5 units forward in world z from its end
        // and the second takes its yaw; otherwise x is random in -5..5 and yaw in -15..15.
        if (lastCurveEnd != Vector3.zero)
        {
            PinCurve.Points[0].PositionWorld = lastCurveEnd + Vector3.forward * (5);
            PinCurve.Points[1].PointTransform.localEulerAngles = new Vector3(0, lastCurveEndAngle, 0);
        }
        else
        {
            Vector3 position = PinCurve.Points[0].PositionLocal;
            position.x = Random.Range(-5.0f, 5.0f);
            PinCurve.Points[0].PositionLocal = position;
            PinCurve.Points[1].PointTransform.localEulerAngles = new Vector3(0, Random.Range(-15.0f, 15.0f), 0);
        }


        // Saved for the next pattern's curve to continue from.
        lastCurveEnd = PinCurve.Points[1].PositionWorld;
        lastCurveEndAngle = PinCurve.Points[1].PointTransform.localEulerAngles.y;


        BansheeGz.BGSpline.Curve.BGCurveBaseMath model = new BansheeGz.BGSpline.Curve.BGCurveBaseMath(PinCurve, new BansheeGz.BGSpline.Curve.BGCurveBaseMath.Config(BansheeGz.BGSpline.Curve.BGCurveBaseMath.Fields.PositionAndTangent));

        for (int i = 0; i < SpawnManager.Instance.PinsPerCurve; i++)
        {
            // A roll of 0..25 flips spawnState only when sameState is above 2; any other case
            // lengthens the run. Example: sameState 3, roll 10 toggles the state and resets the
            // count.
            int rng = UnityEngine.Random.Range(0, 100);
            if (rng <= 25)
            {
                if (sameState > 2)
                {
                    spawnState = !spawnState;
                    sameState = 0;
                }
                else
                {
                    sameState++;
                }
            }
            else
            {
                sameState++;
            }
            // Step i sits at i * length / PinsPerCurve; with 10 steps on a 50-unit curve, step 4
            // lands at distance 20.
            if (spawnState)
            {
                int group = UnityEngine.Random.Range(0, 100);

                // Groups appear only for i from 2 to PinsPerCurve - 2; afterwards the state turns
                // off and the count resets, leaving the following steps empty until a flip.
                if (group < SpawnManager.Instance.PinGroupPercentage && i >= 2 && i <= SpawnManager.Instance.PinsPerCurve - 2)
                {
                    PinGroup pinGroup = GameObject.Instantiate(SpawnManager.Instance.PinGroupGO, transform);
                    pinGroup.gameObject.SetActive(true);
                    pinGroup.transform.position = model.CalcPositionByDistance(i * model.GetDistance(-1) / SpawnManager.Instance.PinsPerCurve, false);
                    pinGroup.transform.forward = model.CalcTangentByDistance(i * model.GetDistance(-1) / SpawnManager.Instance.PinsPerCurve, false);

                    spawnState = false;
                    sameState = 0;
                }
                else
                {
                    // Single pins get a position only, no tangent facing.
                    Pin newPin = GameObject.Instantiate(SpawnManager.Instance.PinModelGO, transform);
                    newPin.gameObject.SetActive(true);
                    newPin.transform.position = model.CalcPositionByDistance(i * model.GetDistance(-1) / SpawnManager.Instance.PinsPerCurve, false);

                }
            }
        }
    }
}
