using System.Collections.Generic;

namespace BattleGroupModel
{
    /// <summary>
    /// Sets the world's drift direction for each phase and time.
    /// </summary>
    internal interface IWorldMovement
    {
        float Time { get; }

        int Phase { get; }

        iVector2 Direction { get; }
    }

    public interface IWorldObjects : IEvents
    {
        List<IPlayerCraft> GetPlayerCraftsNear(Vector2 Position, float range);

        List<IEnemy> GetEnemiesNear(Vector2 Position, float range);
        
        List<IEnemy> GetEnemyCraftNear(Vector2 Position, float range);
        
        /// <summary>
        /// normalizedTime is passed by ref and may be changed; the result is null when there is no
        /// transition.
        /// </summary>
        Vector2? GetTransition(PlayerCraftPosition playerCraftPosition, ref float normalizedTime);

        Vector2? GetPosition(PlayerCraftPosition playerCraftPosition);

        Vector2? GetPosition(Waypoint currentWaypoint);
        
        Vector2? GetOriginalPosition(PlayerCraftPosition playerCraftPosition);

        bool IsDisabled(PlayerCraftPosition playerCraftPosition);

        IEnemyMissileFatory EnemyMissileFactory { get; }
        IEnemyFactory EnemyFactory { get; }

        IList<IPlayerCraft> PlayerCrafts { get; }

        IList<IEnemyCraft> EnemyCrafts { get; }

        IList<IEnemyMissile> EnemyMissiles { get; }
        
        /// <summary>
        /// Live lists of everything in the world.
        /// </summary>
        IList<IPlayerProjectile> PlayerProjectiles { get; }

        /// <summary>
        /// Counts only real enemies, unlike NumEnemies.
        /// </summary>
        int GetNumRealEnemiesRemaining();

        void GameObjectKilled(IGameObject gameObject);

        /// <summary>
        /// phaseStartTime and phase locate the update within the current wave.
        /// </summary>
        void Update(float deltaTime, float phaseStartTime, int phase);

        /// <summary>
        /// Must run before Update; sets the data tables and the callbacks used to spawn enemies and
        /// to move on to the next phase.
        /// </summary>
        void Init(PlayerCraftSpawnsList playerCraftSpawns, List<EnemyCraftData> enemyCraftData, List<PlayerCraftData> playerCraftData, List<PlayerWeaponData> playerWeaponData, SpawnEnemyDelegate spawnEnemy, TriggerNextPhaseDelegate nextPhase, iVector2 worldMovement);

        bool IsOutOfBounds(IGameObject gameObject);

        bool IsOutOfBounds(Vector2 position, Vector2 velocity, float boundSize);

        bool IsOffScreen(IGameObject gameObject);

        bool IngoreOutOfBounds { get; set; }

        bool IsValidPlayerFireLoction(Vector2 position, bool isGun, IPlayerCraft launcher);

        float WorldTime { get; }

        /// <summary>
        /// Network_FireWeapon applies fire that arrives from the network; Send_FireWeapon sends
        /// local fire out to SendWeaponFire listeners.
        /// </summary>
        void Network_FireWeapon(int x, int y, int weaponID);
        void Send_FireWeapon(int x, int y, int weaponID);

        void AddSendWeaponFireLisetner(SendWeaponFire listener);

        void AddPowerupActivatedListener(PowerupActivated listener);

        void AddPlayAudioListener(PlayAudioEvent listener);

        IPlayerCraft GetPrimaryShip();

        int Phase { get; }

        float PhaseTime { get; }

        iVector2 WorldMovement { get; }

        void SetWorldMovement(iVector2 iVector2);

        IEnemy SpawnEnemy(EnemySpawn spawn);
        void TriggerNextPhase();


        /// <summary>
        /// Missile caps for one-ship and two-ship play; MaximumMissilesReached reports whether the
        /// cap in use is hit.
        /// </summary>
        int MaximumMissilesOneShip { get; set; }

        int MaximumMissilesTwoShip { get; set; }

        bool MaximumMissilesReached { get; }

        EnemyCraftData GetData(EnemyType type);

        bool MissilesRemaining { get; }

        /// <summary>
        /// Missile count checked separately for the last phase.
        /// </summary>
        bool MissilesRemainingLastPhase { get; }
        void DestroyAllMissilesInFlight();

        bool SubmarinesSurfaceLongerActivated { get; }
        void SetSubmarineSurfaceActivated(bool activated);

        void PowerupActivated(bool activated, IPlayerWeapon weapon, SpecialAbility ability);

        IPlayerCraft GetSecondaryShip();

        int NumEnemies { get; }

        int MaxEnemies { get; }

        bool IsMaxEnemiesReached { get; }

        int NumSubs { get; }

        void PlayAudio(PlayAudioType playAudioType);

        float GetTransitionTime();
    }

}
