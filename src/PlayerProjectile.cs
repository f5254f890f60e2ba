/*
 * Models a player shot as a point travelling straight from its launch position to a fixed
 * Destination at the weapon data's projectile speed. On the update in which it arrives it damages
 * the enemies within its damage radius of Destination, reports a hit or a miss to the weapon that
 * fired it, and removes itself from the world. Damage per enemy depends on the enemy's category
 * and is doubled by DoubleDamage; ExpandedAOE doubles the radius.
 */
using System.Collections.Generic;

namespace BattleGroupModel
{
    /// <summary>
    /// Flies from its weapon to Destination, damages the enemies there and reports the hit or miss
    /// to its weapon.
    /// </summary>
    class PlayerProjectile : GameObject, IPlayerProjectile
    {
        public PlayerProjectile(IPlayerWeapon weapon, IWorldObjects worldObjects, Vector2 position, Vector2 destination, IPlayerWeaponData weaponData, bool doubleDamage, bool expandedAOE, int salvoCount)
            : base(worldObjects, GameObjectType.PlayerProjectile, position)
        {
            ParentWeapon = weapon;
            WeaponData = weaponData;
            Destination = destination;
            DoubleDamage = doubleDamage;
            ExpandedAOE = expandedAOE;
            SalvoCount = salvoCount;
            // Direction and velocity are fixed at launch, so the shot does not follow a moving
            // target.
            Forward = (destination - position).Normalize();
            Velocity = Forward * Speed;
        }

        public IPlayerWeapon ParentWeapon { get; private set; }
        public IPlayerWeaponData WeaponData { get; private set; }
        public Vector2 Destination { get; private set; }
        public bool DoubleDamage { get; private set; }
        public bool ExpandedAOE { get; private set; }
        public int SalvoCount { get; private set; }
        public bool HitEnemy { get; private set; }
        public bool AtDestination { get; private set; }
        public float Speed { get { return WeaponData.ProjectileSpeed; } }
        public override float BoundSize { get { return DamageRadius; } }

        public float DamageRadius
        {
            // Example: a radius amount of 10 becomes 20 with ExpandedAOE.
            get { return WeaponData.WeaponDamageRadiusAmount * (ExpandedAOE ? 2 : 1); }
        }

        /// <summary>
        /// The weapon's damage for the enemy's category, doubled with DoubleDamage.
        /// </summary>
        public static int GetDamage(IPlayerWeaponData weaponData, Category category, bool doubleDamage)
        {
            // A category not listed below leaves the damage at 0.
            int damage = 0;
            switch (category)
            {
                case Category.Air:
                    damage = weaponData.WeaponDamageAir;
                    break;
                case Category.Surface:
                    damage = weaponData.WeaponDamageSurface;
                    break;
                case Category.Subsurface:
                    damage = weaponData.WeaponDamageSubsurface;
                    break;
            }
            // Example: the example's NavalGunI deals 5 to a surface enemy, or 10 with
            // DoubleDamage, and 1 to an air enemy.
            return doubleDamage ? damage * 2 : damage;
        }

        public override void Update(float deltaTime)
        {
            base.Update(deltaTime);
            var toDestination = Destination - Position;
            // Arrival is declared once the remaining distance is within one step, and the shot
            // snaps onto Destination rather than overshooting.
            if (toDestination.Magnitude() > Speed * deltaTime)
            {
                Position += Velocity * deltaTime;
                return;
            }
            Position = Destination;
            AtDestination = true;
            HitEnemies();
        }

        public void AddOnAircraftAbouttoFire(OnAircraftAbouttoFire listener)
        {
            aircraftAboutToFireListeners += listener;
        }

        public void RemoveAircraftAbouttoFire(OnAircraftAbouttoFire listener)
        {
            aircraftAboutToFireListeners -= listener;
        }

        /// <summary>
        /// Damages the enemies within DamageRadius of Destination, only the nearest unless the
        /// weapon damages multiple enemies, then leaves the world.
        /// </summary>
        private void HitEnemies()
        {
            var enemies = world.GetEnemiesNear(Destination, DamageRadius);
            if (!WeaponData.DamagesMultipleEnemies && enemies.Count > 1)
            {
                // Sorted by distance from Destination, so the single enemy kept is the nearest.
                enemies.Sort((a, b) => (a.Position - Destination).Magnitude().CompareTo((b.Position - Destination).Magnitude()));
                enemies = new List<IEnemy> { enemies[0] };
            }
            foreach (var enemy in enemies)
            {
                if (WeaponData.DetectsEnemySubs)
                {
                    enemy.Detected();
                }
                // Aircraft-type weapons notify their listeners before each enemy is damaged.
                if ((WeaponData.IsJet() || WeaponData.IsHelicopter()) && aircraftAboutToFireListeners != null)
                {
                    aircraftAboutToFireListeners(this, enemy);
                }
                enemy.Damage(GetDamage(WeaponData, enemy.Category, DoubleDamage), Destination);
            }
            // HitEnemy counts the enemies found in range, whatever their Damage did with the hit,
            // and it is set before Remove so removal listeners can read it.
            HitEnemy = enemies.Count > 0;
            if (HitEnemy)
            {
                ParentWeapon.ProjectileHit(this);
            }
            else
            {
                ParentWeapon.ProjectileMissed(this);
            }
            // Removal comes last, after the weapon has been told of the hit or miss.
            Remove();
        }

        private OnAircraftAbouttoFire aircraftAboutToFireListeners;
    }
}
