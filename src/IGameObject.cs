/*
 * Members every world object exposes; WorldObjects relies on them to update objects, query them by
 * range and BoundSize, and route removals by GameObjectType.
 */
namespace BattleGroupModel
{
    public interface IGameObject
    {
        Vector2 Position { get; }

        Vector2 LastPosition { get; }

        Vector2 Forward { get; }

        Vector2 Right { get; }

        Vector2 Velocity { get; }
        
        GameObjectType GameObjectType { get;  }

        void Update(float deltaTime);

        bool IsDead { get; }

        bool WentOutOfBounds { get; }

        float BoundSize { get; }

		float LifeTime { get; }

		void AddGameObjectDamagedListener(GameObjectDamaged listener);
    }
}
