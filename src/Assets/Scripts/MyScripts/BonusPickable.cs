/*
 * A letter pickup that, when collected, plays its effects, shrinks away, shows its letter and
 * reports to BonusManager. AdaptToCurve moves it from flat placement onto the track curve, at most
 * once.
 */
using System.Collections.Generic;
using UnityEngine;

public class BonusPickable : MonoBehaviour
{
    public string Letter = "B";
    public List<GameObject> LettersGO = new List<GameObject>();

    public ParticleSystem CollectParticles1;
    public ParticleSystem CollectParticles2;

    bool adapted;

    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }

    public void CollectBonus()
    {
        if(CollectParticles1 != null)
        {
            CollectParticles1.Play();
        }
        if (CollectParticles2 != null)
        {
            CollectParticles2.Play();
        }

        LeanTween.scale(gameObject, Vector3.zero, .5f).setEase(LeanTweenType.easeInBack);
        FeedbackManager.Instance.Show3DFireTextFeedback(Letter, transform.position + transform.up * 2, Color.white);

        BonusManager.Instance.CollectBonusLetter();

        CameraFeedback.Instance.ScreenshakeHard();
    }

    public void AdaptToCurve()
    {
        if (adapted) return;
        adapted = true;

        // The authored z is read as distance along the curve and x as a sideways offset. For
        // example, x 1.5 and z 40 land 1.5 units to the right of the curve point at distance 40.
        float z = transform.position.z;
        float x = transform.position.x;

        transform.position = CurveManager.Instance.CalcPositionByDistance(z);
        transform.forward = CurveManager.Instance.CalcTangentByDistance(z);

        // Uses transform.right after forward was set to the tangent, so the offset runs across the
        // track.
        transform.position += transform.right * x;

    }
}
