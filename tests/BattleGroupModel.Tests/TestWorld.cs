/*
 * Builds complete test worlds from inline data tables and drives them with fixed time steps.
 * Ships, Weapons and Enemies supply the data that the tests' numbers depend on. Entry packs ships
 * into a script entry, and Create passes the script and tables to WorldObjects.Init along with
 * callbacks. After creation a test spawns enemies with Spawn and advances time with Run. Load sets
 * private-setter properties on data objects before they are handed to Create. The assembly
 * attribute makes xUnit run all test classes one after another.
 */
using System.Collections.Generic;
using System.Reflection;
using BattleGroupModel;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace BattleGroupModel.Tests
{
    /// <summary>
    /// Builds the data and the world as the front end would: a script, the tables, Init with
    /// callbacks that spawn through the enemy factory and count phases.
    /// </summary>
    class TestWorld
    {
        /// <summary>
        /// Set by Create; tests reach the ships, projectile lists and events through it.
        /// </summary>
        public WorldObjects World;
        /// <summary>
        /// Incremented by the phase callback handed to Init; nothing in this class reads it.
        /// </summary>
        public int PhasesTriggered;

        /// <summary>
        /// Sets a private setter's property as a field-based loader would.
        /// </summary>
        public static void Load(object target, string property, object value)
        {
            // Works only for auto-properties, whose hidden backing field is named
            // <Property>k__BackingField; for any other property GetField returns null and SetValue
            // throws NullReferenceException.
            target.GetType().GetField("<" + property + ">k__BackingField", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(target, value);
        }

        public static PlayerCraftSpawns Entry(int phase, float time, PlayerCraftSpawn playerPosition1, PlayerCraftSpawn playerPosition2 = null)
        {
            // Phase and Time place the entry in the script; WorldTests uses Time 1 to make a ship
            // start moving one second in.
            var entry = new PlayerCraftSpawns { Phase = phase, Time = time };
            entry.SetSpawn(PlayerCraftPosition.PlayerPosition1, playerPosition1);
            // A null second spawn leaves PlayerPosition2 unset, giving a single-ship world.
            if (playerPosition2 != null)
            {
                entry.SetSpawn(PlayerCraftPosition.PlayerPosition2, playerPosition2);
            }
            return entry;
        }

        public static List<PlayerCraftData> Ships()
        {
            return new List<PlayerCraftData>
            {
                new PlayerCraftData
                {
                    // The Iowa's HullStrength of 3 and its two-round weapons are the values
                    // PlayerFireTests asserts against.
                    PlayerCraftType = PlayerCraftType.Iowa, ShipLengthType = ShipLengthType.Long, Bounds = new iVector2(160, 40), HullStrength = 3,
                    Weapon1 = WeaponType.NavalGunI, Weapon1Ammo = 2, Weapon2 = WeaponType.DefenceGunI, Weapon2Ammo = 2,
                    SpecialAbility1 = SpecialAbility.DoubleDamage, SpecialAbility2 = SpecialAbility.ImmuneToDamage,
                },
                new PlayerCraftData
                {
                    PlayerCraftType = PlayerCraftType.Cyclone, ShipLengthType = ShipLengthType.Short, Bounds = new iVector2(80, 20), HullStrength = 2,
                    Weapon1 = WeaponType.AAMissileI, Weapon1Ammo = 2, Weapon1SalvoRounds = 3,
                    SpecialAbility1 = SpecialAbility.HitDoesNoDamage, SpecialAbility2 = SpecialAbility.ExtraHullPoint,
                },
            };
        }

        public static List<PlayerWeaponData> Weapons()
        {
            return new List<PlayerWeaponData>
            {
                new PlayerWeaponData
                {
                    // Damage per category drives the fire tests: 3 to surface (frigate 10 to 7)
                    // and 2 to subsurface (submarine 5 to 3).
                    WeaponType = WeaponType.NavalGunI, WeaponRange = WeaponRange.Close, WeaponVelocity = WeaponVelocity.Fast, WeaponRadius = WeaponDamageRadius.Small,
                    WeaponReloadSpeed = WeaponReloadSpeed.Fast, WeaponDamageAir = 1, WeaponDamageSurface = 3, WeaponDamageSubsurface = 2,
                },
                new PlayerWeaponData
                {
                    WeaponType = WeaponType.DefenceGunI, WeaponRange = WeaponRange.Close, WeaponRadius = WeaponDamageRadius.Small,
                    WeaponReloadSpeed = WeaponReloadSpeed.Medium, WeaponDamageAir = 1,
                },
                new PlayerWeaponData
                {
                    WeaponType = WeaponType.AAMissileI, WeaponRange = WeaponRange.Far, WeaponVelocity = WeaponVelocity.Instant, WeaponRadius = WeaponDamageRadius.Direct,
                    WeaponReloadSpeed = WeaponReloadSpeed.Fast, WeaponSalvo = WeaponSalvo.Yes, WeaponSalvoIntermissionAmount = 0.5f, SalvoDeviation = 10, WeaponDamageAir = 2,
                },
            };
        }

        public static List<EnemyCraftData> Enemies()
        {
            // Each entry's HitPoints is the starting value the tests read, so changing it changes
            // the expected numbers.
            return new List<EnemyCraftData>
            {
                new EnemyCraftData { EnemyType = EnemyType.Fighter, EnemyCategory = Category.Air, HitPoints = 2, Speed = 200, Size = 10, TurnSpeed = 3 },
                new EnemyCraftData
                {
                    EnemyType = EnemyType.Frigate, EnemyCategory = Category.Surface, HitPoints = 10, Size = 20,
                    EnemyMissileType = EnemyMissileType.Missile, TimeBetweenAttacks = 2, LaunchesPerAttack = 1,
                },
                new EnemyCraftData { EnemyType = EnemyType.Submarine, EnemyCategory = Category.Subsurface, HitPoints = 5, Size = 20 },
                new EnemyCraftData
                {
                    EnemyType = EnemyType.Helicopter, EnemyCategory = Category.Air, HitPoints = 3, Speed = 100, Size = 15, TurnSpeed = 2,
                    EnemyMissileType = EnemyMissileType.Missile, TimeBetweenAttacks = 1, TimeBetweenLaunches = 0.2f, LaunchesPerAttack = 2,
                },
                new EnemyCraftData { EnemyType = EnemyType.Boss, EnemyCategory = Category.Surface, HitPoints = 100, Size = 60 },
                new EnemyCraftData { EnemyType = EnemyType.BossSub, EnemyCategory = Category.Subsurface, HitPoints = 100, Size = 60 },
            };
        }

        /// <summary>
        /// A 1024 x 768 world whose script has one entry at phase 0: the ships given, at rest.
        /// </summary>
        public static TestWorld Create(PlayerCraftSpawn playerPosition1, PlayerCraftSpawn playerPosition2 = null)
        {
            // Ships() is called twice, building two separate lists: one for the script and one for
            // Init.
            return Create(new PlayerCraftSpawnsList(new List<PlayerCraftSpawns> { Entry(0, 0, playerPosition1, playerPosition2) }, Ships()), Ships(), Weapons());
        }

        public static TestWorld Create(PlayerCraftSpawnsList script, List<PlayerCraftData> ships, List<PlayerWeaponData> weapons)
        {
            var test = new TestWorld();
            // 1024 by 768 is the area that the out-of-range, invalid-location and out-of-bounds
            // checks measure against.
            test.World = new WorldObjects(new iVector2(1024, 768));
            // The spawn callback sends each enemy spawn through the world's own EnemyFactory, and
            // the phase callback only counts.
            test.World.Init(script, Enemies(), ships, weapons, spawn => test.World.EnemyFactory.CreateObject(test.World, spawn), () => test.PhasesTriggered++, new iVector2(0, 0));
            return test;
        }

        public IEnemyCraft Spawn(EnemyType type, int x, int y, params iVector2[] waypoints)
        {
            var spawn = new EnemySpawn { EnemyType = type, StartPosition = new iVector2(x, y) };
            foreach (var waypoint in waypoints)
            {
                spawn.Waypoints.Add(new Waypoint { Position = waypoint });
            }
            // The cast throws InvalidCastException if SpawnEnemy returns an object that is not an
            // IEnemyCraft.
            return (IEnemyCraft)World.SpawnEnemy(spawn);
        }

        public void Run(float seconds, int phase = 0)
        {
            // The 0.001 margin stops float drift from adding an extra step: Run(1) makes exactly
            // 20 updates of 0.05 s, and Run(0.25f) makes 5.
            for (float time = 0; time < seconds - 0.001f; time += 0.05f)
            {
                World.Update(0.05f, 0, phase);
            }
        }
    }
}
