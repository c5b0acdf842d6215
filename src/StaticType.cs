/// <summary>
/// Keys numbered consecutively from K at 1 to DaliTaskMode at 28, so 0 names no member; for
/// example, StoicMax is 16 and DamageLimit is 22. Reordering members shifts every later number.
/// </summary>
public enum StaticType
{
    K = 1,
    WeaponPowerGrow,
    EnergyRecoveryTime,
    EnergyMax,
    PassLevelEnergy,
    RepeatPassLevelEnergy,
    RepeatPassLevelAwardRate,
    BountyModeEnergy,
    BountyModeAwardRate,
    WatchAdFrequency,
    GoldProductRate,
    BaseAwardGold,
    BaseAmplitudePower,
    DefualtSensitivity,
    CameraMultiplyingParam,
    StoicMax,
    StoicTime,
    StoicCDTime,
    CameraMoveExponential,
    OneEp,
    FullEp,
    DamageLimit,
    RewardMode,
    BlackList,
    GoldAccelerate,
    EnegyAccelerate,
    EnegyVipMax,
    DaliTaskMode
}
