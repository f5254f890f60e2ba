/*
 * Models an enemy missile, bomb or torpedo as a point that moves in a straight line from its
 * launch position to a fixed Destination at a speed set by its type. On the update in which it
 * would reach the destination it lands there, damages or EMPs every player craft containing that
 * point, tells its bomb-missed listeners if none did, and removes itself from the world. A player
 * hit can remove it before arrival through Damage, unless it was made to ignore enemy hits.
 */
using System.Collections.Generic;

namespace BattleGroupModel
{
    /// <summary>
    /// Flies to Destination at the speed of its type; there it damages, or EMPs, each player craft
    /// that holds the point, and leaves the world.
    /// </summary>
    class EnemyMissile : GameObject, IEnemyMissile
    {
        public EnemyMissile(IWorldObjects worldObjects, Vector2 position, Vector2 destination, Vector2 forward, EnemyMissileLaunchType launchType, float aimpointTime,
                            bool ignoreEnemyHit, EnemyMissileDamageType damageType, EnemyMissileType missileType, bool selfLaunched)
            : base(worldObjects, GameObjectType.EnemyMissile, position)
        {
            origin = position;
            Destination = destination;
            Forward = forward;
            EnemyMissileLaunchType = launchType;
            ShowAimpointHelperTime = aimpointTime;
            this.ignoreEnemyHit = ignoreEnemyHit;
            this.damageType = damageType;
            MissileType = missileType;
            SelfLaunched = selfLaunched;
            // Direction and speed are fixed here; the missile never steers after launch.
            Velocity = (destination - position).Normalize() * Speed;
        }

        public Vector2 Destination { get; private set; }
        public EnemyMissileLaunchType EnemyMissileLaunchType { get; private set; }
        public EnemyMissileType MissileType { get; private set; }
        public float ShowAimpointHelperTime { get; private set; }
        public bool SelfLaunched { get; set; }
        public bool HitPlayer { get; private set; }
        public int DamageAmount { get { return 1; } }
        /// <summary>
        /// From the table below: a Missile at 200 units a second covers about 6.7 units in a 1/30 s
        /// update.
        /// </summary>
        public float Speed { get { return speeds[MissileType]; } }
        public bool EngineFiring { get { return MissileType == EnemyMissileType.Missile; } }
        /// <summary>
        /// Torpedoes count as subsurface and everything else as air, which decides which damage
        /// value player weapons apply.
        /// </summary>
        public Category Category { get { return MissileType == EnemyMissileType.Torpedo ? Category.Subsurface : Category.Air; } }
        public EnemyType EnemyType { get { return EnemyType.None; } }
        public bool AtFullHealth { get { return !IsDead; } }
        public override float BoundSize { get { return Size; } }
        /// <summary>
        /// True while any player craft lies within the missile's 8-unit bound of its position.
        /// </summary>
        public bool IsCloseToPlayer { get { return world.GetPlayerCraftsNear(Position, BoundSize).Count > 0; } }

        public override void Update(float deltaTime)
        {
            base.Update(deltaTime);
            // Arrival is declared once the remaining distance is no more than one step, so the
            // missile never overshoots; the last step snaps it onto Destination.
            if ((Destination - Position).Magnitude() > Speed * deltaTime)
            {
                Position += Velocity * deltaTime;
                return;
            }
            Position = Destination;
            // Loops over a copy, so the world's craft list can change while crafts are damaged.
            foreach (var playerCraft in new List<IPlayerCraft>(world.PlayerCrafts))
            {
                if (!playerCraft.Contains(Destination))
                {
                    continue;
                }
                // Set for each craft containing the point, so one missile can hit several crafts.
                HitPlayer = true;
                if (damageType == EnemyMissileDamageType.EMP)
                {
                    playerCraft.EMPHit();
                }
                else
                {
                    // The origin is where the missile was launched, not where it lands.
                    playerCraft.Damage(DamageAmount, origin);
                }
            }
            // Raised only when no craft held the point.
            if (!HitPlayer && bombMissedTargetListeners != null)
            {
                bombMissedTargetListeners(this);
            }
            // Removed after landing whether or not it hit.
            Remove();
        }

        /// <summary>
        /// Shoots the missile down, unless it ignores enemy hits.
        /// </summary>
        public void Damage(int damage, Vector2? damageOrigin)
        {
            if (ignoreEnemyHit)
            {
                return;
            }
            // Listeners hear of the damage before the missile dies.
            OnDamaged(damage, damageOrigin);
            Kill();
        }

        public void Kill()
        {
            Remove();
        }

        /// <summary>
        /// Same as Kill here.
        /// </summary>
        public void ForceKillAndDoNoDamage()
        {
            Kill();
        }

        /// <summary>
        /// Missiles are never hidden, so there is nothing to show.
        /// </summary>
        public void Detected()
        {
        }

        public Vector2? GetLaunchPosition(IPlayerWeapon forWeapon)
        {
            return Position;
        }

        public void AddBombMissedTargetListener(BombMissedTargetDelegate listener)
        {
            bombMissedTargetListeners += listener;
        }

        private const float Size = 8;
        private static readonly Dictionary<EnemyMissileType, float> speeds = new Dictionary<EnemyMissileType, float>
        {
            { EnemyMissileType.None, 0 },
            { EnemyMissileType.Missile, 200 },
            { EnemyMissileType.Bomb, 120 },
            { EnemyMissileType.Torpedo, 80 },
        };
        private Vector2 origin;
        private bool ignoreEnemyHit;
        private EnemyMissileDamageType damageType;
        private BombMissedTargetDelegate bombMissedTargetListeners;
    }
}
