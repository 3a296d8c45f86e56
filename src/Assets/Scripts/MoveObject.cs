/*
 * Moves the object back and forth along its enabled local axes in an endless LeanTween loop,
 * starting once the player is in its launching or cruise phase. Update captures the resting local
 * position a single time, then Move starts an outward tween per axis whose completion starts the
 * return tween, and each return ends by calling Move again.
 */
using UnityEngine;

public class MoveObject : MonoBehaviour {

    public bool activateOnStart;
    public bool moveX;
    public float xTargetPosition;
    public float xSpeed;
    public bool moveY;
    public float yTargetPosition;
    public float ySpeed;
    public bool moveZ;
    public float zTargetPosition;
    public float zSpeed;
    public float PauseBetweenLoops;

    /// <summary>
    /// Resting local position; every outward and return tween is measured from it.
    /// </summary>
    private Vector3 defaultLocalPosition;

    private bool started;

    // Use this for initialization
    void Start () {

    }
	
	// Update is called once per frame
	void Update () {
        // The started flag makes the capture and first Move happen only once.
        if(!started && activateOnStart)
        {
            if (Player.Instance.launchingPhase || Player.Instance.cruisePhase)
            {
                defaultLocalPosition = transform.localPosition;
                started = true;
                Move();
            }
            
        }
	}

    public void Move()
    {
        // Returns while any tween on this object is still running, so a repeated Move does not
        // stack new tweens on ones in flight.
        if (LeanTween.isTweening(gameObject))
            return;
        if (moveX)
        {
            // The X offset is rotated by the local rotation, so it runs along the object's own
            // right axis; xTargetPosition 1.5 moves 3 units out, then back.
            LeanTween.moveLocal(gameObject, defaultLocalPosition + xTargetPosition * 2 * (transform.localRotation * Vector3.right), xSpeed).setDelay(PauseBetweenLoops).setOnComplete(
                (object x) => {
                    LeanTween.moveLocal(gameObject, defaultLocalPosition, xSpeed).setDelay(PauseBetweenLoops).setOnComplete(Move);
                }
            );
        }
        if (moveY)
        {
            LeanTween.moveLocalY(gameObject, defaultLocalPosition.y + yTargetPosition * 2, ySpeed).setDelay(PauseBetweenLoops).setOnComplete(
                (object x) => {
                    LeanTween.moveLocalY(gameObject, defaultLocalPosition.y, ySpeed).setDelay(PauseBetweenLoops).setOnComplete(Move);
                }
            );
        }   
        if (moveZ)
        {
            LeanTween.moveLocalZ(gameObject, defaultLocalPosition.z + zTargetPosition * 2, zSpeed).setDelay(PauseBetweenLoops).setOnComplete(
                (object x) => {
                    LeanTween.moveLocalZ(gameObject, defaultLocalPosition.z, zSpeed).setDelay(PauseBetweenLoops).setOnComplete(Move); 
                }
            );
        }
    }
}
