/*
 * Base for everything that lives in the world: it holds position, the position before the latest
 * update, direction, velocity, age and death state, and routes damage notifications to
 * subscribers. Subclasses call the base Update first and then move; death goes through Remove,
 * which tells the world to drop the object.
 */
namespace BattleGroupModel
{
    /// <summary>
    /// The members every live object of the world shares: ships, projectiles, enemies and
    /// missiles.
    /// </summary>
    abstract class GameObject : IGameObject
    {
        protected GameObject(IWorldObjects world, GameObjectType gameObjectType, Vector2 position)
        {
            this.world = world;
            GameObjectType = gameObjectType;
            Position = position;
            // Equal to Position at birth, so the first update shows no movement.
            LastPosition = position;
        }

        public Vector2 Position { get; protected set; }
        public Vector2 LastPosition { get; private set; }
        public Vector2 Forward { get; protected set; }
        public Vector2 Velocity { get; protected set; }
        public GameObjectType GameObjectType { get; private set; }
        public bool IsDead { get; protected set; }
        public bool WentOutOfBounds { get; protected set; }
        public float LifeTime { get; private set; }
        public abstract float BoundSize { get; }

        /// <summary>
        /// Forward turned a quarter clockwise on screen.
        /// </summary>
        public Vector2 Right
        {
            // Example: Forward (0, -1), pointing up the screen, gives Right (1, 0).
            get { return new Vector2(-Forward.Y, Forward.X); }
        }

        public virtual void Update(float deltaTime)
        {
            // Saved before a subclass moves the object, so LastPosition and Position span exactly
            // one update.
            LastPosition = Position;
            LifeTime += deltaTime;
        }

        public void AddGameObjectDamagedListener(GameObjectDamaged listener)
        {
            damagedListeners += listener;
        }

        /// <summary>
        /// Does nothing without subscribers.
        /// </summary>
        protected void OnDamaged(int amount, Vector2? damageOrigin)
        {
            if (damagedListeners != null)
            {
                damagedListeners(this, amount, damageOrigin);
            }
        }

        /// <summary>
        /// Dead, and taken out of the world's lists; once only.
        /// </summary>
        protected void Remove()
        {
            if (IsDead)
            {
                return;
            }
            IsDead = true;
            // IsDead is set before the world is told, so a re-entrant Remove returns at once.
            world.GameObjectKilled(this);
        }

        protected IWorldObjects world;
        private GameObjectDamaged damagedListeners;
    }
}
