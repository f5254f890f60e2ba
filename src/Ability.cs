/*
 * Signature of the listeners told when a weapon's special ability turns on or off.
 */
namespace BattleGroupModel
{
    public delegate void PowerupActivated(bool activated, IPlayerWeapon weapon, SpecialAbility ability);
}
