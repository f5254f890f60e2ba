/*
 * Holds a level's ordered spawn entries and answers where each player position is at a given phase
 * and time. For a phase it gathers the last earlier entry that has a position, plus every entry of
 * that phase. It then finds the pair that brackets the time and returns either the offset between
 * their true positions with a 0–1 progress value, or a position eased between them. GetTransition
 * and GetPosition answer through a PlayerPositionsCache that only the constructors and UpdateCache
 * build. The True variants compute directly.
 */
using System;
using System.Collections.Generic;
using System.Linq;
namespace BattleGroupModel
{
    public class PlayerCraftSpawnsList
    {
        /// <summary>
        /// No cache is built here, so UpdateCache must run before GetTransition or GetPosition is
        /// called.
        /// </summary>
        public PlayerCraftSpawnsList()
        {
            Spawns = new List<PlayerCraftSpawns>();
        }

        public PlayerCraftSpawnsList(List<PlayerCraftSpawns> spawns, List<PlayerCraftData> data)
        {
            // The data constructor replaces the static craft table, which is shared by every
            // instance and read by PlayerCraftSpawn.TruePosition.
            playerCraftData = new Dictionary<PlayerCraftType, PlayerCraftData>();
            foreach (var entry in data)
            {
                playerCraftData.Add(entry.PlayerCraftType, entry);
            }

            Spawns = spawns;
            cache = new PlayerPositionsCache(this);
        }

        public PlayerCraftSpawnsList(PlayerCraftSpawns spawn)
        {
            Spawns = new List<PlayerCraftSpawns>();
            Spawns.Add(spawn);
            cache = new PlayerPositionsCache(this);
        }

        public void UpdateCache()
        {
            cache = new PlayerPositionsCache(this);
        }


        public List<PlayerCraftSpawns> Spawns { get; set; }

        /// <summary>
        /// For a phase above 0, index 0 holds the last entry of an earlier phase whose spawn at
        /// this position has a true position, or null if there is none. Entries of the requested
        /// phase follow in list order. Example: phases [0, 1, 1] and phase 1 give [entry0, entry1,
        /// entry2]. This code assumes GetSpawn returns non-null for the position.
        /// </summary>
        private List<PlayerCraftSpawns> GetPhaseSpawns(int phase, PlayerCraftPosition position)
        {
            var phaseSpawns = new List<PlayerCraftSpawns>();
            if (phase != 0)
            {
                PlayerCraftSpawns lastPhaseSpawns = null;
                foreach (PlayerCraftSpawns spawn in Spawns)
                {
                    if (spawn.Phase < phase
                        && spawn.GetSpawn(position).TruePosition != null)
                    {
                        lastPhaseSpawns = spawn;
                    }
                }
                phaseSpawns.Add(lastPhaseSpawns);
            }
            foreach (var spawn in Spawns)
            {
                if (spawn.Phase == phase)
                {
                    phaseSpawns.Add(spawn);
                }
            }
            return phaseSpawns;
        }

        private Vector2? GetTransitionInternal(int phase, float time, PlayerCraftPosition position, ref float normalizedTime, ref iVector2 lastSpawn)
        {
            var spawns = GetPhaseSpawns(phase, position);
            // Covers the null carry-over added when no earlier entry had a position.
            if (spawns[0] == null || spawns[0].GetSpawn(position) == null)
            {
                return null;
            }
            // A single entry yields its absolute position rather than an offset and leaves
            // lastSpawn null, and GetPositionTrue relies on that.
            if (spawns.Count == 1)
            {
                var pos = (Vector2)spawns[0].GetSpawn(position).TruePosition;
                // A position equal to Vector2.Invalid is reported as null.
                if (pos == Vector2.Invalid)
                {
                    return null;
                }
                return pos;
            }

            // Picks the first entry whose time is at or after the requested time, or the last
            // entry. Index 0 is moved to 1, and the index steps back one unless it is the last
            // entry and the time is already past it. The pair (i-1, i) is then used. Example:
            // times [0, 10, 20], time 15 and a transition time of 30 give the pair 0→1 with
            // progress (15-10)/30 ≈ 0.17. Time 25 gives the pair 1→2 with progress 5/30.
            for (int i = 0; i < spawns.Count; i++)
            {

                if (spawns[i].Time >= time
                    || i == spawns.Count - 1)
                {
                    if (i == 0)
                    {
                        i++;
                    }
                    if (i > 1)
                    {
                        if (i < spawns.Count - 1
                            || time <= spawns[i].Time)
                        {
                            i--;
                        }
                    }
                    lastSpawn = spawns[i - 1].GetSpawn(position).TruePosition;

                    // If the earlier entry has no position, the one before it is tried.
                    if (lastSpawn == null
                        && i >= 2)
                    {
                        lastSpawn = spawns[i - 2].GetSpawn(position).TruePosition;
                    }

                    // A missing current position falls back to the last one, which makes the
                    // offset zero.
                    var currentSpawn = spawns[i].GetSpawn(position).TruePosition;
                    if (currentSpawn == null)
                    {
                        currentSpawn = lastSpawn;
                    }
                    // Progress is measured from the current entry's time over its own transition
                    // time and clamped to 0–1, so times before that entry give 0.
                    normalizedTime = Math.Min(1, Math.Max(0, (time - spawns[i].Time) / spawns[i].GetTransitionTime()));
                    return (Vector2)currentSpawn - (Vector2)lastSpawn;

                }
            }
            return null;
        }

        public Vector2? GetTransitionTrue(int phase, float time, PlayerCraftPosition position, ref float normalizedTime)
        {
            // Guards the empty case, where indexing spawns[0] inside GetTransitionInternal would
            // throw.
            if (GetPhaseSpawns(phase, position).Count < 1)
            {
                return null;
            }
            iVector2 lastSpawn = null;
            return GetTransitionInternal(phase, time, position, ref normalizedTime, ref lastSpawn);
        }

        public Vector2? GetPositionTrue(int phase, float time, PlayerCraftPosition position)
        {
            float normalizedTime = 0;
            iVector2 lastSpawn = null;
            Vector2? transition = GetTransitionInternal(phase, time, position, ref normalizedTime, ref lastSpawn);
            if (transition == null || transition == Vector2.Invalid)
            {
                return null;
            }
            if (lastSpawn == null)
            {
                return transition;
            }
            else
            {
                // The target is the current entry's true position, and the result is eased with
                // SmoothStep. Example: from (0,0) to (100,0) at progress 0.25 the eased factor is
                // 0.15625, giving (15.6, 0).
                var targetSpawnPosition = (Vector2)lastSpawn + transition.Value;
                var smoothTime = MathHelper.SmoothStep(0, 1, normalizedTime);
                return ((Vector2)lastSpawn).Lerp(targetSpawnPosition, smoothTime);
            }
        }

        public Vector2? GetTransition(int phase, float time, PlayerCraftPosition position, ref float normalizedTime)
        {
            return cache.GetInfo(phase, time, position, ref normalizedTime, false);
        }

        public Vector2? GetPosition(int phase, float time, PlayerCraftPosition position)
        {
            float normalizedTime = 0;
            return cache.GetInfo(phase, time, position, ref normalizedTime, true);
        }

        public bool IsDisabled(int phase, float time, PlayerCraftPosition position)
        {
            // Takes the last entry whose phase is not beyond the requested one; the loop stops at
            // the first later phase, so Spawns must be sorted by phase. It then steps back one
            // entry if that entry's time is still ahead. Example: entries (0,0), (1,0), (1,10)
            // with phase 1 and time 5 give entry 1. An empty Spawns list throws.
            int index = 0;
            for (int i = 0; i < Spawns.Count; i++)
            {
                var spawn = Spawns[i];
                if (spawn.Phase > phase)
                {
                    break;
                }
                index = i;
            }

            var currentSpawn = Spawns[index];
            if (index > 0
                && currentSpawn.Time > time)
            {
                index--;
            }
            return Spawns[index].GetSpawn(position).Disabled;
        }

        public bool AnyMoreSpawnsThisPhase(int phase, float time)
        {
            var currentPhaseSpawns = Spawns.Where(x => x.Phase == phase);
            if (currentPhaseSpawns.Count() == 0)
            {
                return false;
            }
            // Returns true while the time is before the phase's last entry time plus its
            // transition time. Example: a last entry at 20 with the default 30 stays true until
            // 50.
            return currentPhaseSpawns.Last().Time + currentPhaseSpawns.Last().GetTransitionTime() > time;
        }

        public int NumPhases()
        {
            // Returns the last entry's phase, so it relies on Spawns being ordered by phase; an
            // empty list throws from Last.
            return Spawns.Last().Phase;
        }

        /// <summary>
        /// Uses the same lookup as IsDisabled but returns the raw PhaseTransitionTime, which can be
        /// 0 because no default is applied here.
        /// </summary>
        internal float GetTransitionTime(int Phase, float PhaseTime)
        {
            int index = 0;
            for (int i = 0; i < Spawns.Count; i++)
            {
                var spawn = Spawns[i];
                if (spawn.Phase > Phase)
                {
                    break;
                }
                index = i;
            }

            var currentSpawn = Spawns[index];
            if (index > 0
                && currentSpawn.Time > PhaseTime)
            {
                index--;
            }
            return Spawns[index].PhaseTransitionTime;
        }

        /// <summary>
        /// Used by PlayerCraftSpawns.GetTransitionTime whenever an entry's own transition time is
        /// zero.
        /// </summary>
        public static float TransitionTime = 30;

        private PlayerPositionsCache cache;
        public static Dictionary<PlayerCraftType, PlayerCraftData> playerCraftData;

        public bool PrimaryShipAbility1Unlocked { get; set; }
        public bool SecondaryShipAbility1Unlocked { get; set; }

        public bool PrimaryShipAbility2Unlocked { get; set; }
        public bool SecondaryShipAbility2Unlocked { get; set; }
    }
}
