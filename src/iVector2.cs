using System;

namespace BattleGroupModel
{
    /// <summary>
    /// Whole-number position of the data files; null means no position.
    /// </summary>
    [Serializable]
    public class iVector2
    {
        public iVector2(int x, int y)
        {
            X = x;
            Y = y;
        }

        public iVector2(iVector2 other)
        {
            X = other.X;
            Y = other.Y;
        }

        public int X { get; set; }
        public int Y { get; set; }
    }
}
