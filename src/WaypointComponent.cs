using System.Collections.Generic;

namespace BattleGroupModel
{
    /// <summary>
    /// Flies its parent to each waypoint in turn at MaxSpeed, turning its Forward toward the
    /// waypoint; after the last it keeps going.
    /// </summary>
    class WaypointComponent
    {
        public WaypointComponent(IWaypointComponentParent parent, List<Waypoint> waypoints)
        {
            componentParent = parent;
            this.waypoints = waypoints;
        }

        /// <summary>
        /// Null after the last waypoint.
        /// </summary>
        public Waypoint CurrentWaypoint
        {
            get { return waypointIndex < waypoints.Count ? waypoints[waypointIndex] : null; }
        }

        public Vector2? CurrentWaypointPosition
        {
            get { return CurrentWaypoint == null ? null : componentParent.GetPosition(CurrentWaypoint); }
        }

        public virtual bool CanFire(EnemyMissileType type)
        {
            return true;
        }

        public virtual void Update(float deltaTime)
        {
            componentParent.DesiredSpeed = componentParent.MaxSpeed;
            if (CurrentWaypoint == null || CheckForReachedWaypoint(deltaTime))
            {
                return;
            }
            TurnTowards(deltaTime, CurrentWaypointPosition);
            var toWaypoint = DirectionToWaypoint();
            if (toWaypoint != null)
            {
                componentParent.SetVelocity(toWaypoint.Value.Normalize());
            }
        }

        /// <summary>
        /// From the parent to the current waypoint; null with no waypoint position.
        /// </summary>
        public Vector2? DirectionToWaypoint()
        {
            var position = CurrentWaypointPosition;
            if (position == null)
            {
                return null;
            }
            return position.Value - componentParent.Position;
        }

        /// <summary>
        /// True when the parent reaches the current waypoint within this update; the next
        /// waypoint then becomes current.
        /// </summary>
        protected bool CheckForReachedWaypoint(float deltaTime)
        {
            var toWaypoint = DirectionToWaypoint();
            if (toWaypoint == null || toWaypoint.Value.Magnitude() > componentParent.Speed * deltaTime)
            {
                return false;
            }
            waypointIndex++;
            return true;
        }

        /// <summary>
        /// Turns the parent's Forward toward the position, at most TurnSpeed radians a second.
        /// </summary>
        protected void TurnTowards(float deltaTime, Vector2? position)
        {
            if (position == null || position.Value == componentParent.Position)
            {
                return;
            }
            var toPosition = position.Value - componentParent.Position;
            componentParent.SetForward(componentParent.Forward.RotateTowards(toPosition, componentParent.TurnSpeed * deltaTime));
        }

        protected IWaypointComponentParent componentParent;
        private List<Waypoint> waypoints;
        private int waypointIndex;
    }
}
