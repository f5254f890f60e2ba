using System;

namespace BattleGroupModel
{
    /// <summary>
    /// Where a missile leaves the craft: X to the craft's right and Y forward, from its centre.
    /// </summary>
    [Serializable]
    public class LaunchPositionForward
    {
        public float X { get; set; }
        public float Y { get; set; }
    }
}
