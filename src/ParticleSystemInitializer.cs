/*
 * Instantiates a particle prefab loaded from Resources by path and reparents it. The instance
 * methods use ParticleSystemPath and this object. The static methods take the path and source
 * transform from the caller, and one of them also takes the parent.
 */
using UnityEngine;

public class ParticleSystemInitializer : MonoBehaviour 
{
    public string ParticleSystemPath;

    public void CreateParticleSystem()
    {
        var particleSystem = ElletecHelper.InstantiatePrefabFromResources<Transform>(ParticleSystemPath, this.gameObject);
        // Once reparented under the mini-game object, destroying this object no longer destroys
        // the particles.
        particleSystem.parent = MiniGame.Instance.gameObject.transform;
    }

    public void CreateParticleSystem(Transform targetTransform)
    {
        var particleSystem = ElletecHelper.InstantiatePrefabFromResources<Transform>(ParticleSystemPath, this.gameObject);
        Vector3 p = particleSystem.position;
        // Keeps x and z as instantiated but drops the particles to y 0 before reparenting.
        p.y = 0;
        particleSystem.position = p;
        particleSystem.parent = MiniGame.Instance.gameObject.transform;
    }

    /// <summary>
    /// Static, so no ParticleSystemInitializer component is needed to spawn effects.
    /// </summary>
    public static void CreatePartcileSystemAt(string PartcileSystemPath,Transform transform)
    {
        var particleSystem = ElletecHelper.InstantiatePrefabFromResources<Transform>(PartcileSystemPath, transform.gameObject);
        particleSystem.parent = MiniGame.Instance.gameObject.transform;
    }

    public static void CreatePartcileSystemAtWithParent(string PartcileSystemPath, Transform transform, Transform parent)
    {
        var particleSystem = ElletecHelper.InstantiatePrefabFromResources<Transform>(PartcileSystemPath, transform.gameObject);
        // The caller chooses the parent here instead of the mini-game object.
        particleSystem.parent = parent;
    }
}
