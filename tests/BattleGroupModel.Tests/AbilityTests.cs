/*
 * Tests the primary ship's special abilities on a world with one ship at (500, 600), with its two
 * ability unlock flags set for each test. Activating the first weapon's shared special attack
 * switches on the unlocked abilities. The tests check which abilities come on, how long they last,
 * how hits are absorbed and how enemy missiles are cleared.
 */
using System.Collections.Generic;
using BattleGroupModel;
using Xunit;

namespace BattleGroupModel.Tests
{
    public class AbilityTests
    {
        /// <summary>
        /// Places a single ship of the given type as a phase 0 entry at time 0 and copies both
        /// unlock flags onto the script.
        /// </summary>
        private static TestWorld Create(PlayerCraftType type, bool ability1Unlocked, bool ability2Unlocked)
        {
            var spawns = new List<PlayerCraftSpawns> { TestWorld.Entry(0, 0, new PlayerCraftSpawn(type, new iVector2(500, 600))) };
            var script = new PlayerCraftSpawnsList(spawns, TestWorld.Ships())
            {
                PrimaryShipAbility1Unlocked = ability1Unlocked,
                PrimaryShipAbility2Unlocked = ability2Unlocked,
            };
            return TestWorld.Create(script, TestWorld.Ships(), TestWorld.Weapons());
        }

        [Fact]
        public void AbilitiesLastUntilTheWeaponNextFinishesReloading()
        {
            var test = Create(PlayerCraftType.Iowa, true, true);
            var told = new List<string>();
            // Records each notice as "activated ability", so both the order of the on and off
            // notices and their pairing can be asserted.
            test.World.AddPowerupActivatedListener((activated, weapon, ability) => told.Add(activated + " " + ability));
            var ship = test.World.GetPrimaryShip();
            var gun = ship.Weapon1;
            var frigate = test.Spawn(EnemyType.Frigate, 500, 400);

            gun.ActivateSpecialAttackForShared();
            // One activation reports both abilities, double damage first.
            Assert.Equal(new List<string> { "True DoubleDamage", "True ImmuneToDamage" }, told);
            Assert.True(gun.DoubleDamageActivated);
            Assert.True(gun.DefenceAbilityActivated);
            gun.FireAtPosition(new Vector2(500, 400));
            // The frigate is 200 units above the ship, and 0.6 s is enough for the doubled shot to
            // land.
            test.Run(0.6f);
            ship.Damage(1, null);
            Assert.Equal(4, frigate.HitPoints);
            // The ship reads 3 during the defence ability. After the abilities end, the same
            // single point of damage takes it to 2.
            Assert.Equal(3, ship.HitPoints);

            gun.FireAtPosition(new Vector2(500, 400));
            // 2.05 s lets the second shot's reload finish, which switches both abilities off in
            // the same order they came on.
            test.Run(2.05f);
            Assert.Equal(new List<string> { "True DoubleDamage", "True ImmuneToDamage", "False DoubleDamage", "False ImmuneToDamage" }, told);
            Assert.False(gun.DoubleDamageActivated);
            ship.Damage(1, null);
            Assert.Equal(2, ship.HitPoints);
        }

        [Fact]
        public void DefenceAbilitiesTakeHitsOneAtATime()
        {
            var test = Create(PlayerCraftType.Cyclone, true, true);
            var ship = test.World.GetPrimaryShip();

            // The Cyclone's defence ability is the armoured hull, which stays on through the first
            // hit and is gone after the second.
            ship.Weapon1.ActivateSpecialAttackForShared();
            Assert.True(ship.ArmouredHull);
            ship.Damage(1, null);
            Assert.True(ship.ArmouredHull);
            ship.Damage(1, null);
            Assert.False(ship.ArmouredHull);
            // After the second hit the ship reads 2, and the third hit lowers it by one, with no
            // armour left.
            Assert.Equal(2, ship.HitPoints);
            ship.Damage(1, null);
            Assert.Equal(1, ship.HitPoints);
        }

        [Fact]
        public void LockedAbilitiesStayOff()
        {
            // Ability 1 is locked and ability 2 unlocked, so only the defence ability should
            // switch on.
            var test = Create(PlayerCraftType.Iowa, false, true);
            var gun = test.World.GetPrimaryShip().Weapon1;

            gun.ActivateSpecialAttackForShared();

            Assert.False(gun.DoubleDamageActivated);
            Assert.True(gun.DefenceAbilityActivated);
        }

        [Fact]
        public void DestroyAllMissilesClearsTheMissilesInFlight()
        {
            var ships = TestWorld.Ships();
            // The ship list is changed before the world is built from it, so the spawned ship gets
            // DestroyAllMissiles as ability 1.
            ships[1].SpecialAbility1 = SpecialAbility.DestroyAllMissiles;
            var script = new PlayerCraftSpawnsList(new List<PlayerCraftSpawns> { TestWorld.Entry(0, 0, new PlayerCraftSpawn(PlayerCraftType.Cyclone, new iVector2(500, 600))) }, ships)
            {
                PrimaryShipAbility1Unlocked = true,
            };
            var test = TestWorld.Create(script, ships, TestWorld.Weapons());
            var frigate = test.Spawn(EnemyType.Frigate, 500, 100);
            // After 2.1 s the frigate at (500, 100) has exactly one missile in flight.
            test.Run(2.1f);
            Assert.Single(test.World.EnemyMissiles);

            test.World.GetPrimaryShip().Weapon1.ActivateSpecialAttackForShared();

            Assert.Empty(test.World.EnemyMissiles);
            // The ability removes missiles only; the frigate that launched them is untouched.
            Assert.False(frigate.IsDead);
        }
    }
}
