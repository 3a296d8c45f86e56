/*
 * Shop item that gives the player's ball either a texture with a white tint, so the texture shows
 * unaltered, or a plain color with the texture cleared.
 */
using UnityEngine;

public class CI_BallColorOrTexture : CustomItem
{
    public Color BallColor;
    public Texture BallTexture;

    public override void ApplyCustomItem()
    {
        if(BallTexture != null)
        {
            Player.Instance.ballRenderer.material.mainTexture = BallTexture;
            Player.Instance.ballRenderer.material.color = Color.white;
        }
        else
        {
            Player.Instance.ballRenderer.material.color = BallColor;
            Player.Instance.ballRenderer.material.mainTexture = null;
        }
    }
}
