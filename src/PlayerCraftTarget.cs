/*
 * Describes a firing target. It is either a fixed position or one of two player craft positions
 * tried in order, plus a list of fire spreads. The first spread supplies the default spread and
 * the direction offset. The copy constructor makes separate copies of the position and of each
 * spread.
 */
using System;
using System.Collections.Generic;

namespace BattleGroupModel
{
    [Serializable]
    public class PlayerCraftTarget
    {
        public PlayerCraftPosition PlayerCraftPosition { get; set; }
        public PlayerCraftPosition PlayerCraftPosition2 { get; set; }
        public iVector2 Position { get; set; }

        public List<FireSpread> FireSpread { get; set; }

        public PlayerCraftTarget()
        {
            FireSpread = new List<FireSpread>();
        }

        public PlayerCraftTarget(PlayerCraftTarget other)
        {
            PlayerCraftPosition = other.PlayerCraftPosition;
            PlayerCraftPosition2 = other.PlayerCraftPosition2;
            Position = other.Position == null ? null : new iVector2(other.Position);

            FireSpread = new List<FireSpread>();
            // Requires other.FireSpread to be non-null, unlike the getters below, which all allow
            // a null list.
            foreach (FireSpread spread in other.FireSpread)
            {
                FireSpread.Add(new FireSpread(spread));
            }
        }

        /// <summary>
        /// An out-of-range index or a null list gives zero spread rather than throwing.
        /// </summary>
        public float GetFireSpread(int index)
        {
            if (FireSpread == null || index < 0 || index >= FireSpread.Count)
            {
                return 0;
            }
            return FireSpread[index].GetFireSpread();
        }

        public float GetFireSpread()
        {
            if (FireSpread == null || FireSpread.Count == 0)
            {
                return 0;
            }
            return FireSpread[0].GetFireSpread();
        }

        public Vector2 OffsetFireDirection(Vector2 originalDirection)
        {
            if (FireSpread == null || FireSpread.Count == 0)
            {
                return originalDirection;
            }
            return FireSpread[0].OffsetFireDirection(originalDirection);
        }

        public Vector2? GetPosition(IWorldObjects worldObjects)
        {
            // A fixed position takes priority. Otherwise the result is the first player position
            // the world can locate, then the second, and null if neither is found.
            if (Position != null)
            {
                return (Vector2)Position;
            }

            var position = worldObjects.GetPosition(PlayerCraftPosition);
            if (position != null)
            {
                return position;
            }

            position = worldObjects.GetPosition(PlayerCraftPosition2);
            if (position != null)
            {
                return position;
            }
            return null;
        }

    }
}
