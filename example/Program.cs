/*
 * Drives the model as a front end would: builds ship, weapon and enemy data and a two-entry
 * movement script, hands them to a WorldObjects together with an enemy-creation callback and a
 * phase callback, and subscribes console printers to its events. Each frame then advances the
 * world by a fixed 1/30 s, passing the current phase and the time it began, and aims every ship's
 * first weapon at the last enemy in the world's list. The phase counter and its start time are
 * locals that the phase callback changes and the next Update reads. The run stops once the boss is
 * dead or after 1800 frames.
 */
using System;
using System.Collections.Generic;
using BattleGroupModel;

// The caller's part, as a front end would play it: data, a script, the world, then frames of
// Update in which the ships fire at the enemies. Prints what the model computed.
class Program
{
    static void Main()
    {
        // Looked up by PlayerCraftType; each ship names its weapons by WeaponType, which must
        // match an entry in the weapon list below. The Cyclone's launcher fires salvos of two
        // rounds, and it has no second weapon.
        var ships = new List<PlayerCraftData>
        {
            new PlayerCraftData { PlayerCraftType = PlayerCraftType.Iowa, ShipLengthType = ShipLengthType.Long, Bounds = new iVector2(160, 40), HullStrength = 5,
                                  Weapon1 = WeaponType.NavalGunI, Weapon1Ammo = 4, Weapon2 = WeaponType.DefenceGunI, Weapon2Ammo = 1 },
            new PlayerCraftData { PlayerCraftType = PlayerCraftType.Cyclone, ShipLengthType = ShipLengthType.Short, Bounds = new iVector2(80, 20), HullStrength = 3,
                                  Weapon1 = WeaponType.AAMissileI, Weapon1Ammo = 2, Weapon1SalvoRounds = 2 },
        };
        var weapons = new List<PlayerWeaponData>
        {
            new PlayerWeaponData { WeaponType = WeaponType.NavalGunI, WeaponRange = WeaponRange.Far, WeaponVelocity = WeaponVelocity.Fast, WeaponRadius = WeaponDamageRadius.Small,
                                   WeaponReloadSpeed = WeaponReloadSpeed.Fast, WeaponDamageAir = 1, WeaponDamageSurface = 5 },
            new PlayerWeaponData { WeaponType = WeaponType.DefenceGunI, WeaponRange = WeaponRange.Close, WeaponReloadSpeed = WeaponReloadSpeed.VerySlow, WeaponDamageAir = 1 },
            new PlayerWeaponData { WeaponType = WeaponType.AAMissileI, WeaponRange = WeaponRange.Far, WeaponVelocity = WeaponVelocity.Instant, WeaponRadius = WeaponDamageRadius.Small,
                                   WeaponReloadSpeed = WeaponReloadSpeed.Fast, WeaponSalvo = WeaponSalvo.Yes, WeaponSalvoIntermissionAmount = 0.3f, SalvoDeviation = 5, WeaponDamageAir = 2 },
        };
        // The boss has no speed or missile type, and it alone has IgnoreForEndOfPhase set.
        var enemies = new List<EnemyCraftData>
        {
            new EnemyCraftData { EnemyType = EnemyType.Helicopter, EnemyCategory = Category.Air, HitPoints = 4, Speed = 80, Size = 15, TurnSpeed = 2,
                                 EnemyMissileType = EnemyMissileType.Missile, TimeBetweenAttacks = 2, TimeBetweenLaunches = 0.3f, LaunchesPerAttack = 2 },
            new EnemyCraftData { EnemyType = EnemyType.Frigate, EnemyCategory = Category.Surface, HitPoints = 20, Speed = 20, Size = 25, TurnSpeed = 1,
                                 EnemyMissileType = EnemyMissileType.Missile, TimeBetweenAttacks = 3, LaunchesPerAttack = 1 },
            new EnemyCraftData { EnemyType = EnemyType.Boss, EnemyCategory = Category.Surface, HitPoints = 120, Size = 60, IgnoreForEndOfPhase = true },
        };

        // Two entries: the ships hold, then in phase 1 steam 150 units to the left over 5 s.
        var start = new PlayerCraftSpawns();
        start.SetSpawn(PlayerCraftPosition.PlayerPosition1, new PlayerCraftSpawn(PlayerCraftType.Iowa, new iVector2(600, 650)));
        start.SetSpawn(PlayerCraftPosition.PlayerPosition2, new PlayerCraftSpawn(PlayerCraftType.Cyclone, new iVector2(400, 700)));
        var moved = new PlayerCraftSpawns { Phase = 1, PhaseTransitionTime = 5 };
        moved.SetSpawn(PlayerCraftPosition.PlayerPosition1, new PlayerCraftSpawn(PlayerCraftType.Iowa, new iVector2(450, 650)));
        moved.SetSpawn(PlayerCraftPosition.PlayerPosition2, new PlayerCraftSpawn(PlayerCraftType.Cyclone, new iVector2(250, 700)));
        var script = new PlayerCraftSpawnsList(new List<PlayerCraftSpawns> { start, moved }, ships);

        var world = new WorldObjects(new iVector2(1024, 768));
        int phase = 0;
        float phaseStartTime = 0;
        // Enemies spawned through the first callback go through the world's own factory, which
        // registers each one with the world before returning it. The second callback raises the
        // phase and records the world time as that phase's start.
        world.Init(script, enemies, ships, weapons, spawn => world.EnemyFactory.CreateObject(world, spawn),
                   () => { phase++; phaseStartTime = world.WorldTime; Console.WriteLine($"{world.WorldTime,5:F1}s boss hit: phase {phase}"); }, new iVector2(0, 0));
        // Subscribed before the first spawn and the first update, so no removal, launch or shot
        // event is missed.
        world.EnemyRemovedListener += enemy => Console.WriteLine($"{world.WorldTime,5:F1}s {enemy.EnemyType} {(enemy.IsDead ? "destroyed" : "left")}");
        world.EnemyMissileAddedListener += missile => Console.WriteLine($"{world.WorldTime,5:F1}s missile launched at ({missile.Destination.X:F0}, {missile.Destination.Y:F0})");
        world.PlayerProjectileRemovedListener += shot => Console.WriteLine($"{world.WorldTime,5:F1}s {shot.WeaponData.WeaponType} {(shot.HitEnemy ? "hit" : "missed")}");
        foreach (var ship in world.PlayerCrafts)
        {
            // The ?. skips a ship whose second weapon is null.
            ship.Weapon2?.AddOnCIWSFiredListener((weapon, damaged) => Console.WriteLine($"{world.WorldTime,5:F1}s {weapon.Parent.PlayerCraftType}'s defence gun fired at {damaged.Count} missile"));
            // The listener receives the damaged object as its base type, so it is cast back to
            // IPlayerCraft to read the ship type and hull.
            ship.AddGameObjectDamagedListener((craft, amount, origin) => Console.WriteLine($"{world.WorldTime,5:F1}s {((IPlayerCraft)craft).PlayerCraftType} hit, hull {((IPlayerCraft)craft).HitPoints}"));
        }

        // Starts 20 units above the top edge, attacks the ship in slot 2, and its second waypoint
        // at x 1100 lies past the 1024-wide world.
        var helicopter = new EnemySpawn { EnemyType = EnemyType.Helicopter, StartPosition = new iVector2(300, -20) };
        helicopter.Target.PlayerCraftPosition = PlayerCraftPosition.PlayerPosition2;
        helicopter.Waypoints.Add(new Waypoint { Position = new iVector2(300, 250) });
        helicopter.Waypoints.Add(new Waypoint { Position = new iVector2(1100, 250) });
        world.SpawnEnemy(helicopter);
        world.SpawnEnemy(new EnemySpawn { EnemyType = EnemyType.Frigate, StartPosition = new iVector2(700, 100) });
        // Kept so the loop can stop once the boss is dead.
        var boss = world.SpawnEnemy(new EnemySpawn { EnemyType = EnemyType.Boss, StartPosition = new iVector2(500, 200) });

        // 1800 frames of 1/30 s is 60 s of world time.
        for (int frame = 0; frame < 1800 && !boss.IsDead; frame++)
        {
            world.Update(1 / 30f, phaseStartTime, phase);
            foreach (var ship in world.PlayerCrafts)
            {
                if (world.EnemyCrafts.Count > 0)
                {
                    var target = world.EnemyCrafts[world.EnemyCrafts.Count - 1].Position;
                    // Called every frame; whether a shot actually leaves is up to the weapon.
                    ship.Weapon1.FireAtPosition(target);
                }
            }
            // Every 90 frames, which is every 3 s, starting at frame 0.
            if (frame % 90 == 0)
            {
                foreach (var ship in world.PlayerCrafts)
                {
                    Console.WriteLine($"{world.WorldTime,5:F1}s {ship.PlayerCraftType} at ({ship.Position.X:F0}, {ship.Position.Y:F0}), hull {ship.HitPoints}");
                }
            }
        }
        Console.WriteLine(boss.IsDead ? $"{world.WorldTime,5:F1}s the boss is sunk" : "time is up");
    }
}
