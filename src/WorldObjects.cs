/*
 * Holds the live state of one battle: lists of player craft, player projectiles, enemy craft and
 * enemy missiles, plus the script that places player ships by phase and time, the enemy data table
 * and the factories. Init builds the factories and the starting player craft. Each Update advances
 * the clocks, hands the enemies a position snapshot and updates every list. Factories and
 * GameObjectKilled change the lists by invoking the Added and Removed events. Range, bounds and
 * screen queries use the fixed screen size given at construction.
 */
using System.Collections.Generic;
using System.Linq;

namespace BattleGroupModel
{
    internal interface IWorldMovement
    {
        float Time { get; }

        int Phase { get; }

        iVector2 Direction { get; }
    }

    /// <summary>
    /// The world as the objects see it; EnemyCraft, PlayerCraft and PlayerWeapon reach each other's
    /// state through it.
    /// </summary>
    public interface IWorldObjects : IEvents
    {
        List<IPlayerCraft> GetPlayerCraftsNear(Vector2 Position, float range);

        List<IEnemy> GetEnemiesNear(Vector2 Position, float range);
        
        List<IEnemy> GetEnemyCraftNear(Vector2 Position, float range);
        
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
        
        IList<IPlayerProjectile> PlayerProjectiles { get; }

        int GetNumRealEnemiesRemaining();

        void GameObjectKilled(IGameObject gameObject);

        void Update(float deltaTime, float phaseStartTime, int phase);

        void Init(PlayerCraftSpawnsList playerCraftSpawns, List<EnemyCraftData> enemyCraftData, List<PlayerCraftData> playerCraftData, List<PlayerWeaponData> playerWeaponData, SpawnEnemyDelegate spawnEnemy, TriggerNextPhaseDelegate nextPhase, iVector2 worldMovement);

        bool IsOutOfBounds(IGameObject gameObject);

        bool IsOutOfBounds(Vector2 position, Vector2 velocity, float boundSize);

        bool IsOffScreen(IGameObject gameObject);

        bool IngoreOutOfBounds { get; set; }

        bool IsValidPlayerFireLoction(Vector2 position, bool isGun, IPlayerCraft launcher);

        float WorldTime { get; }

        void Network_FireWeapon(int x, int y, int weaponID);
        void Send_FireWeapon(int x, int y, int weaponID);

        void AddSendWeaponFireLisetner(SendWeaponFire listener);

        void AddPowerupActivatedListener(PowerupActivated listener);

        void AddPlayAudioListener(PlayAudioEvent listener);

        IPlayerCraft GetPrimaryShip();

        int Phase { get; }

        float PhaseTime { get; }

        iVector2 WorldMovement { get; }

        void SetWorldMovement(iVector2 worldMovement);

        IEnemy SpawnEnemy(EnemySpawn spawn);
        void TriggerNextPhase();


        int MaximumMissilesOneShip { get; set; }

        int MaximumMissilesTwoShip { get; set; }

        bool MaximumMissilesReached { get; }

        EnemyCraftData GetData(EnemyType type);

        bool MissilesRemaining { get; }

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

    /// <summary>
    /// The world of one battle: every live object, the script the player ships follow, the
    /// factories and the caller's callbacks.
    /// </summary>
    public class WorldObjects : IWorldObjects
    {
        /// <summary>
        /// size is the screen's rectangle, from 0, 0. Each Added event starts at its list's Add and
        /// each Removed event at its Remove; add listeners with +=.
        /// </summary>
        public WorldObjects(iVector2 size)
        {
            this.size = size;
            // The list operation is the first handler, so listeners added later with += run after
            // the list has already changed.
            EnemyAddedListener = enemyCrafts.Add;
            EnemyRemovedListener = x => enemyCrafts.Remove(x);
            EnemyMissileAddedListener = enemyMissiles.Add;
            EnemyMissileRemovedListener = x => enemyMissiles.Remove(x);
            PlayerCraftAddedListener = playerCrafts.Add;
            PlayerCraftRemovedListener = x => playerCrafts.Remove(x);
            PlayerProjectileAddedListener = playerProjectiles.Add;
            PlayerProjectileRemovedListener = x => playerProjectiles.Remove(x);
            // Default caps, which the setters can replace.
            MaximumMissilesOneShip = 4;
            MaximumMissilesTwoShip = 8;
        }

        public EventManager<IEnemyCraft> EnemyAddedListener { get; set; }
        public EventManager<IEnemyCraft> EnemyRemovedListener { get; set; }
        public EventManager<IEnemyMissile> EnemyMissileAddedListener { get; set; }
        public EventManager<IEnemyMissile> EnemyMissileRemovedListener { get; set; }
        public EventManager<IPlayerCraft> PlayerCraftAddedListener { get; set; }
        public EventManager<IPlayerCraft> PlayerCraftRemovedListener { get; set; }
        public EventManager<IPlayerProjectile> PlayerProjectileAddedListener { get; set; }
        public EventManager<IPlayerProjectile> PlayerProjectileRemovedListener { get; set; }

        public IEnemyMissileFatory EnemyMissileFactory { get; private set; }
        public IEnemyFactory EnemyFactory { get; private set; }
        public IList<IPlayerCraft> PlayerCrafts { get { return playerCrafts; } }
        public IList<IEnemyCraft> EnemyCrafts { get { return enemyCrafts; } }
        public IList<IEnemyMissile> EnemyMissiles { get { return enemyMissiles; } }
        public IList<IPlayerProjectile> PlayerProjectiles { get { return playerProjectiles; } }
        /// <summary>
        /// When true, IsOutOfBounds always returns false, so nothing leaves through the bounds.
        /// </summary>
        public bool IngoreOutOfBounds { get; set; }
        public float WorldTime { get; private set; }
        public int Phase { get; private set; }
        public float PhaseTime { get; private set; }
        public iVector2 WorldMovement { get; private set; }
        public int MaximumMissilesOneShip { get; set; }
        public int MaximumMissilesTwoShip { get; set; }
        /// <summary>
        /// Set and cleared by the SubmarineSurfaceLonger ability of any player weapon.
        /// </summary>
        public bool SubmarinesSurfaceLongerActivated { get; private set; }
        public int NumEnemies { get { return enemyCrafts.Count; } }
        public int MaxEnemies { get { return 20; } }
        /// <summary>
        /// True at 20 or more live enemy craft.
        /// </summary>
        public bool IsMaxEnemiesReached { get { return NumEnemies >= MaxEnemies; } }
        public int NumSubs { get { return enemyCrafts.Count(x => x.Category == Category.Subsurface); } }
        public bool MissilesRemaining { get { return enemyMissiles.Count > 0; } }

        public bool MissilesRemainingLastPhase
        {
            // True only once Phase has reached the script's NumPhases and at least one enemy
            // missile is alive.
            get { return Phase >= playerCraftSpawns.NumPhases() && MissilesRemaining; }
        }

        /// <summary>
        /// The one-ship cap while one non-NPC craft lives, else the two-ship cap.
        /// </summary>
        public bool MaximumMissilesReached
        {
            get
            {
                // NPC ships are not counted: two player ships give the cap of 8 by default, one
                // gives 4, and none at all also falls to the two-ship cap.
                int ships = playerCrafts.Count(x => !x.IsNPC());
                return enemyMissiles.Count >= (ships == 1 ? MaximumMissilesOneShip : MaximumMissilesTwoShip);
            }
        }

        /// <summary>
        /// Makes the factories, then a player craft for each slot of the script's first entry that
        /// names a craft type. Null craft or weapon data gives the factory's defaults.
        /// </summary>
        public void Init(PlayerCraftSpawnsList playerCraftSpawns, List<EnemyCraftData> enemyCraftData, List<PlayerCraftData> playerCraftData, List<PlayerWeaponData> playerWeaponData, SpawnEnemyDelegate spawnEnemy, TriggerNextPhaseDelegate nextPhase, iVector2 worldMovement)
        {
            this.playerCraftSpawns = playerCraftSpawns;
            this.spawnEnemy = spawnEnemy;
            this.nextPhase = nextPhase;
            // Clearing first lets Init run again; Dictionary.Add throws if the list holds two
            // entries for one EnemyType, and a null list is treated as empty.
            enemyData.Clear();
            foreach (var data in enemyCraftData ?? new List<EnemyCraftData>())
            {
                enemyData.Add(data.EnemyType, data);
            }
            // The factories are rebuilt on every Init, and the player craft factory gets its own
            // projectile factory.
            var playerCraftFactory = new PlayerCraftFactory(new PlayerProjectileFactory(), playerCraftData, playerWeaponData);
            EnemyFactory = new EnemyFactory();
            EnemyMissileFactory = new EnemyMissileFactory();
            SetWorldMovement(worldMovement);

            // Only the script's first entry is read to decide which craft to create.
            var spawns = playerCraftSpawns.Spawns[0];
            CreatePlayerCraft(playerCraftFactory, spawns, PlayerCraftPosition.PlayerPosition1, playerCraftSpawns.PrimaryShipAbility1Unlocked, playerCraftSpawns.PrimaryShipAbility2Unlocked);
            CreatePlayerCraft(playerCraftFactory, spawns, PlayerCraftPosition.PlayerPosition2, playerCraftSpawns.SecondaryShipAbility1Unlocked, playerCraftSpawns.SecondaryShipAbility2Unlocked);
            // The friend slot never has abilities unlocked.
            CreatePlayerCraft(playerCraftFactory, spawns, PlayerCraftPosition.FriendPosition1, false, false);
        }

        /// <summary>
        /// Updates every live object, on a copy of each list, after handing the enemy craft their
        /// positions.
        /// </summary>
        public void Update(float deltaTime, float phaseStartTime, int phase)
        {
            // PhaseTime is the time since the phase began: a WorldTime of 30 with a phaseStartTime
            // of 25 gives 5, and the script's position lookups read it.
            WorldTime += deltaTime;
            Phase = phase;
            PhaseTime = WorldTime - phaseStartTime;
            // One snapshot, built before anything moves, is shared by all enemy craft for this
            // update.
            var enemyPositions = new EnemyPositions(enemyCrafts);
            foreach (var enemyCraft in enemyCrafts)
            {
                enemyCraft.SetMovementCache(enemyPositions);
            }
            // The order is player craft, then player projectiles, enemy craft and enemy missiles;
            // objects later in the order see the earlier ones' new positions.
            UpdateObjects(playerCrafts, deltaTime);
            UpdateObjects(playerProjectiles, deltaTime);
            UpdateObjects(enemyCrafts, deltaTime);
            UpdateObjects(enemyMissiles, deltaTime);
        }

        public IEnemy SpawnEnemy(EnemySpawn spawn)
        {
            // Forwards to the delegate given in Init; before Init the delegate is null and the
            // call fails.
            return spawnEnemy(spawn);
        }

        public void TriggerNextPhase()
        {
            nextPhase();
        }

        public void GameObjectKilled(IGameObject gameObject)
        {
            // Objects of type None are ignored; each cast relies on the object implementing the
            // interface its type names.
            switch (gameObject.GameObjectType)
            {
                case GameObjectType.Enemy:
                    EnemyRemovedListener((IEnemyCraft)gameObject);
                    break;
                case GameObjectType.EnemyMissile:
                    EnemyMissileRemovedListener((IEnemyMissile)gameObject);
                    break;
                case GameObjectType.PlayerCraft:
                    PlayerCraftRemovedListener((IPlayerCraft)gameObject);
                    break;
                case GameObjectType.PlayerProjectile:
                    PlayerProjectileRemovedListener((IPlayerProjectile)gameObject);
                    break;
            }
        }

        /// <summary>
        /// The live craft in that slot, else null.
        /// </summary>
        public Vector2? GetPosition(PlayerCraftPosition playerCraftPosition)
        {
            // Reads the live craft, unlike GetOriginalPosition, which reads the script.
            var playerCraft = GetPlayerCraft(playerCraftPosition);
            if (playerCraft == null)
            {
                return null;
            }
            return playerCraft.Position;
        }

        public Vector2? GetPosition(Waypoint currentWaypoint)
        {
            if (currentWaypoint.Position == null)
            {
                return null;
            }
            return (Vector2)currentWaypoint.Position;
        }

        public Vector2? GetOriginalPosition(PlayerCraftPosition playerCraftPosition)
        {
            // The script's position for this slot at the current Phase and PhaseTime, whether or
            // not a craft exists there.
            return playerCraftSpawns.GetPosition(Phase, PhaseTime, playerCraftPosition);
        }

        public Vector2? GetTransition(PlayerCraftPosition playerCraftPosition, ref float normalizedTime)
        {
            return playerCraftSpawns.GetTransition(Phase, PhaseTime, playerCraftPosition, ref normalizedTime);
        }

        public bool IsDisabled(PlayerCraftPosition playerCraftPosition)
        {
            // The disabled state from the script for the current phase and time; PlayerCraft
            // copies it on each update.
            return playerCraftSpawns.IsDisabled(Phase, PhaseTime, playerCraftPosition);
        }

        public float GetTransitionTime()
        {
            return playerCraftSpawns.GetTransitionTime(Phase, PhaseTime);
        }

        public IPlayerCraft GetPrimaryShip()
        {
            return GetPlayerCraft(PlayerCraftPosition.PlayerPosition1);
        }

        public IPlayerCraft GetSecondaryShip()
        {
            return GetPlayerCraft(PlayerCraftPosition.PlayerPosition2);
        }

        public EnemyCraftData GetData(EnemyType type)
        {
            // The indexer throws for a type that was not in Init's enemy data.
            return enemyData[type];
        }

        /// <summary>
        /// The objects within range plus each one's BoundSize.
        /// </summary>
        public List<IPlayerCraft> GetPlayerCraftsNear(Vector2 Position, float range)
        {
            var near = new List<IPlayerCraft>();
            AddObjectsNear(near, playerCrafts, Position, range);
            return near;
        }

        /// <summary>
        /// Enemy craft and enemy missiles.
        /// </summary>
        public List<IEnemy> GetEnemiesNear(Vector2 Position, float range)
        {
            // Returns the craft list with the missiles appended after the craft.
            var near = GetEnemyCraftNear(Position, range);
            AddObjectsNear(near, enemyMissiles, Position, range);
            return near;
        }

        public List<IEnemy> GetEnemyCraftNear(Vector2 Position, float range)
        {
            var near = new List<IEnemy>();
            AddObjectsNear(near, enemyCrafts, Position, range);
            return near;
        }

        public bool IsOffScreen(IGameObject gameObject)
        {
            return IsOffScreen(gameObject.Position);
        }

        public bool IsOutOfBounds(IGameObject gameObject)
        {
            return IsOutOfBounds(gameObject.Position, gameObject.Velocity, gameObject.BoundSize);
        }

        /// <summary>
        /// Outside the screen by more than boundSize and moving further out.
        /// </summary>
        public bool IsOutOfBounds(Vector2 position, Vector2 velocity, float boundSize)
        {
            // IngoreOutOfBounds turns every check off.
            if (IngoreOutOfBounds)
            {
                return false;
            }
            // With a size.X of 800 and a boundSize of 40, X 850 moving right is out of bounds but
            // X 850 moving left is not, so objects coming in from outside are kept.
            return (position.X < -boundSize && velocity.X < 0)
                || (position.X > size.X + boundSize && velocity.X > 0)
                || (position.Y < -boundSize && velocity.Y < 0)
                || (position.Y > size.Y + boundSize && velocity.Y > 0);
        }

        /// <summary>
        /// On screen and on no player craft.
        /// </summary>
        public bool IsValidPlayerFireLoction(Vector2 position, bool isGun, IPlayerCraft launcher)
        {
            // A point on any player craft, including the firing one, is invalid.
            return !IsOffScreen(position) && !playerCrafts.Any(x => x.Contains(position));
        }

        public int GetNumRealEnemiesRemaining()
        {
            // Enemy craft flagged IgnoreForEndOfPhase are left out of the count, and missiles
            // never count.
            return enemyCrafts.Count(x => !x.EnemyData.IgnoreForEndOfPhase);
        }

        public void DestroyAllMissilesInFlight()
        {
            // Iterates a copy so that each Kill may remove its missile from the live list.
            foreach (var missile in new List<IEnemyMissile>(enemyMissiles))
            {
                missile.Kill();
            }
        }

        public void SetSubmarineSurfaceActivated(bool activated)
        {
            SubmarinesSurfaceLongerActivated = activated;
        }

        public void SetWorldMovement(iVector2 worldMovement)
        {
            WorldMovement = worldMovement;
        }

        /// <summary>
        /// Fires the weapon with that WeaponID, as fire that arrives from the network.
        /// </summary>
        public void Network_FireWeapon(int x, int y, int weaponID)
        {
            // Searches the craft in list order and fires the first weapon with a matching ID
            // through FireAtPosition, so all local CanFire checks apply and the result is
            // discarded; no match does nothing.
            foreach (var playerCraft in playerCrafts)
            {
                foreach (var weapon in new[] { playerCraft.Weapon1, playerCraft.Weapon2 })
                {
                    if (weapon != null && weapon.WeaponID == weaponID)
                    {
                        weapon.FireAtPosition(new Vector2(x, y));
                        return;
                    }
                }
            }
        }

        public void Send_FireWeapon(int x, int y, int weaponID)
        {
            // Only notifies the listeners; nothing is fired locally.
            if (sendWeaponFireListeners != null)
            {
                sendWeaponFireListeners(x, y, weaponID);
            }
        }

        public void PowerupActivated(bool activated, IPlayerWeapon weapon, SpecialAbility ability)
        {
            // PlayerWeapon calls this on every ability change, and the listeners receive the
            // arguments unchanged.
            if (powerupActivatedListeners != null)
            {
                powerupActivatedListeners(activated, weapon, ability);
            }
        }

        public void PlayAudio(PlayAudioType playAudioType)
        {
            if (playAudioListeners != null)
            {
                playAudioListeners(playAudioType);
            }
        }

        public void AddSendWeaponFireLisetner(SendWeaponFire listener)
        {
            sendWeaponFireListeners += listener;
        }

        public void AddPowerupActivatedListener(PowerupActivated listener)
        {
            powerupActivatedListeners += listener;
        }

        public void AddPlayAudioListener(PlayAudioEvent listener)
        {
            playAudioListeners += listener;
        }

        private void CreatePlayerCraft(IPlayerCraftFactory factory, PlayerCraftSpawns spawns, PlayerCraftPosition playerCraftPosition, bool ability1Unlocked, bool ability2Unlocked)
        {
            // A slot with no spawn, or with craft type None, gets no craft.
            var spawn = spawns.GetSpawn(playerCraftPosition);
            if (spawn != null && spawn.CraftType != PlayerCraftType.None)
            {
                factory.CreateObject(this, spawn, playerCraftPosition, ability1Unlocked, ability2Unlocked);
            }
        }

        private IPlayerCraft GetPlayerCraft(PlayerCraftPosition playerCraftPosition)
        {
            // The first live craft in that slot, or null.
            return playerCrafts.Find(x => x.PlayerCraftPosition == playerCraftPosition);
        }

        private bool IsOffScreen(Vector2 position)
        {
            // Edges count as on screen: an X of exactly 0 or size.X is not off screen.
            return position.X < 0 || position.X > size.X || position.Y < 0 || position.Y > size.Y;
        }

        private static void UpdateObjects<T>(List<T> gameObjects, float deltaTime) where T : IGameObject
        {
            // Iterates a copy so that objects can add or remove objects during the pass; new
            // objects first update on the next pass, and objects already dead are skipped.
            foreach (var gameObject in new List<T>(gameObjects))
            {
                if (!gameObject.IsDead)
                {
                    gameObject.Update(deltaTime);
                }
            }
        }

        private static void AddObjectsNear<T>(List<T> near, IEnumerable<T> gameObjects, Vector2 position, float range) where T : IGameObject
        {
            foreach (var gameObject in gameObjects)
            {
                // Each object's BoundSize widens the range: a range of 30 reaches an object with a
                // BoundSize of 50 whose centre is 80 away.
                if ((gameObject.Position - position).Magnitude() <= range + gameObject.BoundSize)
                {
                    near.Add(gameObject);
                }
            }
        }

        /// <summary>
        /// Screen width and height from the constructor; nothing changes them afterwards.
        /// </summary>
        private iVector2 size;
        private PlayerCraftSpawnsList playerCraftSpawns;
        private SpawnEnemyDelegate spawnEnemy;
        private TriggerNextPhaseDelegate nextPhase;
        /// <summary>
        /// Enemy data keyed by type, filled by Init.
        /// </summary>
        private Dictionary<EnemyType, EnemyCraftData> enemyData = new Dictionary<EnemyType, EnemyCraftData>();
        private List<IPlayerCraft> playerCrafts = new List<IPlayerCraft>();
        private List<IEnemyCraft> enemyCrafts = new List<IEnemyCraft>();
        private List<IEnemyMissile> enemyMissiles = new List<IEnemyMissile>();
        private List<IPlayerProjectile> playerProjectiles = new List<IPlayerProjectile>();
        private SendWeaponFire sendWeaponFireListeners;
        private PowerupActivated powerupActivatedListeners;
        private PlayAudioEvent playAudioListeners;
    }
}
