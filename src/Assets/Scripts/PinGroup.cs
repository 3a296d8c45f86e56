/*
 * An empty component, referenced by SpawnManager as the type of its pin-group template.
 */
using UnityEngine;

public class PinGroup : MonoBehaviour
{
}
