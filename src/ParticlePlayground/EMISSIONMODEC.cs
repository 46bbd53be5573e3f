/*
 * Two-value enum; Time is 0, so any default-initialized field holds Time.
 */
namespace ParticlePlayground
{      
	public enum EMISSIONMODEC 
	{
		Time,
		Scripted,
	}
}
