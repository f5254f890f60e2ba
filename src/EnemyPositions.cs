using System.Collections.Generic;

namespace BattleGroupModel
{
    /// <summary>
    /// The enemy craft positions, gathered once per world update and shared by every craft.
    /// </summary>
    public class EnemyPositions
    {
        public EnemyPositions(IEnumerable<IEnemyCraft> enemyCrafts)
        {
            Positions = new List<Vector2>();
            foreach (var enemyCraft in enemyCrafts)
            {
                Positions.Add(enemyCraft.Position);
            }
        }

        public List<Vector2> Positions { get; private set; }
    }
}
