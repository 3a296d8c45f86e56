/*
 * Cycles colors from a gradient without end, starting in Start. A LeanTween value runs 0 to 1 over
 * FadeDuration, and each step pushes the gradient color to whichever targets are assigned.
 */
using UnityEngine;
using UnityEngine.UI;

public class ColorTintFade : MonoBehaviour
{
    public Gradient FadeColors;
    public float FadeDuration = .5f;

    public Material MaterialColor;
    public Image ImageColor;
    public SpriteRenderer RendererColor;
    public TextMesh TextColor;
    public Text UIText;

    public bool PingPong = true;

    Color start, end;

    Vector2 currentoffset;

    // Use this for initialization
    void Start()
    {
        FadeToNextColor();
    }

    public void FadeToNextColor()
    {
        if(PingPong)
        {
            // Ping-pong runs back from 1 to 0, while the clamp loop jumps back to 0 and repeats;
            // -1 makes either loop endless.
            LeanTween.value(gameObject, updateColor, 0, 1, FadeDuration).setLoopPingPong(-1);
        }
        else
        {
            LeanTween.value(gameObject, updateColor, 0, 1, FadeDuration).setLoopClamp(-1);
        }
    }

    public void updateColor(float t)
    {
        Color C = FadeColors.Evaluate(t);

        if(ImageColor != null)
        {
            ImageColor.color = C;
        }

        if(MaterialColor != null)
        {
            // Changing this Material changes every renderer that uses it.
            MaterialColor.color = C;
        }

        if(RendererColor != null)
        {
            RendererColor.color = C;
        }

        if(TextColor != null)
        {
            TextColor.color = C;
        }

        if(UIText != null)
        {
            UIText.color = C;
        }
    }
}
