/*
 * Central singleton for gameplay feedback: pooled and one-off text popups, particle bursts, screen
 * flashes, a camera zoom and the fire state of the combo slider. Almost every effect is a
 * LeanTween scale or value tween; each call first cancels tweens on its target so a repeat
 * restarts the effect rather than stacking. Strike, mayhem, missed-pin and fire popups are single
 * reused objects that start a FollowGameObject when they appear and stop it when they start
 * shrinking. The OnFire flag set by SetFire reroutes strike popups to the fire text. Several
 * methods depend on Player.Instance and GameManager.Instance.
 */
using System.Collections.Generic;
using UnityEngine;
using TMPro;
using UnityEngine.UI;

#pragma warning disable IDE1006

public class FeedbackManager : MonoBehaviour
{
    public static FeedbackManager Instance;

    public ParticleSystem smokeParticles;
    public ParticleSystem explosionParticles;

    public Image bombFlash;
    public Text timeBonusText;
    public List<TextMeshPro> scoreFeedbackTexts = new List<TextMeshPro>();

    private bool scoreFeedbackIsPlaying = false;
    private int scoreChain = 0;
    private int scorePlayedNumber;

    public RectTransform SlowMoVignette;

    private void Awake()
    {
        Instance = this;
    }

    // Start is called before the first frame update
    void Start()
    {
        // Runs over every pooled text entry present at start; clones added later by
        // PlayFeedbackText skip this.
        foreach (TextMeshPro text in scoreFeedbackTexts)
        {
            text.useGUILayout = true;
        }
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    /// <summary>
    /// Shows a popup from the pool. Only pos, size, forwardStartingOffset, animDuration,
    /// sentenceToDisplay, color and parent affect the result.
    /// </summary>
    public void PlayFeedbackText(Vector3 pos, float size, float forwardStartingOffset, float verticalStartingOffset, float verticalAnimOffset, float animDuration, string sentenceToDisplay, Color color, Transform parent = null)
    {
        TextMeshPro text = new TextMeshPro();
        

        // An entry counts as free when LeanTween reports no tween on its object; the first free
        // one is reused.
        foreach (TextMeshPro txt in scoreFeedbackTexts)
        {
            if (!LeanTween.isTweening(txt.gameObject))
            {
                text = txt;
                break;
            }
        }
        if (text == null)
        {
            // Grows the pool by cloning the first entry, so the list must never be empty.
            text = Instantiate(scoreFeedbackTexts[0]);
            ResetObject(text);
            scoreFeedbackTexts.Add(text);


        }
       
        
        //AFFICHAGE 2D
        text.text = sentenceToDisplay;

        Vector3 textPosition = pos;
        textPosition.z += forwardStartingOffset;
        text.transform.position = textPosition;

       


        Color textColor = color;
        // Alpha is forced to 1 whatever the caller passed, so the popup always appears opaque.
        textColor.a = 1;

        text.transform.localEulerAngles = new Vector3(15, 0, Random.Range (-12f,+12f));
        text.color = textColor;
        text.fontSize = size;
        text.transform.localScale = Vector3.zero;

        // Pops to full size in 0.1 s, then shrinks from 0.25 s over 0.5 s. Ignoring time scale
        // keeps it moving during slow motion.
        LeanTween.scale(text.gameObject, Vector3.one, 0.1f).setEaseInCubic().setEaseOutBack().setIgnoreTimeScale(true);
        LeanTween.scale(text.gameObject, Vector3.zero, 0.5f).setDelay(0.25f).setEaseInBack().setIgnoreTimeScale(true);
        if (parent != null)
            text.transform.parent = parent;
        // After animDuration * 5 (0.3 gives 1.5 s) ResetObject whitens the text and cancels its
        // tweens, freeing the entry.
        LeanTween.delayedCall(text.gameObject, animDuration * 5, ResetObject).setOnCompleteParam(text).setIgnoreTimeScale(true);
        scorePlayedNumber++;
    }

    /// <summary>
    /// Bug des 9999999 string en cours d'affichage
    /// </summary>
    public void DisableFeedbackTexts()
    {
        // Turns off the text components without touching their tweens; nothing in this class turns
        // them back on.
        foreach (TextMeshPro text in scoreFeedbackTexts)
        {
            if (text != null)
            {
                text.enabled = false;
            }
        }
    }

    public void PlayBonusTimeFeedback(float timeValue)
    {
        timeBonusText.text = "+ " + timeValue + " sec!";

        // Cancelling first lets a second bonus restart the pop from zero instead of fighting the
        // earlier tweens.
        LeanTween.cancel(timeBonusText.gameObject);
        timeBonusText.transform.localScale = Vector3.zero;
        // Grows to 1.25 over 0.5 s and shrinks after a 2 s hold; unlike the score texts these
        // tweens follow time scale.
        LeanTween.scale(timeBonusText.gameObject, Vector3.one * 1.25f, 0.5f).setEaseInCubic();
        LeanTween.scale(timeBonusText.gameObject, Vector3.zero, 0.2f).setEaseInCubic().setDelay(2f);
    }

    private void StopPlayBonusTimeFeedback()
    {

    }

    public void PlaySmokeParticles (Vector3 pos, Vector3 orientation)       //Position du joueur + axe de la bombe
    {
    }

    public void PlayExplosionParticles(Vector3 pos)
    {
        Vector3 pos2 = pos;//particules apparaissent en position de laballe

        // The burst is placed 1.5 units ahead of the given point along z.
        pos2.z += 1.5f;
        explosionParticles.transform.position = pos2;

        explosionParticles.Play();
    }
        
    /// <summary>
    /// Takes object because LeanTween passes the setOnCompleteParam value untyped.
    /// </summary>
    private void ResetObject(object obj)
    {
        TextMeshPro text = obj as TextMeshPro;
        text.color = Color.white;
        LeanTween.cancel(text.gameObject);
    }

    #region flash

    /// <summary>
    /// Id of the running flash tween, kept so a new flash can cancel the old one before both write
    /// the same alpha.
    /// </summary>
    private int ltflash;

    public void PlayFlash()
    {
        LeanTween.cancel(ltflash);
        // Alpha rises 0 to 1 over 0.1 s, then one ping-pong loop brings it back to 0.
        ltflash = LeanTween.value(gameObject, UpdateBombFlash, 0, 1, .1f).setLoopPingPong(1).setIgnoreTimeScale(true).id;
    }
    public void PlayFlashInstant()
    {
        LeanTween.cancel(ltflash);
        // Starts at alpha 0.175 and fades to 0 in 0.15 s, with no rise.
        ltflash = LeanTween.value(gameObject, UpdateBombFlash, .35f / 2, 0f, .15f).setIgnoreTimeScale(true).id;
    }

    private void UpdateBombFlash(float color)
    {
        bombFlash.color = new Color(1, 1, 1, color);
    }

    #endregion

    #region Animations

    private TextMesh textToScale;
    private int ltfireScale = -1;

    private void ScaleText(float value)
    {
        textToScale.gameObject.transform.localScale = new Vector3(value, value, 1f);
    }

    private TextMesh textToUpdateColor;
    private Color startBlinkingColor;
    private SpriteRenderer plateformRenderer;

    /// <summary>
    /// Changes only the alpha, leaving the text's current RGB.
    /// </summary>
    private void UpdateColor(float alpha)
    {
        if (textToUpdateColor != null)
        {
            textToUpdateColor.color = new Color(textToUpdateColor.color.r, textToUpdateColor.color.g, textToUpdateColor.color.b, alpha);
        }
    }

    /// <summary>
    /// Remembers the original colour, then toggles between it and white every 0.2 s.
    /// </summary>
    public void BeginBlink(SpriteRenderer sr)
    {
        startBlinkingColor = sr.color;
        plateformRenderer = sr;
        Invoke("Blink", 0.2f);
    }
    
    private void Blink()
    {
        if (plateformRenderer.color == Color.white)
        {
            plateformRenderer.color = startBlinkingColor;
        }
        else
        {
            plateformRenderer.color = Color.white;
        }
        // Blink reschedules itself, so the toggling continues; nothing in this class cancels it.
        Invoke("Blink", 0.2f);
    }
    #endregion

    public GameObject StrikeFeedbackGO;
    public Text StrikeFeedbackText;

    public ParticleSystem leftFogFireworks;
    public ParticleSystem rightFogFireworks;
    public ParticleSystem leftMultiplierFireworks;
    public ParticleSystem rightMultiplierFireworks;

    public GameObject cam;                              //Reference a la caméra

    public FollowGameObject StrikeFollowPlayer;

    /// <summary>
    /// Version Feu d'artifice =)
    /// </summary>
    /// <param name="pos"></param>
    public void PlayFogFireworks(Vector3 pos)
    {
        // Fog fireworks sit at fixed x = -5 and 5, on y = 0, 20 units ahead of pos.
        Vector3 tempPos = pos;
        tempPos.x = -5;
        tempPos.y = 0;
        tempPos.z += 20f;

        leftFogFireworks.transform.position = tempPos;
        tempPos.x = 5;
        rightFogFireworks.transform.position = tempPos;

        leftFogFireworks.Play();
        rightFogFireworks.Play();
    }

    public void PlayMultiplierFireworks(Vector3 pos)
    {
        // Same layout as the fog fireworks but keeps pos.y and uses a 10-unit lead.
        Vector3 tempPos = pos;
        tempPos.x = -5;
        tempPos.z += 10f;

        leftMultiplierFireworks.transform.position = tempPos;
        tempPos.x = 5;
        rightMultiplierFireworks.transform.position = tempPos;

        leftMultiplierFireworks.Play();
        rightMultiplierFireworks.Play();
    }

    public void PlayTimeBonusText(Vector3 pos, float size, float forwardStartingOffset, float verticalStartingOffset, float verticalAnimOffset, float animDuration, string sentenceToDisplay)
    {
    }

    public void Screenshake()
    {
    }

    public void ZoomEffect()
    {
        // The camera snaps to the origin, moves to z = -5 over 0.2 s and back over another 0.2 s.
        cam.transform.position = new Vector3(0, 0, 0);
        LeanTween.moveZ(cam, -5, 0.2f).setEaseInOutCubic().setLoopPingPong(1);
    }

    public void ShowStrikeFeedback(Vector3 p)
    {
        // -1 marks no score, so only "STRIKE!" is shown.
        ShowStrikeFeedback(p, -1);
    }

    public void ShowStrikeFeedback(Vector3 p, int score)
    {
        if (score > 0)
        {
            // A positive score adds a second, larger rich-text line with a dollar sign.
            StrikeFeedbackText.text = "STRIKE!\n<size=250>" + score.ToString() + "$</size>";
        }
        else
        {
            StrikeFeedbackText.text = "STRIKE!";
        }
        // While on fire the strike text goes to the fire popup, 3 units above p, and the regular
        // strike popup is skipped.
        if (OnFire)
        {
            Show3DFireTextFeedback(StrikeFeedbackText.text, p + Vector3.up * 3, Color.white);
            return;
        }

        LeanTween.cancel(StrikeFeedbackGO);
        StrikeFeedbackGO.transform.localScale = Vector3.zero;
        Vector3 tempPos = p + new Vector3(0, 1, -10);
        StrikeFeedbackGO.transform.localEulerAngles = new Vector3(0, 0, Random.Range(-7.5f,7.5f));
        tempPos.x = Mathf.Clamp(tempPos.x, -2f, 2f);
        if (StrikeFollowPlayer != null)
        {
            StrikeFollowPlayer.StartFollow();
        }
        

        LeanTween.cancel(StrikeFeedbackGO);
        // Pops in over 0.25 s and shrinks after 0.5 s; following stops as the shrink starts.
        LeanTween.scale(StrikeFeedbackGO, Vector3.one, .25f).setEase(LeanTweenType.easeOutBack);
        LeanTween.scale(StrikeFeedbackGO, Vector3.zero, .5f).setDelay(.5f).setEase(LeanTweenType.easeInBack).setOnStart(stopStrikeFollow);
    }
    private void stopStrikeFollow()
    {
        if (StrikeFollowPlayer != null)
        {
            StrikeFollowPlayer.StopFollow();
        }
    }

    public GameObject MayhemFeedbackGO;
    public Text TextFeedback;
    public FollowGameObject MayhemFollowPlayer;
    public void ShowMayhemFeedback (Vector3 p)
    {
        TextFeedback.text = "MAYHEM!";
        TextFeedback.color = Color.white;
        LeanTween.cancel(MayhemFeedbackGO);
        MayhemFeedbackGO.transform.localScale = Vector3.zero;
        Vector3 tempPos = p + new Vector3(0, 3, 0);
        // Roll tracks lateral position: p.x = 2 gives 2 / 5 * 25 = 10 degrees.
        MayhemFeedbackGO.transform.localEulerAngles = new Vector3(0, 0, p.x / 5 * 25);
        tempPos.x = Mathf.Clamp(tempPos.x, -1f, 1f);
        MayhemFeedbackGO.transform.position = tempPos;
        MayhemFollowPlayer.StartFollow();

        LeanTween.cancel(MayhemFeedbackGO);
        LeanTween.scale(MayhemFeedbackGO, Vector3.one, .25f).setEase(LeanTweenType.easeOutBack);
        LeanTween.scale(MayhemFeedbackGO, Vector3.zero, .5f).setDelay(.5f).setEase(LeanTweenType.easeInBack).setOnStart(stopMayhemFollow);

    }
    public void Show3DTMPFeedback (string txt, Vector3 p, float duration)
    {
        // Each call creates a new unparented copy of TMPFeedback, destroyed once its shrink
        // completes.
        TMPro.TextMeshPro txtmp = Instantiate(TMPFeedback, null);
        txtmp.text = txt;
        txtmp.transform.localScale = Vector3.zero;
        Vector3 tempPos = p;
        // Random jitter of up to 1 unit sideways and up to 1 unit upward keeps stacked popups
        // apart.
        tempPos.x += Random.Range(-1f, 1f);
        tempPos.y += Random.Range(0f, 1f);
        txtmp.transform.localEulerAngles = new Vector3(0, 0, Random.Range(-7.5f, 7.5f));
        txtmp.transform.position = tempPos;

        LeanTween.cancel(txtmp.gameObject);
        LeanTween.scale(txtmp.gameObject, Vector3.one, .15f).setEase(LeanTweenType.easeOutBack);
        // duration is the hold time before the 0.5 s shrink.
        LeanTween.scale(txtmp.gameObject, Vector3.zero, .5f).setDelay(duration).setEase(LeanTweenType.easeInBack).setOnComplete(() => Destroy(txtmp.gameObject));
    }
    public TMPro.TextMeshPro TMPFeedback;
    public void Show3DTextFeedback (string txt, Vector3 p, Color c)
    {
        Show3DTextFeedback(txt, p, c, .5f);
    }

    public void Show3DTextFeedback(string txt, Vector3 p, Color c, float duration)
    {
        // Clones the UI text under the same parent as the template, so it renders on the same
        // canvas.
        UnityEngine.UI.Text fx = Instantiate(TextFeedback, TextFeedback.transform.parent);
        fx.text = txt;
        fx.color = c;
        fx.transform.localScale = Vector3.zero;
        Vector3 tempPos = p;
        tempPos.x += Random.Range(-1f, 1f);
        tempPos.y += Random.Range(0f, 1f);
        fx.transform.localEulerAngles = new Vector3(0, 0, Random.Range(-7.5f, 7.5f));
        fx.transform.position = tempPos;

        LeanTween.cancel(fx.gameObject);
        LeanTween.scale(fx.gameObject, Vector3.one, .15f).setEase(LeanTweenType.easeOutBack);
        LeanTween.scale(fx.gameObject, Vector3.zero, .5f).setDelay(duration).setEase(LeanTweenType.easeInBack).setOnStart(stopMayhemFollow);
        // Alpha fade and shrink share the delay and length; the clone is destroyed when the fade
        // completes.
        LeanTween.alpha(fx.gameObject, 0f, .5f).setDelay(duration).setEase(LeanTweenType.easeInBack).setOnStart(stopMayhemFollow).setOnComplete(() => Destroy(fx.gameObject));
    }

    private void stopMayhemFollow()
    {
        if (MayhemFollowPlayer != null)
        {
            MayhemFollowPlayer.StopFollow();
        }
    }
    public GameObject FireTextFeedbackGO;
    public Text FireTextFeedback;
    public FollowGameObject FireTextFollowPlayer;
    public void Show3DFireTextFeedback(string txt, Vector3 p, Color c)
    {
        Show3DFireTextFeedback(txt, p, c, 1);
    }
    public void Show3DFireTextFeedback(string txt, Vector3 p, Color c, float duration)
    {
        FireTextFeedback.text = txt;
        LeanTween.cancel(FireTextFeedbackGO);
        FireTextFeedbackGO.transform.localScale = Vector3.zero;
        Vector3 tempPos = p + new Vector3(0,0,-2);
        FireTextFeedbackGO.transform.localEulerAngles = new Vector3(0, 0, Random.Range(-7.5f, 7.5f));
        FireTextFeedbackGO.transform.position = tempPos;
        // The whole rotation is copied from the player, so the popup faces the way the player
        // does.
        FireTextFeedbackGO.transform.rotation = Player.Instance.transform.rotation;

        ltfireScale = LeanTween.scale(FireTextFeedbackGO, Vector3.one, .25f).setEase(LeanTweenType.easeOutBack).id;
        ltfireScale = LeanTween.scale(FireTextFeedbackGO, Vector3.zero, .5f).setDelay(duration).setEase(LeanTweenType.easeInBack).setOnStart(stopFireTextFollow).id;

    }
    private void stopFireTextFollow()
    {
        if (FireTextFollowPlayer != null)
        {
            FireTextFollowPlayer.StopFollow();
        }
    }

    public GameObject MissedPinFeedbackGO;
    public FollowGameObject MissedPinFollowPlayer;
    public void ShowMissedPinFeedback(Vector3 p)
    {
        Debug.Log("missed pin feedback : " + p.ToString());
        LeanTween.cancel(MissedPinFeedbackGO);
        MissedPinFeedbackGO.transform.localScale = Vector3.zero;
        Vector3 tempPos = p;
        // Same roll rule as the mayhem popup; height is fixed at 2 and x is clamped to ±1.
        MissedPinFeedbackGO.transform.localEulerAngles = new Vector3(0, 0, p.x/5*25);
        tempPos.x = Mathf.Clamp(tempPos.x, -1, 1);
        tempPos.y = 2;
        tempPos.z = p.z;
        MissedPinFeedbackGO.transform.position = tempPos;
        if (MissedPinFollowPlayer != null)
        {
            MissedPinFollowPlayer.StartFollow();
        }


        LeanTween.cancel(MissedPinFeedbackGO);
        LeanTween.scale(MissedPinFeedbackGO, Vector3.one, .25f).setEase(LeanTweenType.easeOutBack);
        LeanTween.scale(MissedPinFeedbackGO, Vector3.zero, .5f).setDelay(.5f).setEase(LeanTweenType.easeInBack).setOnStart(stopMissedFollow);
    }
    private void stopMissedFollow() {
        if (MissedPinFollowPlayer != null)
        {
            MissedPinFollowPlayer.StopFollow();
        }
    }

    public Text ComboFeedback3D;
    int lastCombo;

    public Gradient ComboFeedbackColor;

    public void UpdateComboFeedback(int combo)
    {

    }
    public int ComboColors = 50;
    private int ltfire = -1;
    public void HideComboFeedback(ComboRating cr, bool impact)
    {
    }

    public Slider ComboSlider;
    public ParticleSystem SliderFireParticles;
    public Outline SliderFireOutline;
    private bool OnFire;

    /// <summary>
    /// Returns early when the state is unchanged, so repeat calls do not restart particles or the
    /// drain.
    /// </summary>
    public void SetFire(bool state)
    {
        if (OnFire == state)
            return;

        OnFire = state;

        if (state)
        {
            if (SliderFireOutline != null)
            {
                SliderFireOutline.effectColor = Color.white;
            }

            if (SliderFireParticles != null)
            {
                SliderFireParticles.Play();
            }

            LeanTween.cancel(ltfire);
            if (ComboSlider != null)
            {
                // The slider drains from its maximum to 0 over GameManager.Instance.FireDuration.
                ltfire = LeanTween.value(gameObject, updateFireSliderValue, ComboSlider.maxValue, 0, GameManager.Instance.FireDuration).id;
            }

        }
        else
        {
            if (SliderFireOutline != null)
            {
                SliderFireOutline.effectColor = Color.black;
            }
            if (SliderFireParticles != null)
            {
                SliderFireParticles.Stop();
            }
            // Turning fire off stops the drain, leaving the slider at its last value.
            LeanTween.cancel(ltfire);
        }
    }
    private void updateFireSliderValue (float f)
    {
        ComboSlider.value = f;
    }
    public List<ParticleSystem> PinExplosionParticles = new List<ParticleSystem>();
    public void PlayPinExplosionParticles(Vector3 pos)
    {
        // The selected index is clamped into range: 5 with three entries picks index 2. An empty
        // list makes this lookup throw, even when CaptureManager replaces the choice next.
        ParticleSystem particles = PinExplosionParticles[Mathf.Clamp(CI_PinExplosionParticles.PinExplosionIndex, 0, PinExplosionParticles.Count - 1)];
        if (CaptureManager.Instance != null)
        {
            particles = CaptureManager.Instance.pinExplosionParticles;
        }
        particles.transform.position = pos;
        particles.Emit(120);
    }

    public ParticleSystem ObstacleDestroyedFX;
    public void PlayObstacleDestroyedParticles(Vector3 pos, MeshRenderer obstacleMesh)
    {
        if (ObstacleDestroyedFX == null)
        {
            return;
        }
        // Shape modules write through to the particle system, so setting the mesh renderer here
        // makes the burst emit from the obstacle's shape.
        ParticleSystem.ShapeModule parSM = ObstacleDestroyedFX.shape;
        parSM.meshRenderer = obstacleMesh;
        ObstacleDestroyedFX.transform.position = pos;
        ObstacleDestroyedFX.Play();
    }
}
