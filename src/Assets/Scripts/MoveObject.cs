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

    private Vector3 defaultLocalPosition;

    private bool started;

    // Use this for initialization
    void Start () {

    }
	
	// Update is called once per frame
	void Update () {
        if(!started && activateOnStart)
        {
            if (Player.Instance.launchingPhase || Player.Instance.cruisePhase)
            {
                defaultLocalPosition = transform.position;
                started = true;
                Move();
            }
            
        }
	}

    public void Move()
    {
        if (moveX)
        {
            LeanTween.move(gameObject, defaultLocalPosition + xTargetPosition * 2 * transform.right, xSpeed).setDelay(PauseBetweenLoops).setOnComplete(
                (object x) => {
                    LeanTween.move(gameObject, defaultLocalPosition, xSpeed).setDelay(PauseBetweenLoops).setOnComplete(Move);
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
