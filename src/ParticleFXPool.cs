/*
 * Particle-effect pool whose behaviour comes entirely from AbstractObjectInstanceManager.
 */
using UnityEngine;

public class ParticleFXPool : AbstractObjectInstanceManager 
{	
}
