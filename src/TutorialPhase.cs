public enum TutorialPhase
{
    /// <summary>
    /// None is -1, so Start is 0 and default(TutorialPhase) is Start, not None; End is 16.
    /// </summary>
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
    End
}
