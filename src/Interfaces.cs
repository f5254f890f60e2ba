/*
 * Shared delegates and small interfaces that tie components to their owners and the world to its
 * caller. Component parents expose the owner's heading, speed and steering setters. The world's
 * add and remove events, factories and outgoing callbacks are typed here.
 */
using System;

namespace BattleGroupModel
{
    public delegate void GameObjectDamaged(IGameObject gameObject, int amount, Vector2? damageOrigin);
    
    /// <summary>
    /// In EnemyCraft, SetVelocity changes only the heading, while the speed comes from Speed and
    /// DesiredSpeed.
    /// </summary>
    public interface IComponentParent
    {
        Vector2 Forward { get; }

        Vector2 Right { get; }

        Vector2 Position { get; }

        float Speed { get; }

        void SetForwardAndVelocity(Vector2 value);
        void SetForward(Vector2 value);
        void SetVelocity(Vector2 value);


        void Kill();
        
    }

    /// <summary>
    /// PlayerWeapon implements this and fires each queued salvo round through FireProjectile.
    /// </summary>
    internal interface ISalvoFireParent
    {
        void FireProjectile(Vector2 destination, int salvoCount);
        Vector2 Position { get; }
    }

    public interface IWeaponComponent
    {
        /// <summary>
        /// 0 for the primary launcher and 1 for the secondary; EnemyCraft picks its launch
        /// positions by it.
        /// </summary>
        int Index { get; }
        bool StillFiring { get; }
        void Update(float deltaTime);
        float? NextLaunchTime { get; }
        float? NextAttackTime { get; }
    }

    public interface IPostDeserialize
    {
        void PostDeserialize();
    }

    public interface IMissileMovementComponentParent : IComponentParent
    {
        void ReachedDestination();
        float RotateSpeed { get; }
    }

    public interface IWaypointComponentParent : IComponentParent
    {
        Vector2? GetPosition(Waypoint CurrentWaypoint);
        float TurnSpeed {get;}
        float CurrentSpeed { get; }

        bool StillFiring { get; }

        /// <summary>
        /// EnemyCraft eases Speed toward this at up to MaxSpeed per second, and leaves Speed alone
        /// while it is null.
        /// </summary>
        float? DesiredSpeed { get; set; }
        
        float MaxSpeed { get; }
        
        Vector2? GetTargetPosition();
    }

    public delegate void ReachedWaypoint();

  
    public interface IPlayerCraftFactory
    {
		IPlayerCraft CreateObject(IWorldObjects worldObjects, IPlayerCraftSpawn playerSpawn, PlayerCraftPosition playerCraftPosition, bool ability1Unlocked, bool ability2Unlocked);
    }

    public interface IEnemyFactory
    {
        IEnemyCraft CreateObject(IWorldObjects worldObjects, EnemySpawn enemySpawn);
    }

    /// <summary>
    /// WorldObjects starts each event as its list's Add or Remove, so invoking an event changes the
    /// live list.
    /// </summary>
    public interface IEvents
    {
        EventManager<IEnemyCraft> EnemyAddedListener { get; }
        EventManager<IEnemyCraft> EnemyRemovedListener { get; }
        EventManager<IEnemyMissile> EnemyMissileAddedListener { get; }
        EventManager<IEnemyMissile> EnemyMissileRemovedListener { get; }

        EventManager<IPlayerCraft> PlayerCraftAddedListener { get; }
        EventManager<IPlayerCraft> PlayerCraftRemovedListener { get; }
        EventManager<IPlayerProjectile> PlayerProjectileAddedListener { get; }
        EventManager<IPlayerProjectile> PlayerProjectileRemovedListener { get; }
    }

    /// <summary>
    /// PlayerCraft.EMPHit invokes these listeners after emptying every weapon.
    /// </summary>
    public delegate void HitByEMP();

    
    /// <summary>
    /// WorldObjects.SpawnEnemy and TriggerNextPhase forward to these callbacks, which are supplied
    /// in Init.
    /// </summary>
    public delegate IEnemy SpawnEnemyDelegate(EnemySpawn spawn);

    public delegate void TriggerNextPhaseDelegate();

    public delegate void GameOverEvent();


    public delegate void MissileDeflectedDelegate(IEnemyCraft missile);

    public delegate void SpawnSationaryObject(StationaryObjectSpawn spawnInfo, Vector2 offset);

    /// <summary>
    /// Send_FireWeapon passes fire to these listeners, and Network_FireWeapon replays it by
    /// weaponID.
    /// </summary>
    public delegate void SendWeaponFire(int x, int y, int weaponID);

    public delegate void PlayAudioEvent(PlayAudioType type);

    /// <summary>
    /// The world's add and remove events; the factories invoke them to register what they made.
    /// </summary>
    public delegate void EventManager<T>(T gameObject);

    public delegate void BombMissedTargetDelegate(IEnemyMissile missile);
}
