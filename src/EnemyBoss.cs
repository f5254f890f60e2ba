/*
 * Models a boss whose hit points are split into damage phases. Each time hit points fall to or
 * below a threshold, the world is told to advance its phase and the threshold drops by a fixed
 * step. Killing the boss first kills every other enemy craft and enemy missile in the world, then
 * runs the base kill. Both loops work from copied lists, so they are unaffected if Kill changes
 * the world's collections.
 */
using System.Collections.Generic;

namespace BattleGroupModel
{
    class EnemyBoss : EnemyCraft
    {
        public EnemyBoss(IWorldObjects worldObjects, IEnemyCraftData data, EnemySpawn enemySpawnData)
            : base(worldObjects, (Vector2)enemySpawnData.StartPosition, data, enemySpawnData.ShowAimpointHelperTime, enemySpawnData.ShowAimpointHelperOnProjectileTime, enemySpawnData)
        {
            isBoss = true;
            this.worldObjects = worldObjects;
            Target = enemySpawnData.Target;

            // Example: 100 hit points gives a step of 100/4+1 = 26 and a first threshold of 74.
            // Later thresholds are 48, 22 and then -4.
            NextPhaseDamageAmount = data.HitPoints / 4 + 1;
            NextPhaseHitPoints = data.HitPoints - NextPhaseDamageAmount;
        }

        public override void Damage(int damage, Vector2? damageOrigin)
        {
            // While inactive, the base call still runs with zero damage and no phase check
            // follows.
            if(IsInactive())
            {
                base.Damage(0, damageOrigin);
                return;
            }
            base.Damage(damage, damageOrigin);
            // Only one threshold is passed per Damage call, so a single large hit that skips
            // several thresholds triggers just one phase.
            if (HitPoints <= NextPhaseHitPoints)
            {
                TriggerNextPhase();
            }
        }

        protected virtual void TriggerNextPhase()
        {
            worldObjects.TriggerNextPhase();
            NextPhaseHitPoints -= NextPhaseDamageAmount;
            CurrentDamagePhase++;
        }

        public override void Kill()
        {
            {
                List<IEnemyCraft> enemies = new List<IEnemyCraft>(worldObjects.EnemyCrafts);
                foreach (IEnemyCraft enemy in enemies)
                {
                    if (enemy != this)
                        enemy.Kill();
                }
            }

            {
                List<IEnemyMissile> missiles = new List<IEnemyMissile>(worldObjects.EnemyMissiles);
                foreach (IEnemyMissile missile in missiles)
                {
                    if (missile != this)
                        missile.Kill();
                }
                
                base.Kill();
            }
        }

        public override void Update(float deltaTime)
        {
            base.Update(deltaTime);
        }

        private int NextPhaseDamageAmount;
        private int NextPhaseHitPoints;
        private IWorldObjects worldObjects;
    }
}
