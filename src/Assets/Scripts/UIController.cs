/*
 * Publishes itself as Instance; ShowPanel activates the panel at an index and sets its alpha to 1.
 */
using System.Collections.Generic;
using UnityEngine;

public class UIController : MonoBehaviour
{
    public static UIController Instance;

    public List<CanvasGroup> UIPanels = new List<CanvasGroup>();

    void Awake()
    {
        Instance = this;
    }

    public void ShowPanel(int index)
    {
        UIPanels[index].gameObject.SetActive(true);
        UIPanels[index].alpha = 1;
    }
}
