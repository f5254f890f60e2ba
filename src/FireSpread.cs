/*
 * Holds a spread angle in degrees and turns a fire direction by it.
 */
using System;

namespace BattleGroupModel
{
    /// <summary>
    /// Turns an enemy's fire direction by Spread degrees.
    /// </summary>
    [Serializable]
    public class FireSpread
    {
        public FireSpread() { }

        /// <summary>
        /// Copies only Spread.
        /// </summary>
        public FireSpread(FireSpread other)
        {
            Spread = other.Spread;
        }

        public float Spread { get; set; }

        public float GetFireSpread()
        {
            return Spread;
        }

        public Vector2 OffsetFireDirection(Vector2 direction)
        {
            // Degrees are turned into radians first: a Spread of 90 turns by π/2.
            return direction.Rotate(Spread * (float)Math.PI / 180);
        }
    }
}
