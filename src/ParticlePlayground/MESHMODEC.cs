/*
 * Two-value enum; Uv is 0 and is the value of any unassigned field.
 */
namespace ParticlePlayground
{      
    public enum MESHMODEC 
    {
        Uv,
        Vertex,
    }
}
