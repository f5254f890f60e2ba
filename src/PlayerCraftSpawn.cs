/*
 * Describes where and how a player craft appears: a raw position plus placement flags.
 * TruePosition shifts the raw position by 80 units along the movement axis, subtracting for Front
 * placement and adding for Back, but only for craft whose length type is not Short. It reads the
 * static craft table on PlayerCraftSpawnsList for this. It returns null when there is no position,
 * and the raw position when the craft type is None or the table is null.
 */
using System;

namespace BattleGroupModel
{
    [Serializable]
    public class PlayerCraftSpawn : IPlayerCraftSpawn
    {
        public PlayerCraftSpawn() { }

        public PlayerCraftSpawn(PlayerCraftType craftType, iVector2 position)
        {
            CraftType = craftType;
            Position = position;
        }

        public iVector2 Position { get; private set; }
        public PlayerCraftType CraftType { get; set; }
        public ShipOffsetPlacement ShipOffsetPlacement { get; private set; }
        public ShipHelpPlacement ShipHelpPlacement { get; private set; }
        public bool Disabled { get; private set; }
        public bool VerticalMovement { get; private set; }
        public bool FlipTutorialPointer { get; set; }

        public iVector2 TruePosition
        {
            get
            {
                // no position
                if (Position == null)
                {
                    return null;
                }
                // use true position
                if (CraftType == PlayerCraftType.None )
                {
                    return Position;
                }
                // no craft data
                if (PlayerCraftSpawnsList.playerCraftData == null)
                {
                    return Position;
                }

                int weaponDistance = 80;

                // Works on a copy so that applying the offset leaves the stored Position
                // unchanged.
                var spawnPosition = new iVector2(Position.X, Position.Y);

                // Throws if the table exists but has no entry for this craft type. Example:
                // Position (400, 300) with Front placement, horizontal movement and a craft that
                // is not Short gives (320, 300).
                PlayerCraftData craftData = PlayerCraftSpawnsList.playerCraftData[CraftType];
                if (this.ShipOffsetPlacement == ShipOffsetPlacement.Front
                    && craftData.ShipLengthType != ShipLengthType.Short)
                {
                    if (VerticalMovement)
                    {
                        spawnPosition.Y -= weaponDistance;
                    }
                    else
                    {
                        spawnPosition.X -= weaponDistance;
                    }

                }
                else if (this.ShipOffsetPlacement == ShipOffsetPlacement.Back
                    && craftData.ShipLengthType != ShipLengthType.Short)
                {
                    if (VerticalMovement)
                    {
                        spawnPosition.Y += weaponDistance;
                    }
                    else
                    {
                        spawnPosition.X += weaponDistance;
                    }
                }
                return spawnPosition;
            }
        }
    }
}
