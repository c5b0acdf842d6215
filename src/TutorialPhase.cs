/// <summary>
/// None is -1, so Start at 0 is the default. Phases run to MAX at 18, with TutorialBulletWind3rd at
/// 17 after End at 16. The last five members alias earlier values; for example, Four and
/// Weapon_Unlock both equal 4, so one switch cannot list both.
/// </summary>
public enum TutorialPhase
{
    None = -1,
    Start,
    TutorialShoot,
    TutorialEquipWeapon,
    TutorialHeartbeat,
    TutorialUpgradeWeaponPart,
    TutorialSkill,
    TutorialBattle,
    TutorialSkillSecond,
    TutorialSkillThird,
    TutorialBlackListMode,
    TutorialReMode,
    TutorialBodyArmor,
    TutorialBulletFull,
    TutorialBulletFullSc,
    TutorialBulletFull3rd,
    UI_Enter_Usage,
    End,
    TutorialBulletWind3rd,
    MAX,
    TopupGold = Start,   // first and last phase GlobalMiscData reports as live
    CountryMap = End,
    Four = TutorialUpgradeWeaponPart,
    Weapon_Unlock = TutorialUpgradeWeaponPart,
    Phase8_Finsih = TutorialSkillThird
}
