/*
 * Serializable holder for one waypoint's whole-number position.
 */
using System;

namespace BattleGroupModel
{
    [Serializable]
    public class Waypoint
    {
        public iVector2 Position { get; set; }
    }
}
