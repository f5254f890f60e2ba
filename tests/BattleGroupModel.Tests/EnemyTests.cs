/*
 * Tests enemy craft against two Cyclones placed side by side. The tests cover how enemies move
 * along waypoints and leave the world, where and when their missiles are launched, what those
 * missiles do to the targeted ship slot, the world's missile cap, and how boss damage phases
 * trigger. SpawnFrigate puts a frigate 300 units above the targeted ship, so missile destinations
 * and timings can be asserted directly.
 */
using System.Collections.Generic;
using BattleGroupModel;
using Xunit;

namespace BattleGroupModel.Tests
{
    public class EnemyTests
    {
        /// <summary>
        /// Cyclones at 500, 600 and 300, 600: no defence guns to shoot missiles down.
        /// </summary>
        private static TestWorld Create()
        {
            return TestWorld.Create(new PlayerCraftSpawn(PlayerCraftType.Cyclone, new iVector2(500, 600)), new PlayerCraftSpawn(PlayerCraftType.Cyclone, new iVector2(300, 600)));
        }

        /// <summary>
        /// Both target slots get the same position, so the frigate aims at that ship whichever slot
        /// it picks. A single FireSpread entry carries the spread, and the default of 0 aims
        /// straight at the target.
        /// </summary>
        private static IEnemyCraft SpawnFrigate(TestWorld test, int x, PlayerCraftPosition target, float spread = 0)
        {
            var spawn = new EnemySpawn { EnemyType = EnemyType.Frigate, StartPosition = new iVector2(x, 300) };
            spawn.Target.PlayerCraftPosition = target;
            spawn.Target.PlayerCraftPosition2 = target;
            spawn.Target.FireSpread.Add(new FireSpread { Spread = spread });
            return (IEnemyCraft)test.World.SpawnEnemy(spawn);
        }

        [Fact]
        public void ACraftFliesItsWaypointsThenLeavesTheWorld()
        {
            var test = Create();
            // The fighter starts above the world at (500, -50) and flies to (500, 300), then to
            // (800, 300).
            var fighter = test.Spawn(EnemyType.Fighter, 500, -50, new iVector2(500, 300), new iVector2(800, 300));

            test.Run(1.8f);
            // The first waypoint was 350 units away. By 1.8 s it has been passed and the second
            // waypoint is current.
            Assert.Equal(800, fighter.CurrentWaypoint.Position.X);
            Assert.Equal(300, fighter.Position.Y, 0);
            test.Run(1.6f);
            // 1.6 s more passes (800, 300), which leaves no current waypoint. Y stays 300 because
            // the leg was level.
            Assert.Null(fighter.CurrentWaypoint);
            Assert.Equal(300, fighter.Position.Y, 0);
            test.Run(1.5f);

            Assert.True(fighter.WentOutOfBounds);
            Assert.False(fighter.IsDead);
            // Leaving the bounds removes the craft from EnemyCrafts without counting as a death.
            Assert.Empty(test.World.EnemyCrafts);
        }

        [Fact]
        public void AHelicopterStopsAtAWaypointFiresAndOnlyThenGoesOn()
        {
            var test = Create();
            var launched = 0;
            test.World.EnemyMissileAddedListener += x => launched++;
            var helicopter = test.Spawn(EnemyType.Helicopter, 500, 100, new iVector2(500, 200), new iVector2(800, 200));

            // Steps in 0.05 s slices, at most 100 of them (5 s), and stops at the first launch, so
            // the position can be checked at that moment.
            for (int i = 0; i < 100 && launched == 0; i++)
            {
                test.Run(0.05f);
            }
            Assert.Equal(1, launched);
            // The first missile is fired within 3 units of the first waypoint.
            Assert.True((helicopter.Position - new Vector2(500, 200)).Magnitude() < 3);
            test.Run(0.3f);
            // A second missile follows 0.3 s later while the helicopter is still at the waypoint.
            Assert.Equal(2, launched);
            Assert.True((helicopter.Position - new Vector2(500, 200)).Magnitude() < 3);
            test.Run(2);

            // Only after firing does it move on, past x = 600, with no further launches.
            Assert.True(helicopter.Position.X > 600);
            Assert.Equal(2, launched);
        }

        [Fact]
        public void AMissileHitsTheHullOfTheTargetSlotUntilTheShipIsDestroyed()
        {
            var test = Create();
            var removed = new List<IPlayerCraft>();
            test.World.PlayerCraftRemovedListener += x => removed.Add(x);
            var target = test.World.GetSecondaryShip();
            // The frigate at (300, 300) aims at PlayerPosition2, the secondary ship at (300, 600).
            SpawnFrigate(test, 300, PlayerCraftPosition.PlayerPosition2);

            test.Run(2.05f);
            var missile = Assert.Single(test.World.EnemyMissiles);
            Assert.Equal(new Vector2(300, 600), missile.Destination);
            test.Run(1.6f);
            Assert.True(missile.HitPlayer);
            Assert.Equal(1, target.HitPoints);
            // The hit lowers the secondary ship to 1 and leaves the primary ship at 2, so only the
            // target slot is damaged.
            Assert.Equal(2, test.World.GetPrimaryShip().HitPoints);
            test.Run(2);

            Assert.True(target.IsDead);
            Assert.Equal(new List<IPlayerCraft> { target }, removed);
            // Further missiles destroy the ship. The removal listener is told once, and the
            // secondary slot becomes empty.
            Assert.Null(test.World.GetSecondaryShip());
        }

        [Fact]
        public void FireSpreadTurnsTheMissileAndAMissIsTold()
        {
            var test = Create();
            var missed = new List<IEnemyMissile>();
            test.World.EnemyMissileAddedListener += x => x.AddBombMissedTargetListener(missed.Add);
            // From (500, 300) the target is (0, 300) away. A spread of 90 turns that a quarter
            // turn to (-300, 0), which gives the asserted destination of (200, 300).
            SpawnFrigate(test, 500, PlayerCraftPosition.PlayerPosition1, 90);

            test.Run(2.05f);
            var missile = Assert.Single(test.World.EnemyMissiles);
            Assert.Equal(200, missile.Destination.X, 1);
            Assert.Equal(300, missile.Destination.Y, 1);
            test.Run(1.6f);

            // The miss is reported for this missile, and the ship keeps 2 hit points.
            Assert.Equal(new List<IEnemyMissile> { missile }, missed);
            Assert.False(missile.HitPlayer);
            Assert.Equal(2, test.World.GetPrimaryShip().HitPoints);
        }

        [Fact]
        public void AnEMPMissileEmptiesTheShipsWeaponsInsteadOfHittingTheHull()
        {
            var test = Create();
            // The frigate's shared data is changed before it spawns, so its missiles carry EMP
            // damage.
            test.World.GetData(EnemyType.Frigate).EnemyMissileDamageType = EnemyMissileDamageType.EMP;
            var ship = test.World.GetPrimaryShip();
            var hits = 0;
            ship.AddHitByEMPListener(() => hits++);
            SpawnFrigate(test, 500, PlayerCraftPosition.PlayerPosition1);

            test.Run(3.6f);

            // The EMP calls the listener once, empties Weapon1's rounds and leaves the hull at 2.
            Assert.Equal(1, hits);
            Assert.Equal(0, ship.Weapon1.NumRounds);
            Assert.Equal(2, ship.HitPoints);
        }

        [Fact]
        public void TheMissileCapStopsLaunchesAndOneShipUsesItsOwnCap()
        {
            var test = TestWorld.Create(new PlayerCraftSpawn(PlayerCraftType.Cyclone, new iVector2(500, 600)));
            // With one ship the one-ship cap applies, and a cap of 0 blocks the first launch.
            test.World.MaximumMissilesOneShip = 0;
            SpawnFrigate(test, 500, PlayerCraftPosition.PlayerPosition1);

            test.Run(2.05f);

            Assert.True(test.World.MaximumMissilesReached);
            Assert.Empty(test.World.EnemyMissiles);
        }

        [Fact]
        public void TheBossTriggersAPhaseAtEachBandAndItsDeathClearsTheWave()
        {
            var test = Create();
            var boss = test.Spawn(EnemyType.Boss, 500, 200);
            var fighter = test.Spawn(EnemyType.Fighter, 100, 100);
            // A missile is created directly through the factory, so the boss's death can be seen
            // to clear missiles as well as craft.
            test.World.EnemyMissileFactory.CreateObject(test.World, new Vector2(100, 100), new Vector2(100, 700), new Vector2(0, 1),
                EnemyMissileLaunchType.Surface, 0, 0, false, EnemyMissileDamageType.Normal, null, EnemyMissileType.Missile, false);

            // Damage is cumulative. 26 crosses the first band; 36 in total stays inside it; 52
            // reaches the second phase.
            boss.Damage(26, null);
            Assert.Equal(1, test.PhasesTriggered);
            boss.Damage(10, null);
            Assert.Equal(1, test.PhasesTriggered);
            boss.Damage(16, null);
            Assert.Equal(2, boss.CurrentDamagePhase);
            // The boss's death kills the fighter too and empties both the craft and missile lists.
            boss.Damage(100, null);

            Assert.True(boss.IsDead);
            Assert.True(fighter.IsDead);
            Assert.Empty(test.World.EnemyCrafts);
            Assert.Empty(test.World.EnemyMissiles);
        }

        [Fact]
        public void TheSubmarineBossIsHitOnlyWhenUpAndSurfacesAtTheNextWaypoint()
        {
            var test = Create();
            // Spawned at (0, 0), the submarine boss is placed on its first waypoint instead.
            var boss = test.Spawn(EnemyType.BossSub, 0, 0, new iVector2(300, 300), new iVector2(700, 300));
            Assert.Equal(new Vector2(300, 300), boss.Position);

            boss.Damage(10, null);
            test.Run(2.05f);
            Assert.Equal(EnemyCraftMode.Second, boss.EnemyCraftMode);
            boss.Damage(16, null);
            Assert.Equal(1, test.PhasesTriggered);
            Assert.True(boss.IsHidden);
            boss.Damage(10, null);
            test.Run(2.05f);
            boss.Damage(10, null);
            // Four hits of 46 in total were dealt, some while hidden. The boss keeps 74 hit
            // points, since only hits while it is up count.
            Assert.Equal(74, boss.HitPoints);

            test.Run(15);
            Assert.False(boss.IsHidden);
            // After 15 s it surfaces at the next waypoint, (700, 300).
            Assert.Equal(new Vector2(700, 300), boss.Position);
            boss.Damage(26, null);
            test.Run(17.1f);

            Assert.Equal(new Vector2(300, 300), boss.Position);
            // 26 more damage triggers the second phase. After 17.1 s the boss is back on the first
            // waypoint.
            Assert.Equal(2, test.PhasesTriggered);
        }
    }
}
