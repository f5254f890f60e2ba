/*
 * Checks world setup and upkeep. Init builds ships from the script and moves them along it, and
 * null ship and weapon tables fall back to defaults. Killed objects are removed and their removed
 * events raised, and the out-of-bounds and off-screen checks are tested. Each test builds its
 * world through TestWorld and reads the world's lists, positions and flags directly.
 */
using System.Collections.Generic;
using BattleGroupModel;
using Xunit;

namespace BattleGroupModel.Tests
{
    public class WorldTests
    {
        [Fact]
        public void InitMakesTheShipsOfTheScriptAndTheyFollowIt()
        {
            var moved = TestWorld.Entry(0, 1, new PlayerCraftSpawn(PlayerCraftType.Iowa, new iVector2(300, 600)));
            // The ship moves to 300, 600 starting at script time 1 over a PhaseTransitionTime of
            // 1, so at 1.5 s it is halfway, at x 400.
            moved.PhaseTransitionTime = 1;
            TestWorld.Load(moved.PlayerPosition1, "Disabled", true);
            var spawns = new List<PlayerCraftSpawns>
            {
                TestWorld.Entry(0, 0, new PlayerCraftSpawn(PlayerCraftType.Iowa, new iVector2(500, 600)), new PlayerCraftSpawn(PlayerCraftType.Cyclone, new iVector2(500, 700))),
                moved,
            };
            var test = TestWorld.Create(new PlayerCraftSpawnsList(spawns, TestWorld.Ships()), TestWorld.Ships(), TestWorld.Weapons());
            var world = test.World;

            // One entry filled both player positions, so two crafts exist, and FriendPosition1,
            // never set, has no position.
            Assert.Equal(2, world.PlayerCrafts.Count);
            Assert.Equal(PlayerCraftType.Iowa, world.GetPrimaryShip().PlayerCraftType);
            Assert.Equal(new Vector2(500, 600), world.GetPosition(PlayerCraftPosition.PlayerPosition1));
            Assert.Equal(new Vector2(500, 700), world.GetSecondaryShip().Position);
            Assert.Null(world.GetPosition(PlayerCraftPosition.FriendPosition1));
            Assert.Equal(WeaponType.DefenceGunI, world.GetPrimaryShip().Weapon2.WeaponType);

            test.Run(1.5f);
            Assert.Equal(400, world.GetPrimaryShip().Position.X, 1);
            Assert.True(world.GetPrimaryShip().Velocity.X < 0);
            test.Run(1);
            // By 2.5 s the move is over and the Disabled flag from the second entry has reached
            // the ship.
            Assert.Equal(new Vector2(300, 600), world.GetPrimaryShip().Position);
            Assert.True(world.GetPrimaryShip().Disabled);
        }

        [Fact]
        public void NullDataListsGiveTheDefaultShipWhoseWeaponFires()
        {
            var script = new PlayerCraftSpawnsList(new List<PlayerCraftSpawns> { TestWorld.Entry(0, 0, new PlayerCraftSpawn(PlayerCraftType.Cyclone, new iVector2(500, 600))) }, TestWorld.Ships());
            // With null ship and weapon lists Init falls back to a default ship, here with 10 hit
            // points and a Weapon1 that fires.
            var test = TestWorld.Create(script, null, null);
            var ship = test.World.GetPrimaryShip();

            Assert.Equal(10, ship.HitPoints);
            Assert.Equal(FireAtPositionResult.Success, ship.Weapon1.FireAtPosition(new Vector2(500, 300)));
            Assert.Single(test.World.PlayerProjectiles);
            // Two seconds is long enough for the lone projectile to finish and leave the list.
            test.Run(2);
            Assert.Empty(test.World.PlayerProjectiles);
        }

        [Fact]
        public void KilledObjectsLeaveTheirListsThroughTheRemovedEvents()
        {
            var test = TestWorld.Create(new PlayerCraftSpawn(PlayerCraftType.Cyclone, new iVector2(500, 600)));
            var removed = new List<IGameObject>();
            test.World.EnemyRemovedListener += x => removed.Add(x);
            test.World.PlayerCraftRemovedListener += x => removed.Add(x);
            var frigate = test.Spawn(EnemyType.Frigate, 500, 300);
            var ship = test.World.GetPrimaryShip();

            // Kill on the enemy and GameObjectKilled on the ship each raise their own removed
            // event in call order and empty the matching list.
            frigate.Kill();
            test.World.GameObjectKilled(ship);

            Assert.Equal(new List<IGameObject> { frigate, ship }, removed);
            Assert.Empty(test.World.EnemyCrafts);
            Assert.Empty(test.World.PlayerCrafts);
            Assert.True(frigate.IsDead);
        }

        [Fact]
        public void OnlyObjectsBeyondTheEdgeAndMovingOutAreOutOfBounds()
        {
            var world = TestWorld.Create(new PlayerCraftSpawn(PlayerCraftType.Cyclone, new iVector2(500, 600))).World;

            // The margin is 10: 1030 lies 6 past the 1024 edge and stays in bounds, while 1040 is
            // out, but only when the direction points further out.
            Assert.False(world.IsOutOfBounds(new Vector2(1030, 300), new Vector2(1, 0), 10));
            Assert.True(world.IsOutOfBounds(new Vector2(1040, 300), new Vector2(1, 0), 10));
            Assert.False(world.IsOutOfBounds(new Vector2(1040, 300), new Vector2(-1, 0), 10));
            // The top edge works the same way: y -20 moving up is out.
            Assert.True(world.IsOutOfBounds(new Vector2(300, -20), new Vector2(0, -1), 10));
            // With IngoreOutOfBounds set, the case at 1040 that was out before now reads as in
            // bounds.
            world.IngoreOutOfBounds = true;
            Assert.False(world.IsOutOfBounds(new Vector2(1040, 300), new Vector2(1, 0), 10));
            Assert.False(world.IsOffScreen(world.GetPrimaryShip()));
            // A fighter spawned at y -5 is off screen; IsOffScreen takes the object rather than a
            // position.
            Assert.True(world.IsOffScreen(new TestWorld { World = world }.Spawn(EnemyType.Fighter, 500, -5)));
        }
    }
}
