/*
 * An obstacle block that is mapped once from its flat layout position onto the track curve and can
 * be shown exploding.
 */
using UnityEngine;

public class ObstacleBlock : MonoBehaviour {

    public GameObject BlockModelGO;
    public ParticleSystem ExplosionParticles;

    /// <summary>
    /// Set once the block sits on the curve, by itself or by its parent group, so the mapping never
    /// runs twice.
    /// </summary>
    private bool adaptedToCurve;

    // Use this for initialization
    void Start () {
    }
	
	// Update is called once per frame
	void Update () {
	}

    public void SetAdapted()
    {
        adaptedToCurve = true;
    }

    public void AdaptToCurve()
    {
        if(adaptedToCurve)
        {
            return;
        }
        adaptedToCurve = true;

        // Layout z is read as distance along the curve and layout x as sideways offset, both
        // before the position is overwritten.
        float z = transform.position.z;
        float x = transform.position.x;

        transform.position = CurveManager.Instance.CalcPositionByDistance(z);
        transform.forward = CurveManager.Instance.CalcTangentByDistance(z);

        transform.position += transform.right * x;

    }

    public void Explode()
    {
        FeedbackManager.Instance.PlayObstacleDestroyedParticles(transform.position, GetComponentInChildren<MeshRenderer>());
        BlockModelGO.SetActive(false);

        if(ExplosionParticles != null)
            ExplosionParticles.Play();
    }

}
