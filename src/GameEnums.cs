/*
 * Enumerations shared by the model: object kinds, player ship and weapon attributes, spawn
 * options, enemy kinds and modes, and special abilities. Several orders matter elsewhere. Category
 * matches EnemyMissileLaunchType value for value, and PlayerCraftPosition's numbers build weapon
 * IDs. SpawnSide and PlayerCraftPosition start at −1, which leaves their first named member at 0.
 */
using System;

namespace BattleGroupModel
{
    /// <summary>
    /// WorldObjects.GameObjectKilled routes each kind except None to the matching Removed event.
    /// </summary>
    public enum GameObjectType
    {
        None,
        Enemy,
        EnemyMissile,
        PlayerCraft,
        PlayerProjectile
    }


    public enum PlayerCraftType
    {
        None,
        Armidale,
        Brandenburg,
        Cyclone,
        Huchuan,
        Invincible,
        Iowa,
        OliverHazardPerry,
        Ticonderoga,
        MilitaryMerchant,
        Airliner,
    }

    public enum ShipLengthType
    {
        None,
        Short,
        Long,
        Long2Weapon,
        LongSingleSelection
    }

    public enum WeaponType
    {
        None,
        AAMissileI,
        AAMissleIV,
        SSMissileI,
        TorpedoI,
        JetsI,
        NavalGunI,
        NavalGunII,
        NavalGunIII,
        NavalGunIV,
        DefenceGunI,
        HelicopterI,
        DefenceGunII,
    }
    public enum ProjectileImageType
    {
        Normal,
        MissilesLarge,
        BulletsLarge,
        BulletsMedium,
        BulletsIowa
    }

    public enum WeaponArc
    {
        None,
        NA,
        Narrow,
        Wide,
    }


    public enum WeaponRange
    {
        None,
        Unlimited,
        Close,
        Far
    }

    public enum WeaponReloadSpeed
    {
        None,
        VerySlow,
        Slow,
        MediumSlow,
        Medium,
        MediumFast,
        Fast,
    }

    /// <summary>
    /// PlayerWeapon.GetSpecialAbilityType maps every member except None to Attack, Defence or
    /// Support; a new member maps to None until it is added there.
    /// </summary>
    public enum SpecialAbility
    {
        None,
        DoubleDamage,
        ExpandedAOE,
        DoubleReload,
        AimIndicatorEnemy,
        AimIndicatorMissiles,
        DestroyAllMissiles,
        HitDoesNoDamage,
        ImmuneToDamage,
        SubmarineSurfaceLonger,
        ExtraHullPoint,
        Citation,
    }
    public enum SpecialAbilityCategory
    {
        None,
        Attack,
        Defence,
        Support
    }

    /// <summary>
    /// Only Yes makes PlayerWeapon fire salvos; None and No both fire single rounds.
    /// </summary>
    public enum WeaponSalvo
    {
        None,
        Yes,
        No,
    }

    public enum WeaponSalvoIntermission
    {
        None,
        NA,
        Rapid,
        Medium,
        Slow
    }

    public enum WeaponDetonation
    {
        None,
        Impact,
        Proximity,
        Area
    }

    public enum WeaponRTB
    {
        None,
        Yes,
        No
    }
    public enum WeaponLoiter
    {
        None,
        Zero,
        Short,
        Medium,
        Long
    }

    public enum WeaponDamageRadius
    {
        None,
        Direct,
        Small,
        Medium,
        Large,
        ExtraLarge,
    }

    public enum WeaponVelocity
    {
        None,
        Slow,
        Medium,
        MediumFast,
        Fast,
        VeryFast,
        Instant,
    }

    public enum WeaponActivation
    {
        None,
        Automatic,
        Manual,

    }

    public enum WavePattern
    {
        Random,
        SamePath,
        SamePathOffset,
        MirrorAll,
        MirrorX,
        MirrorY
    }

    public enum SpawnSide
    {
        /// <summary>
        /// Random is −1, so Top is 0 and MAX, one past RightBottom, is 12.
        /// </summary>
        Random = -1,
        Top,
        TopLeft,
        TopRight,
        Bottom,
        BottomLeft,
        BottomRight,
        Left,
        LeftTop,
        LeftBottom,
        Right,
        RightTop,
        RightBottom,
        MAX,
    }

    public enum PlayerCraftPosition
    {
        /// <summary>
        /// PlayerCraft multiplies the slot by 2 for its first weapon ID: PlayerPosition1 gives IDs
        /// 0 and 1, PlayerPosition2 gives 2 and 3, and FriendPosition1 gives 4 and 5.
        /// </summary>
        None = -1,
        PlayerPosition1,
        PlayerPosition2,
        /// <summary>
        /// FriendPosition1 is the one slot IsNPC reports true for, and MaximumMissilesReached
        /// leaves it out of its ship count.
        /// </summary>
        FriendPosition1,
        RandomPosition
    }

    public enum MedalType
    {
        RecruitAchievement,
        UNService,
        CautiousCommander,
        AirDefenceRecruit,
        FleetTrainer,
        MissileDefenderRecruit,
        CombatVeteran,
        SurfaceCombatant,
        ShipFamiliarization,
        SubHunter,
    }

    public enum SprayFireType {
        None,
        SprayFire,
        SprayFireDirect,
    }

    public enum MaxShips
    {
        TwoShips,
        OneShip
    }

    public enum TurnDir
    {
        None,
        Left,
        Right,
    }

    public enum ShipOffsetPlacement
    {
        Center,
        Front,
        Back,
    }

    public enum ShipHelpPlacement
    {
        Bottom,
        Right,
        Left,
        Top,
    }

    public enum PlayAudioType
    {
        None,
        EnemiesDetected,
        FiftyPercentComplete,
        FinalEnemies,
        RTB,
        Protect,
    }

    public enum PlayerCraftCountry
    {
        Australia,
        China,
        Germany,
        UK,
        USA,
    }

    /// <summary>
    /// EnemyCraft.Launch casts a Category straight to EnemyMissileLaunchType, so both enums must
    /// keep the same members in the same order; NormalizedHeight is 1 only for Air.
    /// </summary>
    public enum Category
    {
        None,
        Air,
        Surface,
        Subsurface
    }

    /// <summary>
    /// EnemyCraft groups these: Fighter and Bomber are airplanes, Tank and Building are land, and
    /// Frigate, Submarine, Boss and BossSub are ships; Helicopter is in no group and moves with a
    /// hover waypoint component.
    /// </summary>
    public enum EnemyType
    {
        None,
        Fighter,
        Bomber,
        Helicopter,
        Frigate,
        Submarine,
        Tank,
        Building,
        Boss,
        BossSub
    }

    public enum EnemyVelocity
    {
        None,
        Slow,
        Medium,
        Fast
    }

    /// <summary>
    /// Second selects the secondary missile type in EnemyCraft.CanFire, and it is the only mode in
    /// which craft with CanOnlyDamageInSecondaryMode take damage.
    /// </summary>
    public enum EnemyCraftMode
    {
        Normal,
        Second
    }

    public enum BossSubMode
    {
        Surfacing,
        Surfaced,
        Submerging,
        Hidden
    }

    public enum EnemyMissileType
    {
        None,
        Missile,
        Bomb,
        Torpedo
    }

    public enum EnemyMissileDamageType
    {
        Normal,
        EMP
    }

    /// <summary>
    /// The launcher's Category, in the same order.
    /// </summary>
    public enum EnemyMissileLaunchType
    {
        None,
        Air,
        Surface,
        Subsurface
    }

    /// <summary>
    /// PlayerWeapon.CanFire checks for Disabled, then Reloading, then OutOfRange, then
    /// InvalidLocation, and returns the first one that applies.
    /// </summary>
    public enum FireAtPositionResult
    {
        Success,
        Reloading,
        OutOfRange,
        InvalidLocation,
        Disabled
    }

    public enum ConversationImageCharacter
    {
        None,
        Captain,
        Officer
    }
}
