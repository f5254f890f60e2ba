namespace BattleGroupModel
{
    /// <summary>
    /// Every TimeBetweenAttacks, when its parent may fire at a target in range, launches an attack
    /// of LaunchesPerAttack missiles TimeBetweenLaunches apart. The attack lasts until the time of
    /// the launch after its last, so StillFiring is seen for at least one update.
    /// </summary>
    class MissileLaunchComponent : IWeaponComponent
    {
        public MissileLaunchComponent(IMissileLaunchComponentParent parent, int index, EnemyMissileType missileType, EnemyMissileDamageType damageType,
                                      float timeBetweenAttacks, float timeBetweenLaunches, int launchesPerAttack, float maximumRange)
        {
            this.parent = parent;
            this.missileType = missileType;
            this.damageType = damageType;
            this.timeBetweenAttacks = timeBetweenAttacks;
            this.timeBetweenLaunches = timeBetweenLaunches;
            this.launchesPerAttack = launchesPerAttack;
            this.maximumRange = maximumRange;
            Index = index;
            NextAttackTime = timeBetweenAttacks;
        }

        /// <summary>
        /// 0 for the primary launcher, 1 for the secondary.
        /// </summary>
        public int Index { get; private set; }

        /// <summary>
        /// Times on this component's clock, which starts at 0 when it is made.
        /// </summary>
        public float? NextLaunchTime { get; private set; }
        public float? NextAttackTime { get; private set; }

        public bool StillFiring { get { return NextLaunchTime != null; } }

        public void Update(float deltaTime)
        {
            time += deltaTime;
            if (NextLaunchTime != null)
            {
                if (time >= NextLaunchTime.Value)
                {
                    LaunchNext();
                }
                return;
            }
            if (time >= NextAttackTime.Value && CanAttack())
            {
                NextAttackTime = time + timeBetweenAttacks;
                NextLaunchTime = time;
                launchesLeft = launchesPerAttack;
                LaunchNext();
            }
        }

        private bool CanAttack()
        {
            if (!parent.CanFire(missileType) || parent.IsInactive())
            {
                return false;
            }
            var target = parent.GetTargetPosition();
            return target != null && (maximumRange == 0 || (target.Value - parent.Position).Magnitude() <= maximumRange);
        }

        private void LaunchNext()
        {
            if (launchesLeft == 0)
            {
                NextLaunchTime = null;
                return;
            }
            launchesLeft--;
            NextLaunchTime += timeBetweenLaunches;
            var target = parent.GetTargetPosition();
            if (target != null)
            {
                parent.Launch(target.Value, missileType, damageType, this);
            }
        }

        private IMissileLaunchComponentParent parent;
        private EnemyMissileType missileType;
        private EnemyMissileDamageType damageType;
        private float timeBetweenAttacks;
        private float timeBetweenLaunches;
        private int launchesPerAttack;
        private float maximumRange;
        private float time;
        private int launchesLeft;
    }
}
