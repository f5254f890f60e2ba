/*
 * Precomputes where each fixed ship slot should be, and which blend it is in, for every phase of
 * the movement script, at 0.1 s steps from time 0 until the phase's last entry has finished its
 * transition. Queries then interpolate linearly between the two neighbouring samples. Where the
 * samples straddle a change of blend, lack a position, or the phase or slot was never sampled, the
 * script is asked directly. Past the last sample the final sampled value is held. Only the three
 * listed slots are sampled.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace BattleGroupModel
{
    /// <summary>
    /// Samples each phase's script for each slot when built, from time 0 until the phase's last
    /// entry has finished blending, and reads between the samples.
    /// </summary>
    class PlayerPositionsCache
    {
        public PlayerPositionsCache(PlayerCraftSpawnsList list)
        {
            this.list = list;
            foreach (int phase in list.Spawns.Select(x => x.Phase).Distinct())
            {
                // The phase's end is taken from its last entry in list order, so entries within a
                // phase must be listed in time order.
                var lastSpawns = list.Spawns.Last(x => x.Phase == phase);
                // The two extra samples cover the partial step at the end and the index + 1 read.
                // Example: an entry at time 0 with a 5 s transition gives about 52 samples,
                // spanning 0 to about 5.1 s.
                int count = (int)((lastSpawns.Time + lastSpawns.GetTransitionTime()) / SampleTime) + 2;
                foreach (var position in slots)
                {
                    var phaseSamples = new Sample[count];
                    for (int i = 0; i < count; i++)
                    {
                        phaseSamples[i] = new Sample(list, phase, i * SampleTime, position);
                    }
                    samples[(phase, position)] = phaseSamples;
                }
            }
        }

        /// <summary>
        /// Answers as GetPositionTrue (position true) or GetTransitionTrue (false). Between two
        /// samples of one blend the answer is read between them; across the start of another
        /// blend, and for a phase with no samples, it is computed directly.
        /// </summary>
        public Vector2? GetInfo(int phase, float time, PlayerCraftPosition playerCraftPosition, ref float normalizedTime, bool position)
        {
            Sample[] phaseSamples;
            if (!samples.TryGetValue((phase, playerCraftPosition), out phaseSamples))
            {
                return Compute(phase, time, playerCraftPosition, ref normalizedTime, position);
            }
            // Negative times are read as 0. Example: time 0.25 gives 2.5, so samples 2 and 3 are
            // blended half and half.
            float samplePosition = Math.Max(0, time) / SampleTime;
            int index = (int)samplePosition;
            // At or past the last pair, the final sample is returned without blending.
            if (index >= phaseSamples.Length - 1)
            {
                return phaseSamples[phaseSamples.Length - 1].Read(ref normalizedTime, position);
            }
            Sample from = phaseSamples[index];
            Sample to = phaseSamples[index + 1];
            // A changed Transition or a falling normalized time means a new blend began between
            // the two samples, where interpolating would mix two moves.
            if (from.Position == null || to.Position == null || from.Transition != to.Transition
                || to.NormalizedTime < from.NormalizedTime)
            {
                return Compute(phase, time, playerCraftPosition, ref normalizedTime, position);
            }
            float amount = samplePosition - index;
            if (!position)
            {
                // normalizedTime is written only for transition queries.
                normalizedTime = from.NormalizedTime + (to.NormalizedTime - from.NormalizedTime) * amount;
                return from.Transition;
            }
            return from.Position.Value.Lerp(to.Position.Value, amount);
        }

        private Vector2? Compute(int phase, float time, PlayerCraftPosition playerCraftPosition, ref float normalizedTime, bool position)
        {
            if (position)
            {
                return list.GetPositionTrue(phase, time, playerCraftPosition);
            }
            return list.GetTransitionTrue(phase, time, playerCraftPosition, ref normalizedTime);
        }

        private class Sample
        {
            public Sample(PlayerCraftSpawnsList list, int phase, float time, PlayerCraftPosition playerCraftPosition)
            {
                Position = list.GetPositionTrue(phase, time, playerCraftPosition);
                float normalizedTime = 0;
                Transition = list.GetTransitionTrue(phase, time, playerCraftPosition, ref normalizedTime);
                NormalizedTime = normalizedTime;
            }

            public Vector2? Position { get; private set; }
            public Vector2? Transition { get; private set; }
            public float NormalizedTime { get; private set; }

            public Vector2? Read(ref float normalizedTime, bool position)
            {
                if (position)
                {
                    return Position;
                }
                normalizedTime = NormalizedTime;
                return Transition;
            }
        }

        private const float SampleTime = 0.1f;
        private static readonly PlayerCraftPosition[] slots = { PlayerCraftPosition.PlayerPosition1, PlayerCraftPosition.PlayerPosition2, PlayerCraftPosition.FriendPosition1 };
        private PlayerCraftSpawnsList list;
        private Dictionary<(int, PlayerCraftPosition), Sample[]> samples = new Dictionary<(int, PlayerCraftPosition), Sample[]>();
    }
}
