/*
 * Serializable placement data for one stationary object: where, when and in which phase it
 * appears, and how it is turned, sized, flipped and drawn.
 */
using System;

namespace BattleGroupModel
{
    [Serializable]
    public class StationaryObjectSpawn : IStationaryObjectSpawn
    {
        public string Name { get; set; }
        public iVector2 Position { get; set; }
        public float SpawnTime { get; set; }
        public int Phase { get; set; }
        public float Rotation { get; set; }
        public float Size { get; set; }
        public int DrawOrder { get; set; }
        public bool RandomMovement { get; set; }
        public bool Extraneous { get; set; }
        public bool FlipX { get; set; }
        public bool FlipY { get; set; }

        /// <summary>
        /// The height is the same single Size value; there is no separate Y size.
        /// </summary>
        public float GetSizeY()
        {
            return Size;
        }
    }
}
