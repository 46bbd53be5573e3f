/// <summary>
/// Holds shared string values grouped by region: projectile names, settings keys, a UI key and a
/// tag. The defaults and UI values carry a slash-separated prefix matching their region, such as
/// Defaults/InitialTime or UI/TotalHeatBars, while the projectile and tag values are bare names.
/// Every field is public static but neither const nor readonly, so any code can reassign one and
/// all later readers see the new value. The class only declares these values and reads none of them
/// itself.
/// </summary>
public class ShooterStringConstants
{
    #region PROJECTILE

    public static string TempProjectileKey = "TempProjectile";
    public static string TempProjectileName = "TempBullet";

    #endregion

    #region DEFAULTS

    public static string KeyInitialTime = "Defaults/InitialTime";
    public static string KeyInitialTargetCount = "Defaults/InitialTargetCount";

    public static string KeyOverheatLimit = "Defaults/OverheatLimit";
    public static string KeyCooldownLimit = "Defaults/CooldownLimit";
    public static string KeyCDOver = "Defaults/CooldownOver";
    public static string KeyCDNormal = "Defaults/CooldownNormal";

    public static string KeyFiringAngle = "Defaults/InitialProjectileAngle";
    public static string KeyAgentFiringAngle = "Defaults/AgentFiringAngle";

    public static string KeyDefaultWeaponHeatCost = "Defaults/WeaponHeatCost";

    public static string KeyAgentRotationSpeed = "Defaults/AgentRotationSpeed";
    public static string KeyAgentRotationStopAngle = "Defaults/AgentRotationStopAngle";
    
    public static string KeyDefaultWaitForNoInput = "Defaults/WaitForNoInput";
    public static string KeyPunchDuration = "Defaults/PunchDuration";
    public static string KeyWeakspotInvulnerableDuration = "Defaults/WeakspotInvulnerableDuration";
    public static string KeyRotateBackDelay = "Defaults/RotateBackDelay";
    public static string KeyRotateBackSpeed = "Defaults/RotateBackSpeed";

    public static string KeyVFXDistanceFromTank = "Defaults/VFXDistanceFromTank";
    public static string KeyTankSpinWaitDuration = "Defaults/TankSpinWaitDuration";
    #endregion

    #region UI

    public static string KeyTotalHeatBars = "UI/TotalHeatBars";

    #endregion

    #region TAGS

    public static string TagShooterWeakSpot = "ShooterWeakSpot";

    #endregion
}
