/*
 * Two-value enum; Local is 0, so default-initialized fields start as Local.
 */
namespace ParticlePlayground
{      
    public enum SOURCESCATTERSPACEC 
    {
        Local,
        Global,
    }
}
