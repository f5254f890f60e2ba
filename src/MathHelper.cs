using System;

namespace BattleGroupModel
{
    static class MathHelper
    {
        /// <summary>
        /// Hermite ease from value1 to value2; amount is clamped to 0 to 1.
        /// </summary>
        public static float SmoothStep(float value1, float value2, float amount)
        {
            float t = Math.Min(1, Math.Max(0, amount));
            return value1 + (value2 - value1) * t * t * (3 - 2 * t);
        }
    }
}
