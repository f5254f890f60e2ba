/*
 * Declares an empty ShipAI class that has only a default constructor.
 */
namespace BattleGroupModel
{
    class ShipAI
    {
        public ShipAI()
        {
        }
    }
}
