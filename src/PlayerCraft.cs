/*
 * Models a player ship that does not steer itself. Each update it takes its position from the
 * world's script for its slot, derives velocity from the move, reads its disabled flag, and then
 * updates up to two PlayerWeapon objects. Damage passes through protections held by the weapons
 * and the craft before hit points drop. At zero or fewer hit points the weapons are shut down
 * before the craft is removed. The weapons reach back into the craft for position, heading,
 * offsets, scales and the ability switches.
 */
using System;
using System.Collections.Generic;

namespace BattleGroupModel
{
    /// <summary>
    /// Static data for one ship class; weapon 1 and weapon 2 each have a type, ammo, X offset along
    /// Forward, scale and salvo size, and HullStrength becomes the starting hit points.
    /// </summary>
    public interface IPlayerCraftData
    {
        string Class { get; }

        string Description { get; }
        int HullStrength { get; }

        string Name { get; }

        string Nationality { get; }
        PlayerCraftType PlayerCraftType { get; }

        WeaponType Weapon1 { get; }

        int Weapon1Ammo { get; }

        float Weapon1XOffset { get; }

        float Weapon1Scale { get; }

        int Weapon1SalvoRounds { get; }

        WeaponType Weapon2 { get; }

        int Weapon2Ammo { get; }

        float Weapon2XOffset { get; }

        float Weapon2Scale { get; }

        int Weapon2SalvoRounds { get; }

        /// <summary>
        /// Length along Forward in X and width in Y; Contains and BoundSize use it.
        /// </summary>
        iVector2 Bounds { get; }
        ShipLengthType ShipLengthType { get; }

        string AttachmentName { get; }
        iVector2 AttachmentPosition { get; }
        bool AttachmentHideOnFire { get; }
        string Attachment2Name { get; }
        iVector2 Attachment2Position { get; }
        bool Attachment2HideOnFire { get; }
        string Attachment3Name { get; }
        iVector2 Attachment3Position { get; }
        bool Attachment3HideOnFire { get; }
        bool HasNavigationLights { get; }
        float ImageYFraction { get; }
        int PointsLostIfDestroyed { get; }
        bool DisableWake { get; }

        SpecialAbility SpecialAbility1 { get; }

        SpecialAbility SpecialAbility2 { get; }

        string SpecialAbility1Name { get; }
        string SpecialAbility2Name { get; }

        string SpecialAbility1Description { get; }

        string SpecialAbility2Description { get; }


        int Level1XPUnlocksAt { get; }
        int Level2XPUnlocksAt { get; }

        int StarsToBuy { get; }

        string UnlockAtLevel { get; }
        PlayerCraftCountry PlayerCraftCountry { get; }
    }


    public interface IPlayerCraft : IGameObject
    {
        PlayerCraftType PlayerCraftType { get; }

        PlayerCraftPosition PlayerCraftPosition { get; }

        int HitPoints { get; }

        bool Contains(Vector2 Position);

        bool ContainsSelection(Vector2 position);

        bool IsWithinRange(Vector2 Position, float range);

        iVector2 Bounds { get; }

        float TurnTiltAmount { get; }

        bool DisableWake { get; }

        bool FlipHelpPointer { get; }

        ShipHelpPlacement ShipHelpPlacement { get; }

        ShipLengthType ShipLengthType { get; }

        /// <summary>
        /// A shared streak: a hit by either weapon adds one, and a miss by either weapon resets it.
        /// </summary>
        int HitsInARow { get; set; }

        IPlayerWeapon Weapon1 { get; }

        IPlayerWeapon Weapon2 { get; }

        void Damage(int damage, Vector2? damageOrigin);
        IPlayerCraftData PlayerCraftData { get; }
        float GetWeaponOffset(IPlayerWeapon playerWeapon);

        float GetWeaponScale(IPlayerWeapon playerWeapon);

        bool IsNPC();
        bool Disabled { get; }

        void EMPHit();
        void AddHitByEMPListener(HitByEMP listener);

        void SetImmuneToDamage(bool activate);

        void AddArmouredHull();
        void RemoveArmouredHull();

        bool IsSecondaryShip { get; }

        bool Ability1Unlocked { get; }

        bool Ability2Unlocked { get; }

        bool ArmouredHull { get; }

    }


    public interface IPlayerCraftSpawn
    {
        iVector2 TruePosition { get; }
        PlayerCraftType CraftType { get; set; }

        ShipOffsetPlacement ShipOffsetPlacement { get; }

        ShipHelpPlacement ShipHelpPlacement { get; }

        bool Disabled { get; }

        bool VerticalMovement { get; }

        bool FlipTutorialPointer { get; }

    }

    /// <summary>
    /// A player ship: follows its slot in the script and carries up to two weapons.
    /// </summary>
    class PlayerCraft : GameObject, IPlayerCraft
    {
        /// <summary>
        /// Hit points start at HullStrength; the ability flags come from the caller and stay fixed
        /// for the craft's life.
        /// </summary>
        public PlayerCraft(IWorldObjects worldObjects, IPlayerProjectileFactory playerProjectileFactory, PlayerCraftPosition playerCraftPosition, Vector2 position, PlayerCraftData playerData, PlayerWeaponData weaponData1, PlayerWeaponData weaponData2,
                           bool disabled, bool verticalMovement, bool ability1Unlocked, bool ability2Unlocked, bool flipHelpPointer, ShipHelpPlacement shipHelpPlacement)
            : base(worldObjects, GameObjectType.PlayerCraft, position)
        {
            PlayerCraftPosition = playerCraftPosition;
            PlayerCraftData = playerData;
            HitPoints = playerData.HullStrength;
            Disabled = disabled;
            Ability1Unlocked = ability1Unlocked;
            Ability2Unlocked = ability2Unlocked;
            FlipHelpPointer = flipHelpPointer;
            ShipHelpPlacement = shipHelpPlacement;
            // The front of the ship points along its axis of movement, as in PlayerCraftSpawn.
            Forward = verticalMovement ? new Vector2(0, -1) : new Vector2(-1, 0);

            // The ID comes from the slot and the weapon's number, so it is the same on every
            // machine.
            int firstWeaponID = (int)playerCraftPosition * 2;
            // FriendPosition1 is 2, so its weapons get IDs 4 and 5; null weapon data leaves that
            // weapon null, and Weapons() skips it.
            if (weaponData1 != null)
            {
                Weapon1 = new PlayerWeapon(worldObjects, playerProjectileFactory, this, weaponData1, playerData.Weapon1Ammo, playerData.Weapon1SalvoRounds, firstWeaponID);
            }
            if (weaponData2 != null)
            {
                Weapon2 = new PlayerWeapon(worldObjects, playerProjectileFactory, this, weaponData2, playerData.Weapon2Ammo, playerData.Weapon2SalvoRounds, firstWeaponID + 1);
            }
        }

        public PlayerCraftType PlayerCraftType { get { return PlayerCraftData.PlayerCraftType; } }
        public PlayerCraftPosition PlayerCraftPosition { get; private set; }
        public int HitPoints { get; private set; }
        public iVector2 Bounds { get { return PlayerCraftData.Bounds; } }
        public bool DisableWake { get { return PlayerCraftData.DisableWake; } }
        public bool FlipHelpPointer { get; private set; }
        public ShipHelpPlacement ShipHelpPlacement { get; private set; }
        public ShipLengthType ShipLengthType { get { return PlayerCraftData.ShipLengthType; } }
        public int HitsInARow { get; set; }
        public IPlayerWeapon Weapon1 { get; private set; }
        public IPlayerWeapon Weapon2 { get; private set; }
        public IPlayerCraftData PlayerCraftData { get; private set; }
        public bool Disabled { get; private set; }
        public bool Ability1Unlocked { get; private set; }
        public bool Ability2Unlocked { get; private set; }
        public bool ArmouredHull { get; private set; }
        public bool IsSecondaryShip { get { return PlayerCraftPosition == PlayerCraftPosition.PlayerPosition2; } }

        /// <summary>
        /// Half the longer side of Bounds.
        /// </summary>
        public override float BoundSize { get { return Math.Max(Bounds.X, Bounds.Y) / 2f; } }

        /// <summary>
        /// The sideways part of the direction of movement, from -1 (to the left) to 1.
        /// </summary>
        public float TurnTiltAmount
        {
            get
            {
                // Dot product of the unit velocity with Right; a ship moving straight along
                // Forward gives 0.
                var direction = Velocity.Normalize();
                return direction.X * Right.X + direction.Y * Right.Y;
            }
        }

        public override void Update(float deltaTime)
        {
            base.Update(deltaTime);
            // Null means the script has no position for this slot now, and the craft stays where
            // it was.
            var position = world.GetOriginalPosition(PlayerCraftPosition);
            if (position != null)
            {
                Position = position.Value;
            }
            // Velocity is the move since LastPosition divided by the step: from (100, 200) to
            // (100, 190) in 0.5 s gives (0, −20); a zero step keeps the previous Velocity.
            if (deltaTime > 0)
            {
                Velocity = (Position - LastPosition) * (1 / deltaTime);
            }
            // Refreshed every update from the script; weapons read it in CanFire and before firing
            // a defence gun.
            Disabled = world.IsDisabled(PlayerCraftPosition);
            foreach (var weapon in Weapons())
            {
                // Each weapon learns whether the ship moved this step before it updates.
                weapon.SetPlayerMoving(Velocity != new Vector2(0, 0));
                weapon.Update(deltaTime);
            }
        }

        /// <summary>
        /// Bounds.X is the length along Forward and Bounds.Y the width, around Position.
        /// </summary>
        public bool Contains(Vector2 position)
        {
            return Contains(position, 0);
        }

        public bool ContainsSelection(Vector2 position)
        {
            // SelectionMargin widens both half extents by 20, so points up to 20 outside the hull
            // also count.
            return Contains(position, SelectionMargin);
        }

        public bool IsWithinRange(Vector2 position, float range)
        {
            // Measured from the centre with BoundSize added: Bounds (100, 20) gives a BoundSize of
            // 50, so a range of 100 reaches 150 from Position.
            return (position - Position).Magnitude() <= range + BoundSize;
        }

        public void Damage(int damage, Vector2? damageOrigin)
        {
            // Dead or immune ships ignore hits, and no OnDamaged is raised.
            if (IsDead || immuneToDamage)
            {
                return;
            }
            // The first weapon with HitDoesNoDamage on absorbs the hit and uses up that
            // protection; the other weapon keeps its own.
            foreach (var weapon in Weapons())
            {
                if (weapon.ShipHit())
                {
                    return;
                }
            }
            // An armoured hull absorbs one hit and is then gone; hits absorbed here or above raise
            // no OnDamaged.
            if (ArmouredHull)
            {
                ArmouredHull = false;
                return;
            }
            HitPoints -= damage;
            OnDamaged(damage, damageOrigin);
            // At zero or below, the weapons drop their queued salvo rounds and end their abilities
            // before the ship leaves the world.
            if (HitPoints <= 0)
            {
                foreach (var weapon in Weapons())
                {
                    weapon.ShipKilled();
                }
                Remove();
            }
        }

        public float GetWeaponOffset(IPlayerWeapon playerWeapon)
        {
            // Any weapon other than Weapon2 gets weapon 1's values.
            return playerWeapon == Weapon2 ? PlayerCraftData.Weapon2XOffset : PlayerCraftData.Weapon1XOffset;
        }

        public float GetWeaponScale(IPlayerWeapon playerWeapon)
        {
            return playerWeapon == Weapon2 ? PlayerCraftData.Weapon2Scale : PlayerCraftData.Weapon1Scale;
        }

        public bool IsNPC()
        {
            // Only the friend slot is an NPC; MaximumMissilesReached leaves it out of the ship
            // count.
            return PlayerCraftPosition == PlayerCraftPosition.FriendPosition1;
        }

        public void EMPHit()
        {
            // Every weapon is emptied and starts reloading before the listeners hear of the hit.
            foreach (var weapon in Weapons())
            {
                weapon.EMPHit();
            }
            if (hitByEMPListeners != null)
            {
                hitByEMPListeners();
            }
        }

        public void AddHitByEMPListener(HitByEMP listener)
        {
            hitByEMPListeners += listener;
        }

        public void SetImmuneToDamage(bool activate)
        {
            // Driven by the ImmuneToDamage ability of either weapon.
            immuneToDamage = activate;
        }

        public void AddArmouredHull()
        {
            // Set by the ExtraHullPoint ability; cleared by one absorbed hit or when that ability
            // ends.
            ArmouredHull = true;
        }

        public void RemoveArmouredHull()
        {
            ArmouredHull = false;
        }

        private bool Contains(Vector2 position, float margin)
        {
            // Projects the offset onto Forward and Right: with Bounds (100, 20), a point 40 along
            // and 8 across is inside, while one 65 along is inside only with the 20 margin (65 ≤
            // 50 + 20).
            var offset = position - Position;
            float along = offset.X * Forward.X + offset.Y * Forward.Y;
            float across = offset.X * Right.X + offset.Y * Right.Y;
            return Math.Abs(along) <= Bounds.X / 2f + margin
                && Math.Abs(across) <= Bounds.Y / 2f + margin;
        }

        private List<IPlayerWeapon> Weapons()
        {
            // A new list on each call, holding only the weapons that exist, Weapon1 first.
            var weapons = new List<IPlayerWeapon>();
            if (Weapon1 != null)
            {
                weapons.Add(Weapon1);
            }
            if (Weapon2 != null)
            {
                weapons.Add(Weapon2);
            }
            return weapons;
        }

        private const float SelectionMargin = 20;
        /// <summary>
        /// Separate from ArmouredHull: immunity blocks every hit while it is on, while the hull
        /// blocks only one.
        /// </summary>
        private bool immuneToDamage;
        private HitByEMP hitByEMPListeners;
    }
}
