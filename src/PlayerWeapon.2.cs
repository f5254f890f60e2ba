using System.Collections.Generic;

namespace BattleGroupModel
{
    /// <summary>
    /// Gives the weapon and every enemy the defence gun damaged in one burst.
    /// </summary>
    public delegate void OnCIWSFired(IPlayerWeapon weapon, List<IEnemy> enemiesDamaged);
    public delegate void OnCIWSAboutToFire(IPlayerWeapon weapon, IEnemy target);
    public delegate void OnAircraftAbouttoFire(IPlayerProjectile aircraft, IEnemy enemy);
}
