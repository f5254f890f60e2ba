/*
 * Contracts for enemy missiles: a factory that builds one from a launch, the missile's readable
 * state and its kill methods, and the callbacks a missile launch component needs from the craft
 * that owns it.
 */
namespace BattleGroupModel
{
    public interface IEnemyMissileFatory
    {
        /// <summary>
        /// EnemyCraft.Launch passes selfLaunched as false and the launcher's Category, cast, as the
        /// launch type.
        /// </summary>
        IEnemyMissile CreateObject(IWorldObjects worldObjects, Vector2 position, Vector2 destination, Vector2 forward, EnemyMissileLaunchType enemyMissileType, float aimpointTime, float bombDampen, bool ignoreEnemyHit, EnemyMissileDamageType damageType, LaunchPositionForward launchPosition, EnemyMissileType missileType, bool selfLaunched);
    }

    public interface IEnemyMissile : IEnemy, IGameObject
    {
        float Speed { get; }

        int DamageAmount { get; }

        bool EngineFiring { get; }

        EnemyMissileLaunchType EnemyMissileLaunchType { get; }

        bool IsCloseToPlayer { get; }

        void AddBombMissedTargetListener(BombMissedTargetDelegate listener);

        EnemyMissileType MissileType { get; }

        Vector2 Destination { get; }

        void ForceKillAndDoNoDamage();

        bool SelfLaunched { get; set; }

        bool HitPlayer { get; }

        void Kill();
    }

    /// <summary>
    /// EnemyCraft implements this, answering CanFire by its current mode and IsInactive by whether
    /// it is hidden or off screen.
    /// </summary>
    public interface IMissileLaunchComponentParent : IComponentParent
    {
        Vector2? GetTargetPosition();
        void Launch(Vector2 targetPosition, EnemyMissileType missileType, EnemyMissileDamageType damageType, IWeaponComponent weapon);
        bool CanFire(EnemyMissileType missileType);
        bool IsInactive();
    }
}
