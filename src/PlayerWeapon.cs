namespace BattleGroupModel
{
    /// <summary>
    /// Static weapon data; enums give each stat's category and the Amount fields its number.
    /// </summary>
    public interface IPlayerWeaponData
    {
        string Description { get; }
        string Name { get; }
        string SpecificName { get; }
        WeaponActivation WeaponActivation { get; }
        WeaponArc WeaponArc { get; }
        WeaponDetonation WeaponDetonation { get; }
        float ProximityRange { get; }
        WeaponLoiter WeaponLoiter { get; }
        WeaponDamageRadius WeaponRadius { get; }
        WeaponRange WeaponRange { get; }
        WeaponReloadSpeed WeaponReloadSpeed { get; }
        WeaponRTB WeaponRTB { get; }
        WeaponSalvo WeaponSalvo { get; }
        /// <summary>
        /// Delay between rounds of one salvo.
        /// </summary>
        float WeaponSalvoIntermissionAmount { get; }
        WeaponType WeaponType { get; }
        WeaponVelocity WeaponVelocity { get; }
        int WeaponDamageAir { get; }
        int WeaponDamageSurface { get; }
        int WeaponDamageSubsurface { get; }
        float SalvoDeviation { get; }
        Category WeaponCategory { get; }
        ProjectileImageType ProjectileImageType { get; }

        bool DamagesMultipleEnemies { get;}
        bool DetectsEnemySubs { get; }

        float ProjectileSpeed { get; }
        float WeaponDamageRadiusAmount { get; }
        float WeaponReloadSpeedAmount { get;}
        float WeaponArcAmount { get;}
        float WeaponRangeAmount { get; }
        float WeaponLoiterTime { get; }
        float RotateSpeed { get; }
        float StartOffsetForward { get; }
        float ProjectileTimeBetweenAttacks { get; }
        
        SprayFireType SprayFireType { get; }

        bool IsDefenceGun();
        bool IsMissile();
        bool IsGun();
        bool IsJet();
        bool IsHelicopter();
    }

    public interface IPlayerWeapon
    {
        /// <summary>
        /// CanFire checks a target without firing; FireAtPosition fires at it. Both return the
        /// result.
        /// </summary>
        FireAtPositionResult FireAtPosition(Vector2 position);

        WeaponType WeaponType { get; }

        float WeaponSpeed { get; }

        Vector2 Position { get; }

        void Update(float deltaTime);

        FireAtPositionResult CanFire(Vector2 position);

        int NumRounds { get; }

        int TotalRounds { get; }

        /// <summary>
        /// Reload progress, normalized.
        /// </summary>
        float NormalizedReloadTime { get; }

        int WeaponID { get; }

        Vector2 Forward { get; }

        bool DoubleDamageActivated { get; }
        bool ExpandedAOEActivated { get; }
        bool DoubleReloadActivated { get; }
        bool AimIndicatorEnemyActivated { get; }
        bool AimIndicatorMissilesActivated { get; }

        bool SubmarinesSurfaceLongerActivated { get; }

        bool DefenceAbilityActivated { get; }

        IPlayerWeaponData WeaponData { get; }
        IPlayerCraft Parent { get; }
        /// <summary>
        /// Turns the wanted forward into a direction the weapon can take.
        /// </summary>
        Vector2 GetSnapDirection(Vector2 wantedForward);
        bool IsFiring { get; }
        /// <summary>
        /// Null when no deviation applies.
        /// </summary>
        float? TotalDeviation { get; }
        void AddOnCIWSFiredListener(OnCIWSFired listener);
        void AddOnCIWSAbouttoFireListeners(OnCIWSAboutToFire listener);
        void EMPHit();
        void SetPlayerMoving(bool isMoving);

        /// <summary>
        /// Projectiles report hits and misses back here, which keeps HitsInARow up to date.
        /// </summary>
        void ProjectileHit(IPlayerProjectile projectile);
        void ProjectileMissed(IPlayerProjectile projectile);
        int HitsInARow { get; }
        float DamageRadius { get; }

        bool ShipHit();
        float GetWeaponScale();

        /// <summary>
        /// Maps an ability to attack, defence or support.
        /// </summary>
        SpecialAbilityCategory GetSpecialAbilityType(SpecialAbility specialAbility);

        void ShipKilled();

        void ActivateSpecialAttackForShared();
    }
}
