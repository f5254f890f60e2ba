/*
 * Builds a player projectile from the firing weapon, its data and the shot's double-damage,
 * expanded-AOE and salvo settings, then announces it to the world before returning it.
 */
namespace BattleGroupModel
{
    class PlayerProjectileFactory : IPlayerProjectileFactory
    {
        /// <summary>
        /// Registers the projectile with the world before it is returned.
        /// </summary>
        public IPlayerProjectile CreateObject(IPlayerWeapon weapon, IWorldObjects worldObjects, Vector2 position, Vector2 destination, IPlayerWeaponData weaponData, bool doubleDamage, bool expandedAOEActivated, int salvoCount)
        {
            // Every argument is passed through unchanged; the factory adds no defaults or checks
            // of its own.
            var projectile = new PlayerProjectile(weapon, worldObjects, position, destination, weaponData, doubleDamage, expandedAOEActivated, salvoCount);
            worldObjects.PlayerProjectileAddedListener(projectile);
            return projectile;
        }
    }
}
