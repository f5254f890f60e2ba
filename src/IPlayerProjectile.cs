/*
 * Contracts for player projectiles: PlayerWeapon asks the factory for one per single shot or salvo
 * round, passing its current double-damage and expanded-AOE flags, and each projectile keeps its
 * ParentWeapon and WeaponData.
 */
namespace BattleGroupModel
{
    public interface IPlayerProjectileFactory
    {
        /// <summary>
        /// salvoCount is 0 for single shots and the round's index within the salvo otherwise.
        /// </summary>
        IPlayerProjectile CreateObject(IPlayerWeapon weapon, IWorldObjects worldObjects, Vector2 position, Vector2 destination, IPlayerWeaponData weaponData, bool doubleDamage, bool expandedAOEActivated, int salvoCount);
    }

    public interface IPlayerProjectile : IGameObject
    {
        IPlayerWeaponData WeaponData { get;  }

        float Speed {get;  }

        float DamageRadius { get; }
        
        Vector2 Destination { get; }

        bool HitEnemy { get; }

        bool AtDestination { get; }
        
        bool DoubleDamage { get; }
        
        bool ExpandedAOE { get; }
        
        int SalvoCount { get; }

        IPlayerWeapon ParentWeapon { get; }

		void AddOnAircraftAbouttoFire(OnAircraftAbouttoFire listener);
		void RemoveAircraftAbouttoFire(OnAircraftAbouttoFire listener);
    }
}
