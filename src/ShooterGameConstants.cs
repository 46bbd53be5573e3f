/*
 * Lazily provides one shared ShooterGameConstants object. The first read of Instance loads it by
 * name from Resources, or creates a blank in-memory instance if none is found, and caches it.
 */
using UnityEngine;

public class ShooterGameConstants : AbstractGameConstants
{
    private const string AssetLocation = "Shooter/Resources";
    private const string ObjectName = "ShooterGameConstants";
    private static ShooterGameConstants _instance;

    public static ShooterGameConstants Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = Resources.Load(ObjectName, typeof(ShooterGameConstants)) as ShooterGameConstants;

                if (_instance == null)
                {
                    _instance = ScriptableObject.CreateInstance<ShooterGameConstants>();
                }
            }

            return _instance;
        }
    }
}
