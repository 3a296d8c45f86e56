/*
 * Configures one distance marker by its mode: multiplier markers show an X factor derived from
 * their z position in the multiplier colour and turn on their trigger, plain markers show whole
 * metres in a given colour. Awake first moves all three renderers onto the Score sorting layer.
 */
using UnityEngine;
using TMPro;

public class DistanceMark : MonoBehaviour
{

    public TextMesh multiplierMarkText;
    public TextMesh distanceMarkText;
    public SpriteRenderer lineRenderer;

    public Color multiplierMarkColor;
    private Color distanceMarkColor;

    public GameObject multiplierTrigger;
    public GameObject fogTrigger;

    private void Awake()
    {
        
        // All three renderers share one sorting layer so the marker draws in a single layer.
        distanceMarkText.GetComponent<Renderer>().sortingLayerName = "Score";
        multiplierMarkText.GetComponent<Renderer>().sortingLayerName = "Score";
        lineRenderer.GetComponent<Renderer>().sortingLayerName = "Score";
    }


    /// <summary>
    /// Initialise La balise qui affiche la distance.
    /// </summary>
    /// <param name="isMultiplier"></param>
    /// <param name="distance"></param>
    /// <param name="color"></param>
    public void Initialize(bool isMultiplier, bool isNewZone, int distance, Color color)
    {
        if (isMultiplier)
        {
            // At z = 250 with distanceBetweenMultipliers = 100 this gives floor(2.5) + 1 = 3,
            // shown as "X3".
            multiplierMarkText.text = "X" + (Mathf.FloorToInt(this.transform.position.z / Player.Instance.distanceBetweenMultipliers) + 1).ToString();
            multiplierMarkText.color = multiplierMarkColor;
            lineRenderer.color = multiplierMarkColor;
            distanceMarkText.color = multiplierMarkColor;
            multiplierTrigger.SetActive(true);
        }
        else
        {
            // Plain markers take the caller's colour; multiplier markers ignore it and use the
            // inspector colour.
            distanceMarkColor = color;
            lineRenderer.color = color;
            distanceMarkText.text = distance.ToString() + "m";
            distanceMarkText.color = color;
        }
    }


}
