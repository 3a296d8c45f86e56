/*
 * A serializable holder of two textures, PinColor and PinStripeColor, used to theme pins.
 */
using UnityEngine;

[System.Serializable]
public class LevelTheme
{
    public Texture PinColor;
    public Texture PinStripeColor;
}
