/// <summary>
/// Shared enumerations: keys into saved player data, skill identities, sound effects, localized
/// text and view names. Some integer values are relied on: UpgradeItem treats the level keys 8 to
/// 17 as equippable skills and maps each key to a skill by dropping "Level" from its name.
/// SoundManager walks the sound ids from 1 up to max.
/// </summary>
public enum Eu_PlayerData
{
    None = -1,
    CurrentGameState = 0,
    PalyerCoin = 1,
    EquipSkill1 = 2,
    EquipSkill2 = 3,
    EquipSkill3 = 4,
    EquipSkill4 = 5,
    EquipSkill5 = 6,
    /// <summary>
    /// ArrowLevel is 7, below the 8 to 17 range, so UpgradeItem skips the unlock check and the
    /// equip marker for it.
    /// </summary>
    ArrowLevel = 7,
    FireLevel = 8,
    LaserLevel = 9,
    FastShootLevel = 10,
    TracerLevel = 11,
    ShuRiKenLevel = 12,
    RockSpineLevel = 13,
    ForceSweepLevel = 14,
    BladeStomeLevel = 15,
    SlowDownLevel = 16,
    ArcaneWallLevel = 17,
    TrueGameState = 18,
    MusicVolume = 19,
    SoundEffVolume = 20,
    Language = 21,
    NOAD = 22,
    Difficulty = 23
}

public enum Eu_PlayerDataString
{
    EnemySpawnList = 0
}

public enum Eu_SkillFireType
{
    Appoint = 0,
    Immediate = 1
}

/// <summary>
/// Each name from Arrow to ArcaneWall must match a level key without "Level". Only values 1 to 10
/// can be dragged from UpgradeItem.
/// </summary>
public enum Eu_SkillName
{
    None = -1,
    Arrow = 0,
    Fire = 1,
    Laser = 2,
    FastShoot = 3,
    Tracer = 4,
    ShuRiKen = 5,
    RockSpine = 6,
    ForceSweep = 7,
    BladeStome = 8,
    SlowDown = 9,
    ArcaneWall = 10,
    WallHP = 11,
    CanEquipSkill = 12
}

/// <summary>
/// min and max are sentinels: CheckEnum builds entries only for values 1 to 22, so a new sound must
/// go before max.
/// </summary>
public enum Eu_SoundEff
{
    min = 0,
    UI_GameStart = 1,
    UI_Toggle = 2,
    UI_Upgrade = 3,
    UI_IconClick = 4,
    UI_GridHightLight = 5,
    UI_Equip = 6,
    UI_UnLoad = 7,
    HitArrow = 8,
    HitTracker = 9,
    ShootArrow = 10,
    ShootLaser = 11,
    ShootFire = 12,
    ShootTracker = 13,
    ShootSuRiKen = 14,
    ShootSlownDown = 15,
    ShootRockSpine = 16,
    ShootArcaneWall = 17,
    ShootForceSweep = 18,
    ShootBladeStome = 19,
    Win = 20,
    Fail = 21,
    Wall = 22,
    max = 23
}

public enum Eu_Text
{
    Damage = 0,
    NormalAttackDamage = 1,
    Duration = 2,
    AttackSpeed = 3,
    NumberOfBullets = 4,
    Range = 5,
    DecelerationEffect = 6,
    WallHP = 7,
    StartGameWithSkill = 8,
    Stage = 9,
    CreditTittle = 10,
    Programme = 11,
    Art = 12,
    Music = 13,
    NetworkTips = 14,
    NoADTips = 15,
    GetCoinTips = 16,
    RemoveAd = 17,
    RemoveAdReward = 18,
    Buy = 19,
    Cancel = 20,
    Difficulty = 21,
    Easy = 22,
    Normal = 23
}

public enum Eu_GameState
{
    Study = 0
}

public enum Eu_ViewName
{
    MainView = 0,
    MenuView = 1,
    StateFinalView = 2,
    CfgView = 3
}
