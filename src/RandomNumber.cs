/*
 * Gives random integers from a single static Random shared by all callers, created when the class
 * is first used.
 */
using System;

namespace BattleGroupModel
{
    static class RandomNumber
    {
        /// <summary>
        /// min inclusive, max exclusive.
        /// </summary>
        public static int GetRandomNumber(int min, int max)
        {
            return random.Next(min, max);
        }

        private static Random random = new Random();
    }
}
