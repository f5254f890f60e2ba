namespace BattleGroupModel
{
    /// <summary>
    /// Static data for one player ship; Weapon1 and Weapon2 each carry their own ammo, offset,
    /// scale and salvo rounds.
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


        /// <summary>
        /// XP needed to unlock each special ability.
        /// </summary>
        int Level1XPUnlocksAt { get; }
        int Level2XPUnlocksAt { get; }

        int StarsToBuy { get; }

        /// <summary>
        /// Kept as a string, not a number.
        /// </summary>
        string UnlockAtLevel { get; }
        PlayerCraftCountry PlayerCraftCountry { get; }
    }


    public interface IPlayerCraft : IGameObject
    {
        PlayerCraftType PlayerCraftType { get; }

        PlayerCraftPosition PlayerCraftPosition { get; }

        int HitPoints { get; }

        /// <summary>
        /// Hit test against the ship's body; ContainsSelection is the separate test used for
        /// picking the ship.
        /// </summary>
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
        /// Settable so the weapons can feed their run of hits into the craft.
        /// </summary>
        int HitsInARow { get; set; }

        IPlayerWeapon Weapon1 { get; }

        IPlayerWeapon Weapon2 { get; }

        void Damage(int damage, Vector2? damageOrigin);
        IPlayerCraftData PlayerCraftData { get; }
        /// <summary>
        /// Offset and scale of the given weapon, taken from that weapon's slot in the data.
        /// </summary>
        float GetWeaponOffset(IPlayerWeapon playerWeapon);

        float GetWeaponScale(IPlayerWeapon playerWeapon);

        bool IsNPC();
        bool Disabled { get; }

        void EMPHit();
        void AddHitByEMPListener(HitByEMP listener);

        /// <summary>
        /// Turns damage immunity on or off, as the ImmuneToDamage ability does.
        /// </summary>
        void SetImmuneToDamage(bool activate);

        /// <summary>
        /// Adds and removes the armoured hull; ArmouredHull reports whether it is on.
        /// </summary>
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

}
