/*
 * Builds a level section in the scene from prefab chunks. It clones PatternTemplate at the scene
 * root, fills it with clones of AvailablePatterns laid out along local Z, and moves the template's
 * trigger onto the last chunk. Nothing happens until SpawnAutoPattern is called, for instance from
 * the component's context menu in the editor.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class AutoPattern : MonoBehaviour
{
    public Pattern PatternTemplate;

    public List<GameObject> AvailablePatterns;

    public bool ExactList = false;
    public bool RepeatPattern = false;
    public int PatternsToSpawn = 5;
    public float DistanceBetweenPatterns = 50;
    public string PatternName = "Auto Pattern";

    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }

    /// <summary>
    /// ExactList places every entry once, in list order; otherwise PatternsToSpawn chunks are drawn
    /// at random. With DistanceBetweenPatterns 50 and 5 chunks, they sit at z 0, 50, 100, 150 and
    /// 200, and the trigger ends at z 200.
    /// </summary>
    [ContextMenu("Generate Auto Pattern")]
    public void SpawnAutoPattern()
    {
        if (AvailablePatterns.Count == 0)
        {
            Debug.LogError("No pattern to spawn in list : ");
            return;
        }

        Pattern P = Instantiate(PatternTemplate, null);
        P.gameObject.SetActive(true);
        P.name = "(Clone) " + PatternName + " ";

        if (ExactList)
        {
            for (int i = 0; i < AvailablePatterns.Count; i++)
            {
                GameObject G = Instantiate(AvailablePatterns[i], P.transform);
                G.SetActive(true);
                G.transform.localPosition = new Vector3(0, 0, DistanceBetweenPatterns * i);

                P.trigger.transform.localPosition = new Vector3(0, 0, DistanceBetweenPatterns * (AvailablePatterns.Count -1));
            }
        }
        else
        {
            // The int overload of Random.Range excludes its maximum, so the index stays inside the
            // list. With RepeatPattern set, this single pick is reused for every chunk.
            GameObject lastSpawned = AvailablePatterns[UnityEngine.Random.Range(0, AvailablePatterns.Count)];
            for (int i = 0; i < PatternsToSpawn; i++)
            {
                if (!RepeatPattern)
                {
                    lastSpawned = AvailablePatterns[UnityEngine.Random.Range(0, AvailablePatterns.Count)];
                }

                GameObject G = Instantiate(lastSpawned, P.transform);
                G.SetActive(true);
                G.transform.localPosition = new Vector3(0, 0, DistanceBetweenPatterns * i);

                P.trigger.transform.localPosition = new Vector3(0, 0, DistanceBetweenPatterns * (PatternsToSpawn-1));
            }
        }

    }
}
