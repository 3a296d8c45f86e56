/*
 * Moves this object with Target once StartFollow has recorded the current offset; StopFollow
 * leaves it where it is. Target must be set before StartFollow is called.
 */
using UnityEngine;

public class FollowGameObject : MonoBehaviour
{
    public Transform Target;

    Vector3 offset;
    bool following;

    void Update()
    {
        if (following)
        {
            transform.position = Target.position + offset;
        }
    }

    public void StartFollow()
    {
        offset = transform.position - Target.position;
        following = true;
    }

    public void StopFollow()
    {
        following = false;
    }
}
