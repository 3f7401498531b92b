/*
 * Declares the enumerations for boss parts, cat food, time of day, mission and reward kinds, enemy
 * paths and types, game modes, items, menus, tutorial stages, weapons and related UI and network
 * states. None of them carries logic, and most members take implicit values from zero upward. A
 * few set explicit numbers, including large values on members such as None or All.
 */
using UnityEngine;



#region Some Enum Setting
public enum BossPart
{
    MachineGun,
    Missile
};
public enum CatFood
{
	Cookie,
	Can,
	Salmon
};
public enum DayTime
{
	Day,
	Dusk,
    Night
}
/// <summary>
/// Members number from 0 in declaration order, so inserting one shifts the integer of every member
/// after it.
/// </summary>
public enum EMissionType
{
    KillEnemies,
    EarnCoins,
    FlyDistance,
    CannonFired,
    CrashEnemies,
    FlyTime,
    UseCats,
    DiscardCats,
    SurviveShipHit,
    FlyDistanceNoShooting,
    FlyDistanceNoRepairing,
    TotalComboCount,
    ComboChain,
    ShipLevel,
    GameoverContinue,
    ExchangeCat,
    CatsLevel,
    UseItem,
    NewCat,
    NewShip,
    FrozenKillEnemies,
    KillEnemiesWithWeapon,
    AllKill,
    FinishLevel,
    FreezeEnemy,
    NoCatDie,
    NoCannonFired
}
public enum ERewardType
{
    Coins,
    Fish,
    Item,
    Stamina,
    Exp
}
public enum EnemyPath
{
    Straight,
    Sin,
    UpDownPath,
    ThrowPath,
    ZPath,
    ThrowPath2,
    Straight2,
    Boss01,
    Boss01Enemy,
    RunPath,
    SnakePath,
    RunUpPath,
    RunDownPath,
    TestPath,
    RunUpPath2,
    RunDownPath2,
    RunSnakePath,
    RunBackPath,
    RunBackPath2,
    RunBackSin,
    RunBackCircle
}
/// <summary>
/// Each member has an explicit value, so reordering lines leaves every integer unchanged. The run
/// stops at 20, and All, EnemyBossAll and None sit apart at 100, 101 and 999.
/// </summary>
public enum EnemyType
{
    EnemyBomb = 0,
    EnemyBoss01 = 1,
    EnemyMissile = 2,
    EnemyMSGun = 3,
    EnemyJetpack = 4,
    EnemyBomber = 5,
    EnemySnowman = 6,
    EnemyBomb2 = 7,
    EnemyBoss05_Bomb = 8,
    TutorialEnemy = 9,
    EnemyRockBig = 10,
    EnemyMine = 11,
    EnemyMGGun2 = 12,
    NotUse4 = 13,
    EnemyBoss02_Weapon = 14,
    EnemyBoss03_Beam = 15,
    EnemyBoss04_King = 16,
    BunesShip = 17,
    EnemyRock = 18,
    EnemyMissile2 = 19,
    EnemyBoss0_NoGun = 20,
    All = 100,
    EnemyBossAll = 101,
    None = 999
}
public enum FreeButtonStatus
{
    show,
    gray, 
    hide
};
public enum GameMode
{
    Endless,
    Arcade,
    Sequences,
    Tutorial,
    Story,
    DailyLevel,
    RunEndless
}
public enum HurtType
{
    Beam,
    Shell,
    Explosion,
    Suicide,
    Freeze
}
public enum ItemState
{
    Hide,
    Locked,
    OnSale,
    Bought
}
public enum LevelBgmEnum
{
    Level0,
    Level1,
    Level2
};
public enum Menu
{
    Game,
    Base,
    Title
}
public enum MessageBoxType
{
    YN,
    OK,
    Message,
    Choose
}
public enum Placement
{
    catSlot,
    catUpgrade,
    reborn,
    shipUpgrade
}
public enum ScrollingDirection
{
    Vertical,
    Horizontal
}
/// <summary>
/// Shield is pinned to 0, so Slot, Health, Boost and Energy follow as 1 to 4. None is declared
/// first but keeps 99.
/// </summary>
public enum ShipSkillType {
	None = 99,
    Shield=0,
    Slot,
    Health,
    Boost,
    Energy
}
public enum ShopNetworkState {
	Success,
	Loading,
	Failed
}
/// <summary>
/// Weapon is 0, Repair 1 and Gold 2, while None stays at 99 despite being listed first.
/// </summary>
public enum SubshipType
{
	None = 99,
    Weapon = 0,
    Repair,
    Gold
}
public enum TransactionState
{
    Todo,
    Done,
    NotDeal
}
public enum TutorialStage
{
    Gameplay,
    UpgradeCat,
    SlotCat,
    UpgradeShip,
    FeedCat,
    Item,
    Departure,
    SelectNewCat
};
public enum TweenType
{
	Color,
	BorderSize,
	Speed
}
public enum WeaponFlag
{
    Player,
    Enemy
}
/// <summary>
/// Values 0 to 15 are spelled out per member, with None at 100. Casting any other int still
/// compiles but matches no named member.
/// </summary>
public enum WeaponType
{
	BarrageLauncher = 0,
    BeamGun = 1,
    Funnel = 2,
	MachineGun = 3,
    MissleLauncher = 4,
	RepairRobot = 5,
    FrozenGun = 6,
    LaserGun = 7,
	FireGun = 8,
	Nurse = 9,
	Robot = 10,
    Dragonball = 11,
    PandaCat = 12,
    RepairCat = 13,
    RichCat = 14,
    Kitties = 15,
	None = 100
};
#endregion
