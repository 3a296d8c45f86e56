/*
 * Moves a group of obstacle blocks onto the curve as one unit and explodes all of its blocks at
 * most once.
 */
using UnityEngine;

public class ObstacleBlockGroup : MonoBehaviour {

    private bool exploded;

    private bool adaptedToCurve;

    // Use this for initialization
    void Start () {
    }
	
	// Update is called once per frame
	void Update () {
	}

    public void AdaptGroup()
    {
        if (adaptedToCurve)
        {
            return;
        }
        adaptedToCurve = true;

        float z = transform.position.z;
        float x = transform.position.x;

        transform.position = CurveManager.Instance.CalcPositionByDistance(z);
        transform.forward = CurveManager.Instance.CalcTangentByDistance(z);

        transform.position += transform.right * x;

        // Children move with the parent, so they are only marked adapted; their own AdaptToCurve
        // call then returns without moving them.
        foreach (ObstacleBlock block in GetComponentsInChildren<ObstacleBlock>())
        {
            block.SetAdapted();
        }
    }


    public void ExplodeGroup()
    {
        if (exploded)
            return;

        // Set before the loop so a second call returns without replaying the block effects.
        exploded = true;

        foreach (ObstacleBlock block in GetComponentsInChildren<ObstacleBlock>())
        {
            block.Explode();
        }
    }
}
