/*
 * Builds player craft from data tables. The constructor indexes weapon data by weapon type and
 * craft data by craft type, and uses one built-in weapon and one built-in craft when a list is
 * null. CreateObject looks up the spawn's craft and resolves its two weapon slots, with None
 * meaning no weapon. It then places the craft at the spawn's TruePosition and reports it to the
 * world before returning it.
 */
using System.Collections.Generic;

namespace BattleGroupModel
{
    class PlayerCraftFactory : IPlayerCraftFactory
    {
        public PlayerCraftFactory(IPlayerProjectileFactory playerProjectileFactory, List<PlayerCraftData> playerData, List<PlayerWeaponData> weaponData)
        {
            this.playerProjectileFactory = playerProjectileFactory;

            if (weaponData == null)
            {
                weaponData = GetDefaultWeaponData();
            }

            // Each weapon type may appear only once, because Dictionary.Add throws on a repeated
            // key.
            foreach (var data in weaponData)
            {
                playerWeaponData.Add(data.WeaponType, data);
            }

            if (playerData == null)
            {
                playerData = GetDefaultPlayerCraftData();
            }

            playerCraftData.Clear();
            // Each craft type may appear only once, because a repeat throws from Add.
            foreach (var data in playerData)
            {
                playerCraftData.Add(data.PlayerCraftType, data);
            }
        }

        public List<PlayerWeaponData> GetDefaultWeaponData()
        {
            return new List<PlayerWeaponData>
            {
                new PlayerWeaponData
                {
                    // The default weapon is one far-range anti-air missile that does 1 damage to
                    // air, surface and subsurface targets.
                    WeaponType = WeaponType.AAMissileI,
                    WeaponRange = WeaponRange.Far,
                    WeaponSalvo = WeaponSalvo.No,
                    WeaponRadius = WeaponDamageRadius.Medium,
                    WeaponVelocity = WeaponVelocity.Medium,
                    WeaponReloadSpeed = WeaponReloadSpeed.Fast,
                    WeaponDamageAir = 1,
                    WeaponDamageSurface = 1,
                    WeaponDamageSubsurface = 1,
                },
            };
        }

        public List<PlayerCraftData> GetDefaultPlayerCraftData()
        {
            return new List<PlayerCraftData>
            {
                new PlayerCraftData
                {
                    // The default craft sets only Weapon1, carrying that missile with 5 rounds.
                    PlayerCraftType = PlayerCraftType.Cyclone,
                    HullStrength = 10,
                    Weapon1 = WeaponType.AAMissileI,
                    Bounds = new iVector2(128, 32),
                    Weapon1Ammo = 5
                },
            };
        }

        public IPlayerCraft CreateObject(IWorldObjects worldObjects, IPlayerCraftSpawn playerSpawn, PlayerCraftPosition playerCraftPosition, bool ability1Unlocked, bool ability2Unlocked)
        {

            // Throws KeyNotFoundException if the spawn's craft type has no data. The same happens
            // below for any weapon slot that is not None but has no weapon data.
            PlayerCraftData playerData = playerCraftData[playerSpawn.CraftType];

            PlayerWeaponData weaponData1 = playerData.Weapon1 == WeaponType.None ? null : playerWeaponData[playerData.Weapon1];
            PlayerWeaponData weaponData2 = playerData.Weapon2 == WeaponType.None ? null : playerWeaponData[playerData.Weapon2];

            var player = new PlayerCraft(worldObjects, playerProjectileFactory, playerCraftPosition, GetPosition(playerSpawn, worldObjects.WorldMovement), playerData, weaponData1, weaponData2,
                                         playerSpawn.Disabled, playerSpawn.VerticalMovement, ability1Unlocked, ability2Unlocked, playerSpawn.FlipTutorialPointer, playerSpawn.ShipHelpPlacement);
            // The world is notified of the new craft before the caller receives it.
            worldObjects.PlayerCraftAddedListener(player);
            return player;
        }

        /// <summary>
        /// Uses the spawn's offset TruePosition; the world movement argument does not change the
        /// result.
        /// </summary>
        private Vector2 GetPosition (IPlayerCraftSpawn spawn, iVector2 worldMovement)
        {
            return (Vector2)spawn.TruePosition;
        }

        private IPlayerProjectileFactory playerProjectileFactory;
        private Dictionary<PlayerCraftType, PlayerCraftData> playerCraftData = new Dictionary<PlayerCraftType, PlayerCraftData>();
        private Dictionary<WeaponType, PlayerWeaponData> playerWeaponData = new Dictionary<WeaponType, PlayerWeaponData>();
    }
}
