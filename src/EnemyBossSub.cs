/*
 * Runs a submarine boss as a timed state machine. It surfaces for 2 seconds and then stays
 * surfaced until a damage phase is crossed. After that it submerges for 2 seconds and hides for
 * 15, then jumps to the next waypoint and surfaces again. SetMode is the one place that sets the
 * timer, the damage gate, the craft mode and the hidden flag for each state. Damage ignores hits
 * unless the boss is surfacing or surfaced.
 */
using System.Collections.Generic;

namespace BattleGroupModel
{
    class EnemyBossSub : EnemyBoss
    {
        public List<Waypoint> waypoints;

        public EnemyBossSub(IWorldObjects worldObjects, IEnemyCraftData data, EnemySpawn enemySpawnData)
            : base(worldObjects, data, enemySpawnData)
        {
            this.worldObjects = worldObjects;
            waypoints = enemySpawnData.Waypoints;
            EnemyCraftMode = EnemyCraftMode.Normal;
            // Starts the boss at the first waypoint and leaves the index at 1, or at 0 when there
            // is only one waypoint.
            SetMode(BossSubMode.Surfacing);
            MoveToNextWaypoint();
        }

        /// <summary>
        /// Requires a non-empty waypoint list, because indexing an empty list throws.
        /// </summary>
        private void MoveToNextWaypoint()
        {
            // Wraps to the first waypoint after the last, so the boss cycles through them.
            // Value assumes the world returns a position.
            Position = worldObjects.GetPosition(waypoints[waypointIndex]).Value;
            waypointIndex = (waypointIndex + 1) % waypoints.Count;
        }

        public override void Update(float deltaTime)
        {
            switch(bossMode)
            {
                case BossSubMode.Surfacing:
                    UpdateSurfacing(deltaTime);
                    break;
                case BossSubMode.Surfaced:
                    UpdateSurfaced(deltaTime);
                    break;
                case BossSubMode.Submerging:
                    UpdateSubmerging(deltaTime);
                    break;
                case BossSubMode.Hidden:
                    UpdateHidden(deltaTime);
                    break;
            }
        }

        private void UpdateHidden(float deltaTime)
        {
            modeFinishTime -= deltaTime;
            if (modeFinishTime <= 0.0f)
            {
                MoveToNextWaypoint();
                SetMode(BossSubMode.Surfacing);
            }
        }

        private void UpdateSubmerging(float deltaTime)
        {
            modeFinishTime -= deltaTime;
            if (modeFinishTime <= 0.0f)
            {
                SetMode(BossSubMode.Hidden);
            }
        }

        /// <summary>
        /// No timer runs while surfaced, so the boss leaves this state only through
        /// TriggerNextPhase.
        /// </summary>
        private void UpdateSurfaced(float deltaTime)
        {
            EnemyCraftMode = EnemyCraftMode.Second;
        }

        private void UpdateSurfacing(float deltaTime)
        {
            modeFinishTime -= deltaTime;
            if (modeFinishTime <= 0.0f)
            {
                SetMode(BossSubMode.Surfaced);
            }
        }

        protected override void TriggerNextPhase()
        {
            base.TriggerNextPhase();

            // If the hit that crossed the phase also brought hit points to zero or below, the boss
            // does not submerge.
            if (HitPoints <= 0)
                return;

            SetMode(BossSubMode.Submerging);
        }

        private void SetMode(BossSubMode bossSubMode)
        {
            bossMode = bossSubMode;
            if (bossSubMode == BossSubMode.Hidden)
            {
                modeFinishTime = 15.0f;
            }
            else
            {
                modeFinishTime = 2.0f;
            }
            // Only a surfacing or surfaced boss takes damage. While submerging or hidden it is
            // immune and flagged hidden.
            canBeDamaged = bossSubMode == BossSubMode.Surfacing
                           || bossSubMode == BossSubMode.Surfaced;

            EnemyCraftMode = bossSubMode == BossSubMode.Surfaced ? EnemyCraftMode.Second : EnemyCraftMode.Normal;
            IsHidden = bossSubMode == BossSubMode.Submerging || bossSubMode == BossSubMode.Hidden;
        }

        public override void Damage(int damage, Vector2? damageOrigin)
        {
            // This check runs before EnemyBoss.Damage, so a hit on a submerged or hidden boss
            // reaches neither the base damage nor the phase check.
            if (!canBeDamaged)
                return;

            base.Damage(damage, damageOrigin);
        }

        private int waypointIndex;
        private BossSubMode bossMode;
        private float modeFinishTime;
        private bool canBeDamaged;
        private IWorldObjects worldObjects;
    }
}
