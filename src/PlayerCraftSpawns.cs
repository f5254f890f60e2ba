/*
 * Groups the three craft spawns (two player slots and one friend slot) that take effect at a given
 * phase and time, along with an optional per-entry transition time. Spawns are read and written by
 * position. A random request picks one of the non-null slots. A transition time of zero falls back
 * to the shared default on PlayerCraftSpawnsList.
 */
using System;
using System.Collections.Generic;

namespace BattleGroupModel
{
    [Serializable]
    public class PlayerCraftSpawns : IPostDeserialize
    {
        public void PostDeserialize()
        {

        }

        public PlayerCraftSpawns()
        {
            // All three slots start as empty spawns rather than null, so GetSpawn on a fresh
            // instance returns an object whose Position is null.
            PlayerPosition1 = new PlayerCraftSpawn();
            PlayerPosition2 = new PlayerCraftSpawn();
            FriendPosition1 = new PlayerCraftSpawn();
        }

        public int Phase { get; set; }
        public float Time { get; set; }
        public float PhaseTransitionTime { get; set; }
        public PlayerCraftSpawn PlayerPosition1 { get; private set; }
        public PlayerCraftSpawn PlayerPosition2 { get; private set; }
        public PlayerCraftSpawn FriendPosition1 { get; private set; }

        public void SetSpawn(PlayerCraftPosition position, PlayerCraftSpawn spawn)
        {
            switch (position)
            {
                case PlayerCraftPosition.FriendPosition1:
                    FriendPosition1 = spawn;
                    break;

                case PlayerCraftPosition.PlayerPosition1:
                    PlayerPosition1 = spawn;
                    break;

                case PlayerCraftPosition.PlayerPosition2:
                    PlayerPosition2 = spawn;
                    break;
            }
        }

        public PlayerCraftSpawn GetSpawn(PlayerCraftPosition position)
        {
            switch (position)
            {
                case PlayerCraftPosition.FriendPosition1:
                    return FriendPosition1;

                case PlayerCraftPosition.PlayerPosition1:
                    return PlayerPosition1;

                case PlayerCraftPosition.PlayerPosition2:
                    return PlayerPosition2;

                case PlayerCraftPosition.RandomPosition:
                    return GetRandomPosition();
            }
            // Any position not handled above gives null, so callers that dereference the result
            // must allow for it.
            return null;
        }

        private PlayerCraftSpawn GetRandomPosition()
        {
            var positions = new List<PlayerCraftSpawn>();
            if (FriendPosition1 != null)
                positions.Add(FriendPosition1);
            if (PlayerPosition1 != null)
                positions.Add(PlayerPosition1);
            if (PlayerPosition2 != null)
                positions.Add(PlayerPosition2);
            if (positions.Count == 0)
                return null;

            int index = RandomNumber.GetRandomNumber(0, positions.Count);
            return positions[index];
        }

        internal float GetTransitionTime()
        {
            // Zero means the time is unset. Example: 0 returns the static default (30 unless it
            // has been changed), while 12 returns 12.
            if (PhaseTransitionTime == 0)
            {
                return PlayerCraftSpawnsList.TransitionTime;
            }
            return PhaseTransitionTime;
        }
    }
}
