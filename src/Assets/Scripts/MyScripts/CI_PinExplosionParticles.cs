/*
 * Shop item that, when applied, stores its explosion index in a static field shared by all
 * instances.
 */
using UnityEngine;

public class CI_PinExplosionParticles : CustomItem
{
    public int ExplosionIndex = 0;
    public static int PinExplosionIndex = 0;

    public override void ApplyCustomItem()
    {
        PinExplosionIndex = ExplosionIndex;
    }
}
