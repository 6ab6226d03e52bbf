// Stands in for the NGUI UI particle add-on's UIParticle: one particle of a UIParticleSystem, with its life time and
// position; subclasses set it up and move it.
using UnityEngine;

public class UIParticle
{
	public UIParticleSystem ParticleSystem;
	public float TimeToLive;
	public Vector3 Pos;

	protected virtual void Setup()
	{
	}

	protected virtual void Activate()
	{
	}

	/// <summary>
	/// value spread by up to variance either way.
	/// </summary>
	protected float Random(float value, float variance)
	{
		return value + variance * UnityEngine.Random.Range(-1f, 1f);
	}
}
