/*
 * Singleton that shakes the camera by tweening its local position away from the rest position
 * recorded in Awake. Each of the three shakes cancels this object's running tweens and snaps back
 * to rest first, so overlapping shakes never stack their offsets.
 */
using UnityEngine;

public class CameraFeedback : MonoBehaviour
{
    public static CameraFeedback Instance;

    // SOFT
    [Header("Screenshake Settings")]
    public Vector3 SoftAmplitude;
    public float SoftDurationIn = .05f;
    public float SoftDurationOut = .05f;
    public float SoftDelayOut = .05f;
    public LeanTweenType SoftEaseIn, SoftEaseOut;

    Vector3 defaultLocalPosition;

    // HARD
    public Vector3 HardAmplitude;
    public float HardDuration = .05f;
    public int HardLoops = 3;
    public LeanTweenType HardEaseIn, HardEaseOut;

    // Ramble
    public Vector3 RambleAmplitude;
    public float RambleDuration = .1f;
    public int RambleLoops = 5;
    public LeanTweenType RambleEaseIn, RambleEaseOut;


    void Awake()
    {
        Instance = this;
        defaultLocalPosition = transform.localPosition;
    }

    // Use this for initialization
    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {

    }

    public void ScreenshakeSoft()
    {
        // Cancelling also stops any other LeanTween running on this object.
        LeanTween.cancel(gameObject);

        transform.localPosition = defaultLocalPosition;

        // Soft shake: moves out to rest plus SoftAmplitude, then, after SoftDelayOut, back to
        // rest.
        LeanTween.moveLocal(gameObject, defaultLocalPosition + SoftAmplitude, SoftDurationIn).setEase(SoftEaseIn)
            .setOnComplete((c) =>
            {
                LeanTween.moveLocal(gameObject, defaultLocalPosition, SoftDurationOut).setEase(SoftEaseOut).setDelay(SoftDelayOut);
            });
    }

    public void ScreenshakeHard()
    {
        LeanTween.cancel(gameObject);

        transform.localPosition = defaultLocalPosition;

        // Hard and ramble shakes ping-pong between rest and rest plus their amplitude for the
        // given loop count.
        LeanTween.moveLocal(gameObject, defaultLocalPosition + HardAmplitude, HardDuration).setLoopPingPong(HardLoops).setEase(HardEaseIn)
            .setOnComplete((c) =>
            {
            });
    }

    public void ScreenRamble()
    {
        LeanTween.cancel(gameObject);

        transform.localPosition = defaultLocalPosition;

        LeanTween.moveLocal(gameObject, defaultLocalPosition + RambleAmplitude, RambleDuration).setLoopPingPong(RambleLoops).setEase(RambleEaseIn)
            .setOnComplete((c) =>
            {
            });
    }
}
