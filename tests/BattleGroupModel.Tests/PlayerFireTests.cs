/*
 * Checks how player weapons fire, refuse, reload and deal damage. Each test builds a fresh
 * two-ship world through TestWorld.Create and steps it with Run. The shots go through a weapon
 * taken from the primary or secondary ship, or through the world's network entry points. The test
 * then reads hit points, round counts, projectile lists or listener captures. Expected numbers
 * come from the tables in TestWorld: the naval gun deals 3 to surface and 2 to subsurface targets,
 * and each weapon starts with 2 rounds.
 */
using System.Collections.Generic;
using BattleGroupModel;
using Xunit;

namespace BattleGroupModel.Tests
{
    public class PlayerFireTests
    {
        /// <summary>
        /// The Iowa (gun, defence gun) at 500, 600 and the Cyclone (salvo missile) at 500, 700.
        /// </summary>
        private static TestWorld Create()
        {
            // The Iowa takes PlayerPosition1, so GetPrimaryShip returns it; the Cyclone takes
            // PlayerPosition2 and is the secondary ship.
            return TestWorld.Create(new PlayerCraftSpawn(PlayerCraftType.Iowa, new iVector2(500, 600)), new PlayerCraftSpawn(PlayerCraftType.Cyclone, new iVector2(500, 700)));
        }

        [Fact]
        public void AShotFliesAndDamagesTheNearestEnemyByItsCategory()
        {
            var test = Create();
            var frigate = test.Spawn(EnemyType.Frigate, 500, 400);
            var submarine = test.Spawn(EnemyType.Submarine, 530, 400);
            var gun = test.World.GetPrimaryShip().Weapon1;

            Assert.Equal(FireAtPositionResult.Success, gun.FireAtPosition(new Vector2(500, 400)));
            // Five 0.05 s steps leave the shell still in flight, so the frigate keeps its full 10
            // hit points; after 0.55 s in all it has landed and the surface damage of 3 leaves 7.
            test.Run(0.25f);
            Assert.Equal(10, frigate.HitPoints);
            test.Run(0.3f);
            Assert.Equal(7, frigate.HitPoints);
            // The test expects only the enemy nearest the aim point to be damaged, so the
            // submarine 30 units away keeps its 5 points.
            Assert.Equal(5, submarine.HitPoints);
            Assert.Equal(1, gun.HitsInARow);

            // Aiming at 535 puts the submarine nearest, so this shot deals the subsurface damage
            // of 2 (5 to 3) and the frigate stays at 7.
            gun.FireAtPosition(new Vector2(535, 400));
            test.Run(0.6f);
            Assert.Equal(7, frigate.HitPoints);
            Assert.Equal(3, submarine.HitPoints);
            // After two hits in a row the streak is read from the ship rather than the weapon and
            // is expected to be 2.
            Assert.Equal(2, test.World.GetPrimaryShip().HitsInARow);
        }

        [Fact]
        public void AMissResetsTheHitsInARow()
        {
            var test = Create();
            test.Spawn(EnemyType.Frigate, 500, 400);
            var gun = test.World.GetPrimaryShip().Weapon1;
            gun.FireAtPosition(new Vector2(500, 400));
            test.Run(0.6f);

            // No enemy is near 300, 400, so this shot misses; after a second of updates the streak
            // is expected back at 0 with no projectile left.
            gun.FireAtPosition(new Vector2(300, 400));
            test.Run(1);

            Assert.Equal(0, gun.HitsInARow);
            Assert.Empty(test.World.PlayerProjectiles);
        }

        [Fact]
        public void RefusalsAndTheReloadThatEndsThem()
        {
            var test = Create();
            var gun = test.World.GetPrimaryShip().Weapon1;

            // The Iowa sits at 500, 600, so 500, 100 is 500 units away, beyond the reach of the
            // Close-range gun in these tables.
            Assert.Equal(FireAtPositionResult.OutOfRange, gun.FireAtPosition(new Vector2(500, 100)));
            // 500, 700 is where the Cyclone sits and 300, 780 lies below the 768-high world; both
            // are refused as InvalidLocation rather than OutOfRange.
            Assert.Equal(FireAtPositionResult.InvalidLocation, gun.FireAtPosition(new Vector2(500, 700)));
            Assert.Equal(FireAtPositionResult.InvalidLocation, gun.FireAtPosition(new Vector2(300, 780)));
            // With 2 rounds from Weapon1Ammo, two shots succeed and the third is refused until a
            // reload.
            Assert.Equal(FireAtPositionResult.Success, gun.FireAtPosition(new Vector2(500, 400)));
            Assert.Equal(FireAtPositionResult.Success, gun.FireAtPosition(new Vector2(500, 400)));
            Assert.Equal(FireAtPositionResult.Reloading, gun.FireAtPosition(new Vector2(500, 400)));
            test.Run(1);
            // Twenty 0.05 s steps reach about half the reload, checked to one decimal place; 1.05
            // s more completes it and both rounds are back.
            Assert.Equal(0.5f, gun.NormalizedReloadTime, 1);
            test.Run(1.05f);
            Assert.Equal(2, gun.NumRounds);
            Assert.Equal(FireAtPositionResult.Success, gun.CanFire(new Vector2(500, 400)));
        }

        [Fact]
        public void ADisabledShipCannotFire()
        {
            var spawn = new PlayerCraftSpawn(PlayerCraftType.Iowa, new iVector2(500, 600));
            // Disabled has a private setter, so it is set on the spawn through its backing field
            // before the world is built from that spawn.
            TestWorld.Load(spawn, "Disabled", true);
            var test = TestWorld.Create(spawn);
            test.Run(0.05f);

            Assert.Equal(FireAtPositionResult.Disabled, test.World.GetPrimaryShip().Weapon1.FireAtPosition(new Vector2(500, 400)));
        }

        [Fact]
        public void ASalvoFiresItsRoundsApartAndScattered()
        {
            var test = Create();
            var missile = test.World.GetSecondaryShip().Weapon1;

            // The first of the 3 salvo rounds leaves at once and uses one of the 2 rounds; the
            // other two follow 0.5 s apart while IsFiring stays true.
            Assert.Equal(FireAtPositionResult.Success, missile.FireAtPosition(new Vector2(500, 300)));
            Assert.Equal(1, missile.NumRounds);
            Assert.Single(test.World.PlayerProjectiles);
            Assert.True(missile.IsFiring);
            // The first round is read from the list directly because the listener below is
            // attached only after that round was added.
            var destinations = new List<Vector2> { test.World.PlayerProjectiles[0].Destination };
            test.World.PlayerProjectileAddedListener += x => destinations.Add(x.Destination);
            // 21 steps cover 1.05 s, enough for rounds at about 0.5 s and 1.0 s; SalvoDeviation 10
            // keeps every destination within 10 units of the aim.
            test.Run(1.05f);

            Assert.Equal(3, destinations.Count);
            Assert.False(missile.IsFiring);
            Assert.All(destinations, x => Assert.True((x - new Vector2(500, 300)).Magnitude() <= 10));
        }

        [Fact]
        public void TheDefenceGunShootsDownAMissileAndTellsItsListeners()
        {
            var test = Create();
            var defenceGun = test.World.GetPrimaryShip().Weapon2;
            var aboutToFire = new List<IEnemy>();
            var fired = new List<IEnemy>();
            defenceGun.AddOnCIWSAbouttoFireListeners((weapon, target) => aboutToFire.Add(target));
            defenceGun.AddOnCIWSFiredListener((weapon, damaged) => fired.AddRange(damaged));
            // The missile flies straight down from 500, 100 toward the Iowa at 500, 600.
            var missile = test.World.EnemyMissileFactory.CreateObject(test.World, new Vector2(500, 100), new Vector2(500, 600), new Vector2(0, 1),
                EnemyMissileLaunchType.Surface, 0, 0, false, EnemyMissileDamageType.Normal, null, EnemyMissileType.Missile, false);

            // After 1 s the missile is still alive; by 1.5 s the defence gun has fired once (2
            // rounds to 1) and destroyed it.
            test.Run(1);
            Assert.Single(test.World.EnemyMissiles);
            test.Run(0.5f);

            Assert.Empty(test.World.EnemyMissiles);
            Assert.True(missile.IsDead);
            Assert.Equal(new List<IEnemy> { missile }, aboutToFire);
            Assert.Equal(new List<IEnemy> { missile }, fired);
            Assert.Equal(1, defenceGun.NumRounds);
            // Hit points still equal to the Iowa's HullStrength of 3 show the missile never
            // reached the ship.
            Assert.Equal(3, test.World.GetPrimaryShip().HitPoints);
        }

        [Fact]
        public void FireFromTheNetworkReachesTheWeaponWithThatID()
        {
            var test = Create();
            var sent = new List<int>();
            test.World.AddSendWeaponFireLisetner((x, y, weaponID) => sent.Add(weaponID));
            var missile = test.World.GetSecondaryShip().Weapon1;

            // The aim goes to the weapon whose WeaponID matches, so the Cyclone's missile drops to
            // 1 round while the Iowa's gun keeps 2.
            test.World.Network_FireWeapon(500, 300, missile.WeaponID);
            // Only Send_FireWeapon is expected to reach the send listeners: sent ends with exactly
            // one entry after both calls.
            test.World.Send_FireWeapon(500, 300, missile.WeaponID);

            Assert.Equal(1, missile.NumRounds);
            Assert.Equal(2, test.World.GetPrimaryShip().Weapon1.NumRounds);
            Assert.Equal(new List<int> { missile.WeaponID }, sent);
        }
    }
}
