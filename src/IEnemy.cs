/*
 * Members shared by enemy craft and enemy missiles, so player weapons can damage, detect and aim
 * at either kind.
 */
namespace BattleGroupModel
{
    public interface IEnemy : IGameObject
    {
        Vector2? GetLaunchPosition(IPlayerWeapon forWeapon);
        float ShowAimpointHelperTime { get; }

        Category Category { get; }
        void Damage(int damage, Vector2? damageOrigin);

        void Detected();

        EnemyType EnemyType { get; }

        bool AtFullHealth { get; }
    }
}
