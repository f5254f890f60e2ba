using System;
using System.Collections.Generic;

namespace BattleGroupModel
{
    /// <summary>
    /// One enemy of the script: where it starts, whom it attacks and the waypoints it flies.
    /// </summary>
    [Serializable]
    public class EnemySpawn
    {
        public EnemySpawn()
        {
            Target = new PlayerCraftTarget();
            Waypoints = new List<Waypoint>();
        }

        public EnemyType EnemyType { get; set; }
        public iVector2 StartPosition { get; set; }
        public PlayerCraftTarget Target { get; set; }
        public List<Waypoint> Waypoints { get; set; }
        public float ShowAimpointHelperTime { get; set; }
        public float ShowAimpointHelperOnProjectileTime { get; set; }
        public string ReplaceWithStationaryOnDeath { get; set; }
    }
}
