/*
 * Describes one player weapon as serializable data. It holds names and activation, damage per
 * target layer, salvo, loiter and spray settings, plus enums whose numeric amounts come from
 * static lookup tables shared by every instance. The Is methods sort WeaponType values into
 * families such as guns, missiles and aircraft, so callers can branch on a family instead of on
 * single types.
 */
using System;
using System.Collections.Generic;

namespace BattleGroupModel
{
    /// <summary>
    /// The numbers that have an enum beside them (range, speed, radius, reload, arc) are read from
    /// it through the tables at the bottom; the rest are set with the data.
    /// </summary>
    [Serializable]
    public class PlayerWeaponData : IPlayerWeaponData
    {
        public string Description { get; set; }
        public string Name { get; set; }
        public string SpecificName { get; set; }
        public WeaponActivation WeaponActivation { get; set; }
        public WeaponArc WeaponArc { get; set; }
        public WeaponDetonation WeaponDetonation { get; set; }
        /// <summary>
        /// A plain float, unlike WeaponRange, which is read through rangeAmounts.
        /// </summary>
        public float ProximityRange { get; set; }
        public WeaponLoiter WeaponLoiter { get; set; }
        public WeaponDamageRadius WeaponRadius { get; set; }
        public WeaponRange WeaponRange { get; set; }
        public WeaponReloadSpeed WeaponReloadSpeed { get; set; }
        public WeaponRTB WeaponRTB { get; set; }
        public WeaponSalvo WeaponSalvo { get; set; }
        public float WeaponSalvoIntermissionAmount { get; set; }
        public WeaponType WeaponType { get; set; }
        public WeaponVelocity WeaponVelocity { get; set; }
        /// <summary>
        /// Damage is kept per layer, so one weapon can hit air, surface and subsurface targets for
        /// different amounts.
        /// </summary>
        public int WeaponDamageAir { get; set; }
        public int WeaponDamageSurface { get; set; }
        public int WeaponDamageSubsurface { get; set; }
        public float SalvoDeviation { get; set; }
        public Category WeaponCategory { get; set; }
        public ProjectileImageType ProjectileImageType { get; set; }
        public bool DamagesMultipleEnemies { get; set; }
        public bool DetectsEnemySubs { get; set; }
        public float WeaponLoiterTime { get; set; }
        public float RotateSpeed { get; set; }
        public float StartOffsetForward { get; set; }
        public float ProjectileTimeBetweenAttacks { get; set; }
        public SprayFireType SprayFireType { get; set; }

        /// <summary>
        /// Instant is float.MaxValue, so the projectile arrives in the update it is fired.
        /// </summary>
        public float ProjectileSpeed { get { return projectileSpeeds[WeaponVelocity]; } }

        /// <summary>
        /// None and Direct both read as a radius of 0; Small through ExtraLarge step by 20, from 20
        /// up to 80.
        /// </summary>
        public float WeaponDamageRadiusAmount { get { return damageRadiusAmounts[WeaponRadius]; } }

        /// <summary>
        /// Seconds to reload every round.
        /// </summary>
        public float WeaponReloadSpeedAmount { get { return reloadSpeedAmounts[WeaponReloadSpeed]; } }

        /// <summary>
        /// Radians either side of the craft's Forward; None and NA allow any direction.
        /// </summary>
        public float WeaponArcAmount { get { return arcAmounts[WeaponArc]; } }

        /// <summary>
        /// Unlimited is float.MaxValue.
        /// </summary>
        public float WeaponRangeAmount { get { return rangeAmounts[WeaponRange]; } }

        public bool IsDefenceGun()
        {
            // Two defence gun types count; every other WeaponType returns false.
            return WeaponType == WeaponType.DefenceGunI || WeaponType == WeaponType.DefenceGunII;
        }

        public bool IsMissile()
        {
            // TorpedoI counts as a missile here, alongside the anti-air and surface-to-surface
            // types.
            return WeaponType == WeaponType.AAMissileI || WeaponType == WeaponType.AAMissleIV
                || WeaponType == WeaponType.SSMissileI || WeaponType == WeaponType.TorpedoI;
        }

        public bool IsGun()
        {
            // The four naval gun types count; the defence guns are kept apart in IsDefenceGun.
            return WeaponType == WeaponType.NavalGunI || WeaponType == WeaponType.NavalGunII
                || WeaponType == WeaponType.NavalGunIII || WeaponType == WeaponType.NavalGunIV;
        }

        public bool IsJet()
        {
            // Only the one jet type counts.
            return WeaponType == WeaponType.JetsI;
        }

        public bool IsHelicopter()
        {
            // Only the one helicopter type counts.
            return WeaponType == WeaponType.HelicopterI;
        }

        /// <summary>
        /// Each amount property reads its table through the Dictionary indexer, which throws
        /// KeyNotFoundException for an enum value with no entry, so a new enum member needs a row
        /// in its table. Close is 300 and Far is 600; None is 0.
        /// </summary>
        private static readonly Dictionary<WeaponRange, float> rangeAmounts = new Dictionary<WeaponRange, float>
        {
            { WeaponRange.None, 0 },
            { WeaponRange.Unlimited, float.MaxValue },
            { WeaponRange.Close, 300 },
            { WeaponRange.Far, 600 },
        };

        /// <summary>
        /// Speeds climb from Slow at 100 to VeryFast at 600. None is 0.
        /// </summary>
        private static readonly Dictionary<WeaponVelocity, float> projectileSpeeds = new Dictionary<WeaponVelocity, float>
        {
            { WeaponVelocity.None, 0 },
            { WeaponVelocity.Slow, 100 },
            { WeaponVelocity.Medium, 200 },
            { WeaponVelocity.MediumFast, 300 },
            { WeaponVelocity.Fast, 400 },
            { WeaponVelocity.VeryFast, 600 },
            { WeaponVelocity.Instant, float.MaxValue },
        };

        private static readonly Dictionary<WeaponDamageRadius, float> damageRadiusAmounts = new Dictionary<WeaponDamageRadius, float>
        {
            { WeaponDamageRadius.None, 0 },
            { WeaponDamageRadius.Direct, 0 },
            { WeaponDamageRadius.Small, 20 },
            { WeaponDamageRadius.Medium, 40 },
            { WeaponDamageRadius.Large, 60 },
            { WeaponDamageRadius.ExtraLarge, 80 },
        };

        /// <summary>
        /// Faster names mean fewer seconds: VerySlow is 8 and Fast is 2, one second apart except
        /// Slow to VerySlow. None is 0.
        /// </summary>
        private static readonly Dictionary<WeaponReloadSpeed, float> reloadSpeedAmounts = new Dictionary<WeaponReloadSpeed, float>
        {
            { WeaponReloadSpeed.None, 0 },
            { WeaponReloadSpeed.VerySlow, 8 },
            { WeaponReloadSpeed.Slow, 6 },
            { WeaponReloadSpeed.MediumSlow, 5 },
            { WeaponReloadSpeed.Medium, 4 },
            { WeaponReloadSpeed.MediumFast, 3 },
            { WeaponReloadSpeed.Fast, 2 },
        };

        /// <summary>
        /// Narrow is π/6, 30 degrees each side, a 60 degree cone in all. Wide is π/2 each side, a
        /// 180 degree half-plane. π each side covers the full circle.
        /// </summary>
        private static readonly Dictionary<WeaponArc, float> arcAmounts = new Dictionary<WeaponArc, float>
        {
            { WeaponArc.None, (float)Math.PI },
            { WeaponArc.NA, (float)Math.PI },
            { WeaponArc.Narrow, (float)Math.PI / 6 },
            { WeaponArc.Wide, (float)Math.PI / 2 },
        };
    }
}
