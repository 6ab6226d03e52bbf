/*
 * Moves a UI particle around the origin: Setup draws radius, angle and spin from the owning
 * system's values and variances, then each Activate advances them by frame time and rewrites Pos.
 */
using UnityEngine;


public class UIRadiusParticle : UIParticle
{
    public float Angle;
    public float RadiansPerSecond;
    public float Radius;
    public float DeltaRadius;


    protected override void Setup()
    {
        base.Setup();
        UIParticleSystem ps = ParticleSystem;
        Radius = Random(ps.StartRadius, ps.StartRadiusVariance);
        // A finish radius of -1 keeps the radius fixed; otherwise the change is spread over
        // TimeToLive, so 10 to 50 over 2 seconds gives 20 per second.
        if (Mathf.Approximately(ps.FinishRadius, -1.0f))
        {
            DeltaRadius = 0.0f;
        }
        else
        {
            DeltaRadius = (Random(ps.FinishRadius, ps.FinishRadiusVariance) - Radius) / TimeToLive;
        }
        Angle = Random(ps.Angle, ps.AngleVariance) * Mathf.PI / 180;
        // Stored in radians per second, converted the same way as Angle, so Activate can add it
        // straight to Angle.
        RadiansPerSecond = Random(ps.RotatePerSecond, ps.RotatePerSecondVariance) * Mathf.PI / 180;
    }
    protected override void Activate()
    {
        base.Activate();
        Angle += RadiansPerSecond * Time.deltaTime;
        Radius += DeltaRadius * Time.deltaTime;
        // Negating both terms puts angle zero on the negative x side.
        Pos.x = -Mathf.Cos(Angle) * Radius;
        Pos.y = -Mathf.Sin(Angle) * Radius;
    }
}
