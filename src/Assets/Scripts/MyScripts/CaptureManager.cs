/*
 * Singleton that switches the scene to a fixed look. InitializeCaptureTheme applies captureTheme
 * through LevelManager, sets the ball's texture or color, turns on captureTrail and can hide the
 * UI.
 */
using UnityEngine;

public class CaptureManager : MonoBehaviour
{
    public static CaptureManager Instance;

    public LevelTheme captureTheme;

    public Texture captureBallTexture;
    public Color captureBallColor;

    public GameObject captureTrail;

    public ParticleSystem pinExplosionParticles;

    public bool disableUi = false;
    public bool disableScoreTexts = false;

    public float overrideCurrentSpawnZ = 150;
    
    void Awake()
    {
        Instance = this;
    }

    // Use this for initialization
    void Start()
    {
    }

    public void InitializeCaptureTheme()
    {
        LevelManager.Instance.ApplyTheme(captureTheme);

        if (captureBallTexture != null)
        {
            Player.Instance.ballRenderer.material.mainTexture = captureBallTexture;
            Player.Instance.ballRenderer.material.color = Color.white;
        }
        else
        {
            Player.Instance.ballRenderer.material.color = captureBallColor;
            Player.Instance.ballRenderer.material.mainTexture = null;
        }

        captureTrail.SetActive(true);

        if(disableUi)
        {
            DisableUI();
        }
    }

    public void DisableUI()
    {
        foreach(CanvasGroup CG in UIController.Instance.UIPanels)
        {
            // Alpha zero only hides each panel; the CanvasGroup's interactable and raycast
            // settings stay as they were.
            CG.alpha = 0;
        }
    }
}
