/*
 * Creates an enemy craft for a spawn entry: fetches its type's data from the world, picks one of
 * the two boss classes or the general craft class by type, and announces the new enemy through the
 * world's added listener.
 */
namespace BattleGroupModel
{
    class EnemyFactory : IEnemyFactory
    {
        /// <summary>
        /// Data by the spawn's type; registers the enemy with the world before it is returned.
        /// </summary>
        public IEnemyCraft CreateObject(IWorldObjects worldObjects, EnemySpawn enemySpawn)
        {
            EnemyCraftData data = worldObjects.GetData(enemySpawn.EnemyType);
            EnemyCraft enemy;
            switch (enemySpawn.EnemyType)
            {
                case EnemyType.Boss:
                    enemy = new EnemyBoss(worldObjects, data, enemySpawn);
                    break;
                case EnemyType.BossSub:
                    enemy = new EnemyBossSub(worldObjects, data, enemySpawn);
                    break;
                default:
                    // Only the general class takes the start position and the aimpoint-helper
                    // times as separate arguments; the boss classes receive just the data and the
                    // spawn.
                    enemy = new EnemyCraft(worldObjects, (Vector2)enemySpawn.StartPosition, data, enemySpawn.ShowAimpointHelperTime, enemySpawn.ShowAimpointHelperOnProjectileTime, enemySpawn);
                    break;
            }
            // Raised before returning, so listeners see the enemy before the caller does.
            worldObjects.EnemyAddedListener(enemy);
            return enemy;
        }
    }
}
