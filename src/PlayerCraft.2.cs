namespace BattleGroupModel
{
}
