using BattleGroupModel;
using System.Collections.Generic;
namespace BattleGroupModel
{
    /// <summary>
    /// Static data for one enemy type; the Secondary members describe a second firing mode with its
    /// own missile, timing and launch positions.
    /// </summary>
    public interface IEnemyCraftData
    {
        int Damage { get; }
        EnemyType EnemyType { get; }
        EnemyVelocity EnemyVelocity { get; }
        int LaunchesPerAttack { get; }
        float DamageRange { get; }
        float TimeBetweenAttacks { get; }
        float TimeBetweenLaunches { get; }
        float Speed { get; }
        int HitPoints { get; }
        int Radius { get; }
        EnemyMissileType EnemyMissileType { get; }
        EnemyMissileDamageType EnemyMissileDamageType { get; }
        EnemyMissileType SecondaryEnemyMissileType { get; }
        EnemyMissileDamageType SecondaryEnemyMissileDamageType { get; }
        float SecondaryTimeBetweenAttacks { get; }
        float SecondaryTimeBetweenLaunches { get; }
        int SecondaryLaunchesPerAttack { get; }
        float MaximumRange { get; }
        float SecondaryMaximumRange { get; }
        float TurnSpeed { get; }
        Category EnemyCategory { get; }
        float Size { get; }
        bool IgnoreDamage { get; }
        bool GoLowOnBombRun { get; }
        int BombsPerPass { get; }
        float BombOffset { get; }
        float BombDampen { get; }
        bool IgnoreEnemyHit { get; }
        bool SecondaryModeDuringBombingRun { get; }
        List<LaunchPositionForward> LaunchPositions { get; }
        List<LaunchPositionForward> SecondaryLaunchPositions { get; }
        string AttachmentName { get; }
        iVector2 AttachmentPosition { get; }
        iVector2 TurretPosition { get; }
        float TurretSize { get; }
        float SecondaryModeBeforeLaunchTime { get; }
        bool CanOnlyDamageInSecondaryMode { get; }
        bool TurretVisibleInSecondaryOnly { get; }
        bool StopAndFireAtFinalDestination { get; }
        int Score { get; }
        iVector2 WingtipOffset { get; }
        bool IgnoreForEndOfPhase { get; }
        /// <summary>
        /// Speed scaled by a difficulty step; increaseAmount is the size of that step.
        /// </summary>
        float GetIncreasedEnemySpeed(int increaseAmount);
    }

    public interface IEnemyCraft : IEnemy, IGameObject
    {
        EnemyType EnemyType { get;  }

        float Speed { get; }

        float TimeBetweenAttacks { get; }

        int HitPoints { get; }

        int DamageRadius { get; }

        float NormalizedHeight { get; }

        bool IsShip { get; }

        bool IsAirplane { get; }

        bool IsLargePlane { get; }

        bool IsLand { get; }

        bool IsBuilding { get; }

        bool IsCloseToPlayer { get; }

        EnemyCraftMode EnemyCraftMode { get; }

        bool IsHidden { get; }

        /// <summary>
        /// Enemies that answer true here should not be taken as active threats.
        /// </summary>
        bool IsInactive();

        /// <summary>
        /// Name of a stationary object to put in place of this craft when it dies.
        /// </summary>
        string ReplaceWithStationaryOnDeath { get; }

        /// <summary>
        /// Hands the craft a shared cache of enemy positions for its movement.
        /// </summary>
        void SetMovementCache(EnemyPositions enemyPositions);

        void AddMissileDeflectedLisetner(MissileDeflectedDelegate listener);

        float NormalizedTurnAmount { get; }

        bool IsBoss { get; }

        int CurrentDamagePhase { get; }

        bool Turning { get; }

        IEnemyCraftData EnemyData { get;  }

        PlayerCraftTarget Target { get;  }

        Waypoint CurrentWaypoint { get;  }

        void Kill();
    }
}
