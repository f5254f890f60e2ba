/*
 * Builds an enemy missile from the launch arguments and announces it through the world's
 * missile-added listener before returning it, so subscribers such as the example's printer see
 * each launch.
 */
namespace BattleGroupModel
{
    class EnemyMissileFactory : IEnemyMissileFatory
    {
        /// <summary>
        /// Registers the missile with the world before it is returned.
        /// </summary>
        public IEnemyMissile CreateObject(IWorldObjects worldObjects, Vector2 position, Vector2 destination, Vector2 forward, EnemyMissileLaunchType enemyMissileType, float aimpointTime, float bombDampen, bool ignoreEnemyHit, EnemyMissileDamageType damageType, LaunchPositionForward launchPosition, EnemyMissileType missileType, bool selfLaunched)
        {
            // The enemyMissileType parameter carries the launch type, not the missile type.
            var missile = new EnemyMissile(worldObjects, position, destination, forward, enemyMissileType, aimpointTime, ignoreEnemyHit, damageType, missileType, selfLaunched);
            worldObjects.EnemyMissileAddedListener(missile);
            return missile;
        }
    }
}
