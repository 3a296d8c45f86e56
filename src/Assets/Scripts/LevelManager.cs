/*
 * Publishes itself as Instance, stores the current level, and applies a theme by passing it to
 * every active Pattern in the scene.
 */
using UnityEngine;

public class LevelManager : MonoBehaviour
{
    public static LevelManager Instance;

    public int CurrentLevel;

    void Awake()
    {
        Instance = this;
    }

    public void ApplyTheme(LevelTheme theme)
    {
        foreach (Pattern pattern in FindObjectsOfType<Pattern>())
        {
            pattern.SetTheme(theme);
        }
    }
}
