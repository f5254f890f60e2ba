/*
 * Read-only placement record for a stationary object: where and when it appears, in which phase,
 * and how it is drawn.
 */
namespace BattleGroupModel
{
    internal interface IStationaryObjectSpawn
    {
        string Name { get; }
        iVector2 Position { get; }
        float SpawnTime { get; }
        int Phase { get; }
        float Rotation { get; }
        float Size { get; }
        float GetSizeY();
        int DrawOrder { get; }
        bool RandomMovement { get; }
        bool Extraneous { get; }
        bool FlipX { get; }
        bool FlipY { get; }
    }
}
