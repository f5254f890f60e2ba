/*
 * Models an enemy vehicle as a game object that owns one waypoint component for movement and up to
 * two missile launch components for attacks, all configured from an IEnemyCraftData record and a
 * spawn. Each Update first clears the turn flags, then runs the waypoint component, which holds
 * the craft as its IWaypointComponentParent with the steering setters and DesiredSpeed. It then
 * ticks the launchers, which hold the craft as their IMissileLaunchComponentParent with CanFire,
 * GetTargetPosition and Launch. After that, Speed eases toward DesiredSpeed and the position
 * advances along the stored heading. Damage ends in Kill, which calls Remove, while leaving the
 * bounds reports the craft to the world's GameObjectKilled instead.
 */
using System;
using System.Collections.Generic;
namespace BattleGroupModel
{
    /// <summary>
    /// Static tuning for one enemy type; the primary fields configure launch component 0 and the
    /// Secondary fields component 1, and a missile type of None means that launcher is not created.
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
        /// <summary>
        /// Offsets that Launch cycles through, X along Right and Y along Forward; a null or empty
        /// list makes every launch start at the craft's Position.
        /// </summary>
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
        float GetIncreasedEnemySpeed(int increaseAmount);
    }

    /// <summary>
    /// What the world and presentation read from an enemy craft beyond the members shared through
    /// IEnemy.
    /// </summary>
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

        bool IsInactive();

        string ReplaceWithStationaryOnDeath { get; }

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

    /// <summary>
    /// An enemy craft: flies its spawn's waypoints and launches missiles at its target.
    /// </summary>
    class EnemyCraft : GameObject, IEnemyCraft, IWaypointComponentParent, IMissileLaunchComponentParent
    {
        /// <summary>
        /// Hit points and speed start from data and then change on the craft alone; subsurface
        /// craft start hidden and stay so until Detected is called.
        /// </summary>
        public EnemyCraft(IWorldObjects worldObjects, Vector2 position, IEnemyCraftData data, float showAimpointHelperTime, float showAimpointHelperOnProjectileTime, EnemySpawn enemySpawn)
            : base(worldObjects, GameObjectType.Enemy, position)
        {
            EnemyData = data;
            HitPoints = data.HitPoints;
            Speed = data.Speed;
            ShowAimpointHelperTime = showAimpointHelperTime;
            this.showAimpointHelperOnProjectileTime = showAimpointHelperOnProjectileTime;
            Target = enemySpawn.Target;
            ReplaceWithStationaryOnDeath = enemySpawn.ReplaceWithStationaryOnDeath;
            // Category reads EnemyData, so EnemyData must already be assigned when this line runs.
            IsHidden = Category == Category.Subsurface;

            // Helicopters get the hover variant of the waypoint component, held in the same field,
            // and every other type gets the plain one.
            if (data.EnemyType == EnemyType.Helicopter)
            {
                waypointComponent = new HoverWaypointComponent(this, enemySpawn.Waypoints);
            }
            else
            {
                waypointComponent = new WaypointComponent(this, enemySpawn.Waypoints);
            }
            // The first heading points at the first waypoint, or along +Y when the component gives
            // no direction; this may mark the craft Turning, which the first Update clears.
            SetForwardAndVelocity(waypointComponent.DirectionToWaypoint() ?? new Vector2(0, 1));

            // Index 0 marks the primary launcher; Launch uses the index to choose between
            // LaunchPositions and SecondaryLaunchPositions.
            if (data.EnemyMissileType != EnemyMissileType.None)
            {
                missileLaunchComponents.Add(new MissileLaunchComponent(this, 0, data.EnemyMissileType, data.EnemyMissileDamageType,
                    data.TimeBetweenAttacks, data.TimeBetweenLaunches, data.LaunchesPerAttack, data.MaximumRange));
            }
            // The secondary launcher keeps index 1 even when no primary launcher was created.
            if (data.SecondaryEnemyMissileType != EnemyMissileType.None)
            {
                missileLaunchComponents.Add(new MissileLaunchComponent(this, 1, data.SecondaryEnemyMissileType, data.SecondaryEnemyMissileDamageType,
                    data.SecondaryTimeBetweenAttacks, data.SecondaryTimeBetweenLaunches, data.SecondaryLaunchesPerAttack, data.SecondaryMaximumRange));
            }
        }

        public IEnemyCraftData EnemyData { get; private set; }
        public int HitPoints { get; private set; }
        public float Speed { get; private set; }
        public float ShowAimpointHelperTime { get; private set; }
        public string ReplaceWithStationaryOnDeath { get; private set; }
        public PlayerCraftTarget Target { get; protected set; }
        public int CurrentDamagePhase { get; protected set; }
        public EnemyCraftMode EnemyCraftMode { get; protected set; }
        public bool IsHidden { get; protected set; }
        /// <summary>
        /// True only if SetForward changed the heading during the current Update, because each
        /// Update resets it first.
        /// </summary>
        public bool Turning { get; private set; }
        /// <summary>
        /// Null leaves Speed where it is; this is the settable member of IWaypointComponentParent,
        /// the interface the waypoint component receives.
        /// </summary>
        public float? DesiredSpeed { get; set; }

        /// <summary>
        /// -1 turning left, 1 right, 0 not turning in the last update.
        /// </summary>
        public float NormalizedTurnAmount { get; private set; }

        public EnemyType EnemyType { get { return EnemyData.EnemyType; } }
        public Category Category { get { return EnemyData.EnemyCategory; } }
        public float TimeBetweenAttacks { get { return EnemyData.TimeBetweenAttacks; } }
        public int DamageRadius { get { return EnemyData.Radius; } }
        public float TurnSpeed { get { return EnemyData.TurnSpeed; } }
        public float MaxSpeed { get { return EnemyData.Speed; } }
        public float CurrentSpeed { get { return Speed; } }
        /// <summary>
        /// Compares against the type's starting hit points; nothing in this class raises HitPoints
        /// above them.
        /// </summary>
        public bool AtFullHealth { get { return HitPoints >= EnemyData.HitPoints; } }
        public bool IsBoss { get { return isBoss; } }
        public Waypoint CurrentWaypoint { get { return waypointComponent.CurrentWaypoint; } }
        public override float BoundSize { get { return EnemyData.Size; } }
        /// <summary>
        /// The world's near query adds each player craft's own BoundSize, so contact counts within
        /// this craft's Size plus the player craft's BoundSize.
        /// </summary>
        public bool IsCloseToPlayer { get { return world.GetPlayerCraftsNear(Position, BoundSize).Count > 0; } }
        /// <summary>
        /// True while either launcher is still in the middle of an attack; it is exposed to the
        /// waypoint component through IWaypointComponentParent.
        /// </summary>
        public bool StillFiring { get { return missileLaunchComponents.Exists(x => x.StillFiring); } }

        /// <summary>
        /// 1 in the air, 0 on or under the water.
        /// </summary>
        public float NormalizedHeight { get { return Category == Category.Air ? 1 : 0; } }

        /// <summary>
        /// Helicopter falls in none of IsAirplane, IsLand or IsShip.
        /// </summary>
        public bool IsAirplane { get { return EnemyType == EnemyType.Fighter || EnemyType == EnemyType.Bomber; } }
        public bool IsLargePlane { get { return EnemyType == EnemyType.Bomber; } }
        public bool IsLand { get { return EnemyType == EnemyType.Tank || EnemyType == EnemyType.Building; } }
        public bool IsBuilding { get { return EnemyType == EnemyType.Building; } }

        public bool IsShip
        {
            get
            {
                return EnemyType == EnemyType.Frigate || EnemyType == EnemyType.Submarine
                    || EnemyType == EnemyType.Boss || EnemyType == EnemyType.BossSub;
            }
        }

        /// <summary>
        /// Moves the components, then the speed toward DesiredSpeed and the craft along its
        /// direction; out of bounds it leaves the world without being killed.
        /// </summary>
        public override void Update(float deltaTime)
        {
            // The turn flags are cleared before the waypoint component runs, so they report only
            // turns made during this update.
            base.Update(deltaTime);
            Turning = false;
            NormalizedTurnAmount = 0;
            waypointComponent.Update(deltaTime);
            foreach (var component in missileLaunchComponents)
            {
                component.Update(deltaTime);
            }
            // Speed moves toward DesiredSpeed by at most MaxSpeed × deltaTime: with MaxSpeed 100
            // and deltaTime 0.1, a Speed of 50 becomes 60 toward a target of 80, or 40 toward a
            // target of 20.
            if (DesiredSpeed != null)
            {
                float change = MaxSpeed * deltaTime;
                Speed = Math.Max(Speed - change, Math.Min(Speed + change, DesiredSpeed.Value));
            }
            // Velocity is rebuilt each update from the unit heading, so SetVelocity changes only
            // the direction and never the speed.
            Velocity = direction * Speed;
            Position += Velocity * deltaTime;
            // Leaving the bounds removes the craft from the world's lists through GameObjectKilled
            // without calling Kill, so Kill overrides do not run in that case.
            if (world.IsOutOfBounds(this))
            {
                WentOutOfBounds = true;
                world.GameObjectKilled(this);
            }
        }

        public virtual void Damage(int damage, Vector2? damageOrigin)
        {
            // Blocked damage becomes 0 instead of returning early, so OnDamaged still reports the
            // hit with an amount of 0.
            if (EnemyData.IgnoreDamage || (EnemyData.CanOnlyDamageInSecondaryMode && EnemyCraftMode != EnemyCraftMode.Second))
            {
                damage = 0;
            }
            HitPoints -= damage;
            OnDamaged(damage, damageOrigin);
            if (HitPoints <= 0)
            {
                Kill();
            }
        }

        public virtual void Kill()
        {
            // Derived crafts override this; removal for leaving the bounds does not pass through
            // it.
            Remove();
        }

        public virtual bool IsInactive()
        {
            // Hidden craft and off-screen craft both count as inactive; launch components see this
            // through IMissileLaunchComponentParent.
            return IsHidden || world.IsOffScreen(this);
        }

        public void Detected()
        {
            // Reveals a hidden craft; nothing in this class hides it again.
            IsHidden = false;
        }

        public Vector2? GetLaunchPosition(IPlayerWeapon forWeapon)
        {
            // Player weapons aim at the craft's centre, whatever the weapon passed in.
            return Position;
        }

        public void SetMovementCache(EnemyPositions enemyPositions)
        {
            // Stores the snapshot that WorldObjects.Update builds from all enemy craft before any
            // of them moves this update.
            this.enemyPositions = enemyPositions;
        }

        public void AddMissileDeflectedLisetner(MissileDeflectedDelegate listener)
        {
            missileDeflectedListeners += listener;
        }

        public void SetForwardAndVelocity(Vector2 value)
        {
            SetForward(value);
            SetVelocity(value);
        }

        public void SetForward(Vector2 value)
        {
            // A change of heading sets Turning and takes the sign of the 2D cross product of the
            // old and new heading: from (0, 1) to (1, 0) gives 0·0 − 1·1 = −1, so the amount is
            // −1, while an exactly reversed heading gives 0 and counts as 1.
            var forward = value.Normalize();
            if (forward != Forward)
            {
                Turning = true;
                NormalizedTurnAmount = Forward.X * forward.Y - Forward.Y * forward.X < 0 ? -1 : 1;
            }
            Forward = forward;
        }

        /// <summary>
        /// Sets the direction only; the speed follows DesiredSpeed.
        /// </summary>
        public void SetVelocity(Vector2 value)
        {
            direction = value.Normalize();
        }

        public Vector2? GetPosition(Waypoint CurrentWaypoint)
        {
            // Null when the waypoint has no position.
            return world.GetPosition(CurrentWaypoint);
        }

        public Vector2? GetTargetPosition()
        {
            // The spawn's target supplies its own position in this world.
            return Target.GetPosition(world);
        }

        /// <summary>
        /// The waypoint component allows it and the type is the one of the current mode.
        /// </summary>
        public bool CanFire(EnemyMissileType missileType)
        {
            // In Normal mode only the primary missile type may fire and in Second mode only the
            // secondary; the waypoint component can veto either.
            var modeType = EnemyCraftMode == EnemyCraftMode.Second ? EnemyData.SecondaryEnemyMissileType : EnemyData.EnemyMissileType;
            return waypointComponent.CanFire(missileType) && missileType == modeType;
        }

        /// <summary>
        /// From the attack's launch position toward the target turned by the target's fire
        /// spread, unless the world's missile cap is reached.
        /// </summary>
        public void Launch(Vector2 targetPosition, EnemyMissileType missileType, EnemyMissileDamageType damageType, IWeaponComponent weapon)
        {
            // At the world's cap the shot is dropped without advancing launchCount, so the next
            // shot uses the same launch position.
            if (world.MaximumMissilesReached)
            {
                return;
            }
            var launchPositions = weapon.Index == 0 ? EnemyData.LaunchPositions : EnemyData.SecondaryLaunchPositions;
            LaunchPositionForward launchPosition = null;
            var start = Position;
            if (launchPositions != null && launchPositions.Count > 0)
            {
                // launchCount is shared by both launchers and cycles through the list: with 3
                // positions, the fifth launch (launchCount 4) uses index 1.
                launchPosition = launchPositions[launchCount % launchPositions.Count];
                start = Position + Right * launchPosition.X + Forward * launchPosition.Y;
            }
            // The count advances even when there are no launch positions.
            launchCount++;
            // The aim vector runs from the launch point rather than the craft's centre, and the
            // missile's destination is the launch point plus that vector.
            var toTarget = Target.OffsetFireDirection(targetPosition - start);
            // The launch types follow Category in the same order.
            world.EnemyMissileFactory.CreateObject(world, start, start + toTarget, toTarget.Normalize(), (EnemyMissileLaunchType)Category,
                showAimpointHelperOnProjectileTime, EnemyData.BombDampen, EnemyData.IgnoreEnemyHit, damageType, launchPosition, missileType, false);
        }

        /// <summary>
        /// Protected so a derived craft can mark itself a boss; IsBoss reads it.
        /// </summary>
        protected bool isBoss;
        /// <summary>
        /// Typed as the base component so that helicopters can hold the hover subclass.
        /// </summary>
        private WaypointComponent waypointComponent;
        /// <summary>
        /// Zero, one or two launchers, in index order.
        /// </summary>
        private List<MissileLaunchComponent> missileLaunchComponents = new List<MissileLaunchComponent>();
        /// <summary>
        /// Unit heading set by SetVelocity; each Update multiplies it by Speed to get Velocity.
        /// </summary>
        private Vector2 direction;
        private float showAimpointHelperOnProjectileTime;
        /// <summary>
        /// Position in the launch position lists, advanced by every launch that gets past the
        /// missile cap.
        /// </summary>
        private int launchCount;
        private EnemyPositions enemyPositions;
        private MissileDeflectedDelegate missileDeflectedListeners;
    }
}
