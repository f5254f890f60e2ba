/*
 * Models one player weapon as a small state machine over rounds and reload time. FireAtPosition
 * checks a target with CanFire, then either creates one projectile or queues a salvo whose rounds
 * leave on later updates. Each shot spends a round, and the last round starts a reload. Update
 * drains the salvo queue, counts the reload down, and lets a defence gun shoot the nearest enemy
 * missile by itself. Special abilities are a list on the weapon: activating one tells the craft
 * and the world, and finishing a reload or the ship's death ends them all.
 */
using System;
using System.Collections.Generic;

namespace BattleGroupModel
{
    /// <summary>
    /// Raised after a defence gun shot, with every enemy it damaged.
    /// </summary>
    public delegate void OnCIWSFired(IPlayerWeapon weapon, List<IEnemy> enemiesDamaged);
    /// <summary>
    /// Raised before the defence gun applies damage, with the missile it chose.
    /// </summary>
    public delegate void OnCIWSAboutToFire(IPlayerWeapon weapon, IEnemy target);
    public delegate void OnAircraftAbouttoFire(IPlayerProjectile aircraft, IEnemy enemy);

    /// <summary>
    /// Static data for one weapon type; the Amount fields are the numbers PlayerWeapon uses for
    /// range, reload time, arc, damage radius and salvo spacing.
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
        FireAtPositionResult FireAtPosition(Vector2 position);

        WeaponType WeaponType { get; }

        float WeaponSpeed { get; }

        Vector2 Position { get; }

        void Update(float deltaTime);

        FireAtPositionResult CanFire(Vector2 position);

        int NumRounds { get; }

        int TotalRounds { get; }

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
        Vector2 GetSnapDirection(Vector2 wantedForward);
        bool IsFiring { get; }
        float? TotalDeviation { get; }
        void AddOnCIWSFiredListener(OnCIWSFired listener);
        void AddOnCIWSAbouttoFireListeners(OnCIWSAboutToFire listener);
        void EMPHit();
        void SetPlayerMoving(bool isMoving);

        void ProjectileHit(IPlayerProjectile projectile);
        void ProjectileMissed(IPlayerProjectile projectile);
        int HitsInARow { get; }
        float DamageRadius { get; }

        bool ShipHit();
        float GetWeaponScale();

        SpecialAbilityCategory GetSpecialAbilityType(SpecialAbility specialAbility);

        void ShipKilled();

        void ActivateSpecialAttackForShared();
    }

    /// <summary>
    /// One of a player ship's weapons: rounds, reload, salvos, the defence gun's own fire and the
    /// craft's special abilities, which last until the weapon next finishes reloading.
    /// </summary>
    class PlayerWeapon : IPlayerWeapon, ISalvoFireParent
    {
        /// <summary>
        /// The weapon starts full, with NumRounds equal to TotalRounds; salvoRounds is how many
        /// projectiles one salvo shot queues.
        /// </summary>
        public PlayerWeapon(IWorldObjects world, IPlayerProjectileFactory projectileFactory, IPlayerCraft parent, PlayerWeaponData weaponData, int rounds, int salvoRounds, int weaponID)
        {
            this.world = world;
            this.projectileFactory = projectileFactory;
            this.salvoRounds = salvoRounds;
            Parent = parent;
            WeaponData = weaponData;
            TotalRounds = rounds;
            NumRounds = rounds;
            WeaponID = weaponID;
        }

        public IPlayerCraft Parent { get; private set; }
        public IPlayerWeaponData WeaponData { get; private set; }
        public int NumRounds { get; private set; }
        public int TotalRounds { get; private set; }
        public int WeaponID { get; private set; }
        public int HitsInARow { get; private set; }
        public WeaponType WeaponType { get { return WeaponData.WeaponType; } }
        public float WeaponSpeed { get { return WeaponData.ProjectileSpeed; } }
        public Vector2 Forward { get { return Parent.Forward; } }
        /// <summary>
        /// True while salvo rounds are still queued, even though their round has already been
        /// spent.
        /// </summary>
        public bool IsFiring { get { return salvo.Count > 0; } }

        public Vector2 Position
        {
            // The craft's Position moved along its Forward by the craft's X offset for this
            // weapon.
            get { return Parent.Position + Parent.Forward * Parent.GetWeaponOffset(this); }
        }

        /// <summary>
        /// 1 when loaded; from 0 to 1 while reloading.
        /// </summary>
        public float NormalizedReloadTime
        {
            // With a reloadDuration of 4 and 1 s left this gives 0.75; a weapon that has never
            // reloaded has a duration of 0 and reads 1.
            get { return reloadDuration > 0 ? 1 - reloadTimeLeft / reloadDuration : 1; }
        }

        public float? TotalDeviation
        {
            get
            {
                // Only salvo weapons scatter; Scatter reads .Value and is reached only for rounds
                // that salvo weapons queue.
                if (WeaponData.WeaponSalvo != WeaponSalvo.Yes)
                {
                    return null;
                }
                return WeaponData.SalvoDeviation;
            }
        }

        public float DamageRadius
        {
            // A radius of 30 becomes 60 while ExpandedAOE is on; the defence gun uses this value
            // as well.
            get { return WeaponData.WeaponDamageRadiusAmount * (ExpandedAOEActivated ? 2 : 1); }
        }

        public bool DoubleDamageActivated { get { return abilities.Contains(SpecialAbility.DoubleDamage); } }
        public bool ExpandedAOEActivated { get { return abilities.Contains(SpecialAbility.ExpandedAOE); } }
        public bool DoubleReloadActivated { get { return abilities.Contains(SpecialAbility.DoubleReload); } }
        public bool AimIndicatorEnemyActivated { get { return abilities.Contains(SpecialAbility.AimIndicatorEnemy); } }
        public bool AimIndicatorMissilesActivated { get { return abilities.Contains(SpecialAbility.AimIndicatorMissiles); } }
        public bool SubmarinesSurfaceLongerActivated { get { return abilities.Contains(SpecialAbility.SubmarineSurfaceLonger); } }

        public bool DefenceAbilityActivated
        {
            // Any active ability that GetSpecialAbilityType places in Defence.
            get { return abilities.Exists(x => GetSpecialAbilityType(x) == SpecialAbilityCategory.Defence); }
        }

        public FireAtPositionResult CanFire(Vector2 position)
        {
            // The checks run in order, so a disabled ship reports Disabled even when it has no
            // rounds.
            if (Parent.Disabled || Parent.IsDead)
            {
                return FireAtPositionResult.Disabled;
            }
            // Rounds reach 0 after the last shot or an EMP hit, and stay there until the reload
            // finishes.
            if (NumRounds == 0)
            {
                return FireAtPositionResult.Reloading;
            }
            // Range is measured from the weapon's Position, not the craft's centre.
            if ((position - Position).Magnitude() > WeaponData.WeaponRangeAmount)
            {
                return FireAtPositionResult.OutOfRange;
            }
            // The world rejects points off screen or on any player craft.
            if (!world.IsValidPlayerFireLoction(position, WeaponData.IsGun(), Parent))
            {
                return FireAtPositionResult.InvalidLocation;
            }
            return FireAtPositionResult.Success;
        }

        /// <summary>
        /// One round a call; a salvo weapon fires its salvo rounds from it,
        /// WeaponSalvoIntermissionAmount apart.
        /// </summary>
        public FireAtPositionResult FireAtPosition(Vector2 position)
        {
            var result = CanFire(position);
            if (result != FireAtPositionResult.Success)
            {
                return result;
            }
            if (WeaponData.WeaponSalvo == WeaponSalvo.Yes)
            {
                // With 3 salvo rounds and an intermission of 0.2, the queue holds delays 0, 0.2
                // and 0.4; the call below fires the first at once and Update fires the others.
                for (int i = 0; i < salvoRounds; i++)
                {
                    salvo.Add((i * WeaponData.WeaponSalvoIntermissionAmount, position, i));
                }
                FireSalvoRounds(0);
            }
            else
            {
                FireProjectile(position, 0);
            }
            // A salvo costs one round however many projectiles it queues.
            SpendRound();
            return result;
        }

        public void FireProjectile(Vector2 destination, int salvoCount)
        {
            // The ability flags are read when the projectile is created, so a salvo round that
            // leaves after a reload has ended them goes out without them.
            projectileFactory.CreateObject(this, world, Position, destination, WeaponData, DoubleDamageActivated, ExpandedAOEActivated, salvoCount);
        }

        public void Update(float deltaTime)
        {
            // Queued salvo rounds keep firing while the weapon reloads.
            FireSalvoRounds(deltaTime);
            // reloadTimeLeft is 0 when the weapon is loaded; the countdown can overshoot below 0,
            // and FinishReload resets it.
            if (reloadTimeLeft > 0)
            {
                reloadTimeLeft -= deltaTime;
                if (reloadTimeLeft <= 0)
                {
                    FinishReload();
                }
            }
            // A defence gun fires by itself at most once per update, spending one round each time,
            // while it has rounds and its ship is neither disabled nor dead.
            if (WeaponData.IsDefenceGun() && NumRounds > 0 && !Parent.Disabled && !Parent.IsDead)
            {
                FireDefenceGun();
            }
        }

        public void ProjectileHit(IPlayerProjectile projectile)
        {
            // Counts on both the weapon and the ship; a miss resets both.
            HitsInARow++;
            Parent.HitsInARow++;
        }

        public void ProjectileMissed(IPlayerProjectile projectile)
        {
            HitsInARow = 0;
            Parent.HitsInARow = 0;
        }

        public void EMPHit()
        {
            // Empties the weapon whatever it held and starts a full reload; abilities end when
            // that reload finishes.
            NumRounds = 0;
            StartReload();
        }

        public void SetPlayerMoving(bool isMoving)
        {
            playerMoving = isMoving;
        }

        public void AddOnCIWSFiredListener(OnCIWSFired listener)
        {
            ciwsFiredListeners += listener;
        }

        public void AddOnCIWSAbouttoFireListeners(OnCIWSAboutToFire listener)
        {
            ciwsAboutToFireListeners += listener;
        }

        /// <summary>
        /// Within WeaponArcAmount of the craft's Forward.
        /// </summary>
        public Vector2 GetSnapDirection(Vector2 wantedForward)
        {
            return Parent.Forward.RotateTowards(wantedForward, WeaponData.WeaponArcAmount);
        }

        /// <summary>
        /// True once, taking the hit, while HitDoesNoDamage is on.
        /// </summary>
        public bool ShipHit()
        {
            if (!hitDoesNoDamage)
            {
                return false;
            }
            hitDoesNoDamage = false;
            return true;
        }

        public float GetWeaponScale()
        {
            return Parent.GetWeaponScale(this);
        }

        public SpecialAbilityCategory GetSpecialAbilityType(SpecialAbility specialAbility)
        {
            switch (specialAbility)
            {
                case SpecialAbility.DoubleDamage:
                case SpecialAbility.ExpandedAOE:
                case SpecialAbility.DoubleReload:
                    return SpecialAbilityCategory.Attack;
                case SpecialAbility.DestroyAllMissiles:
                case SpecialAbility.HitDoesNoDamage:
                case SpecialAbility.ImmuneToDamage:
                case SpecialAbility.ExtraHullPoint:
                    return SpecialAbilityCategory.Defence;
                case SpecialAbility.AimIndicatorEnemy:
                case SpecialAbility.AimIndicatorMissiles:
                case SpecialAbility.SubmarineSurfaceLonger:
                case SpecialAbility.Citation:
                    return SpecialAbilityCategory.Support;
            }
            return SpecialAbilityCategory.None;
        }

        public void ShipKilled()
        {
            // Queued salvo rounds are dropped so that none fire after the ship is gone.
            salvo.Clear();
            EndSpecialAbilities();
        }

        /// <summary>
        /// Turns on the craft's unlocked abilities for this weapon until it next finishes
        /// reloading.
        /// </summary>
        public void ActivateSpecialAttackForShared()
        {
            if (Parent.Ability1Unlocked)
            {
                // Both abilities can be active at once; each unlocked one is added on its own.
                ActivateSpecialAbility(Parent.PlayerCraftData.SpecialAbility1);
            }
            if (Parent.Ability2Unlocked)
            {
                ActivateSpecialAbility(Parent.PlayerCraftData.SpecialAbility2);
            }
        }

        private void ActivateSpecialAbility(SpecialAbility ability)
        {
            // None and already active abilities are ignored, so listeners hear each activation
            // once.
            if (ability == SpecialAbility.None || abilities.Contains(ability))
            {
                return;
            }
            abilities.Add(ability);
            SetSpecialAbility(ability, true);
            // The world passes this on to its PowerupActivated listeners.
            world.PowerupActivated(true, this, ability);
        }

        private void EndSpecialAbilities()
        {
            // Iterates a copy because the loop removes from the list; each ability raises its own
            // notice with activated false.
            foreach (var ability in abilities.ToArray())
            {
                abilities.Remove(ability);
                SetSpecialAbility(ability, false);
                world.PowerupActivated(false, this, ability);
            }
        }

        /// <summary>
        /// The effects outside this weapon; the flags above report the rest.
        /// </summary>
        private void SetSpecialAbility(SpecialAbility ability, bool activated)
        {
            switch (ability)
            {
                case SpecialAbility.ImmuneToDamage:
                    // The immunity flag lives on the craft, so it covers hits on the whole ship.
                    Parent.SetImmuneToDamage(activated);
                    break;
                case SpecialAbility.ExtraHullPoint:
                    if (activated)
                    {
                        Parent.AddArmouredHull();
                    }
                    else
                    {
                        Parent.RemoveArmouredHull();
                    }
                    break;
                // Acts only on activation; ending this ability changes nothing.
                case SpecialAbility.DestroyAllMissiles:
                    if (activated)
                    {
                        world.DestroyAllMissilesInFlight();
                    }
                    break;
                case SpecialAbility.HitDoesNoDamage:
                    hitDoesNoDamage = activated;
                    break;
                case SpecialAbility.SubmarineSurfaceLonger:
                    // One world-wide flag; whichever weapon ends the ability clears it for the
                    // whole world.
                    world.SetSubmarineSurfaceActivated(activated);
                    break;
            }
        }

        private void FireSalvoRounds(float deltaTime)
        {
            // Each queued round's delay falls by deltaTime; rounds at or below 0 are collected and
            // removed before any fires. Called with 0 right after queuing, it fires only the
            // rounds with a delay of 0.
            salvo = salvo.ConvertAll(x => (delay: x.delay - deltaTime, x.destination, x.salvoCount));
            var due = salvo.FindAll(x => x.delay <= 0);
            salvo.RemoveAll(x => x.delay <= 0);
            foreach (var round in due)
            {
                FireProjectile(Scatter(round.destination), round.salvoCount);
            }
        }

        /// <summary>
        /// A point within TotalDeviation of the destination.
        /// </summary>
        private Vector2 Scatter(Vector2 destination)
        {
            // The distance is uniform in [0, deviation) and the angle in [0, 2π), so a deviation
            // of 10 can move a round up to 10 units in any direction.
            float distance = (float)random.NextDouble() * TotalDeviation.Value;
            float angle = (float)(random.NextDouble() * 2 * Math.PI);
            return destination + new Vector2(distance, 0).Rotate(angle);
        }

        /// <summary>
        /// Fires at the nearest enemy missile within range, damaging it, or every enemy within
        /// DamageRadius of it when the weapon damages multiple enemies.
        /// </summary>
        private void FireDefenceGun()
        {
            IEnemyMissile target = null;
            // Starting at the weapon's range means only missiles within range qualify; at equal
            // distances, the later missile in the list wins.
            float targetDistance = WeaponData.WeaponRangeAmount;
            foreach (var missile in world.EnemyMissiles)
            {
                float distance = (missile.Position - Position).Magnitude();
                if (distance <= targetDistance)
                {
                    target = missile;
                    targetDistance = distance;
                }
            }
            if (target == null)
            {
                return;
            }
            if (ciwsAboutToFireListeners != null)
            {
                ciwsAboutToFireListeners(this, target);
            }
            // Without DamagesMultipleEnemies only the target is damaged; with it, every enemy
            // craft and missile within DamageRadius plus its own BoundSize of the target is
            // damaged.
            var damaged = new List<IEnemy> { target };
            if (WeaponData.DamagesMultipleEnemies)
            {
                damaged = world.GetEnemiesNear(target.Position, DamageRadius);
            }
            foreach (var enemy in damaged)
            {
                // Damage comes from PlayerProjectile.GetDamage for each enemy's Category, and the
                // weapon's Position is passed as the origin.
                enemy.Damage(PlayerProjectile.GetDamage(WeaponData, enemy.Category, DoubleDamageActivated), Position);
            }
            if (ciwsFiredListeners != null)
            {
                ciwsFiredListeners(this, damaged);
            }
            SpendRound();
        }

        private void SpendRound()
        {
            // Reaching exactly 0 starts the reload.
            NumRounds--;
            if (NumRounds == 0)
            {
                StartReload();
            }
        }

        /// <summary>
        /// Every round comes back in WeaponReloadSpeedAmount, half with DoubleReload.
        /// </summary>
        private void StartReload()
        {
            // The duration is fixed when the reload starts: 6 s becomes 3 s only if DoubleReload
            // is already active, and a duration of 0 or less completes the reload at once.
            reloadDuration = WeaponData.WeaponReloadSpeedAmount * (DoubleReloadActivated ? 0.5f : 1);
            reloadTimeLeft = reloadDuration;
            if (reloadTimeLeft <= 0)
            {
                FinishReload();
            }
        }

        private void FinishReload()
        {
            reloadTimeLeft = 0;
            // Refills to TotalRounds and ends every ability; apart from the ship dying, this is
            // the only place abilities end.
            NumRounds = TotalRounds;
            EndSpecialAbilities();
        }

        private IWorldObjects world;
        private IPlayerProjectileFactory projectileFactory;
        private int salvoRounds;
        private float reloadTimeLeft;
        private float reloadDuration;
        /// <summary>
        /// Set by the HitDoesNoDamage ability and cleared by the first ShipHit that uses it up.
        /// </summary>
        private bool hitDoesNoDamage;
        private bool playerMoving;
        /// <summary>
        /// Active abilities in activation order, with no duplicates.
        /// </summary>
        private List<SpecialAbility> abilities = new List<SpecialAbility>();
        /// <summary>
        /// Pending salvo rounds: seconds until firing, aim point, and index within the salvo.
        /// </summary>
        private List<(float delay, Vector2 destination, int salvoCount)> salvo = new List<(float delay, Vector2 destination, int salvoCount)>();
        private OnCIWSFired ciwsFiredListeners;
        private OnCIWSAboutToFire ciwsAboutToFireListeners;
        /// <summary>
        /// One generator shared by all weapons for salvo scatter.
        /// </summary>
        private static Random random = new Random();
    }
}
