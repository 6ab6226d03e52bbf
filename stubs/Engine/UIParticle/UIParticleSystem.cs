// Stands in for the NGUI UI particle add-on's UIParticleSystem: the emitter settings a particle reads in Setup.
public class UIParticleSystem
{
	public float StartRadius;
	public float StartRadiusVariance;
	public float FinishRadius;
	public float FinishRadiusVariance;
	public float Angle;
	public float AngleVariance;
	public float RotatePerSecond;
	public float RotatePerSecondVariance;
}
