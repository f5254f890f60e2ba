/*
 * Steers a hovering enemy between waypoints using two states. It flies toward the current
 * waypoint, braking as it nears, and then stops there; it may fire only while stopped. It leaves a
 * waypoint once the parent has been seen firing and has then stopped. With no current waypoint it
 * simply runs at maximum speed. While flying, it faces the target or the waypoint depending on
 * whether it could finish turning toward the target before it arrives.
 */
using System;
using System.Collections.Generic;

namespace BattleGroupModel
{
    class HoverWaypointComponent :WaypointComponent
    {
        private enum CurrentState
        {
            FlyingToWaypoint = 0,
            AtWaypoint = 1,
        }
        private CurrentState State;
        private bool hasFiredFromWaypoint;

        public override bool CanFire(EnemyMissileType type)
        {
            return State == CurrentState.AtWaypoint;
        }

        public HoverWaypointComponent(IWaypointComponentParent parent, List<Waypoint> waypoints)
            : base(parent, waypoints)
        {
            State = CurrentState.FlyingToWaypoint;
        }

        public override void Update(float deltaTime)
        {
            switch (State)
            {
                case CurrentState.FlyingToWaypoint:
                    UpdateFlyingToWaypoint(deltaTime);
                    break;
                case CurrentState.AtWaypoint:
                    UpdateAtWaypoint(deltaTime);
                    break;
            }
        }

        private void UpdateAtWaypoint(float deltaTime)
        {
            if (CurrentWaypoint == null)
            {
                // go on a rampage!!!
                componentParent.DesiredSpeed = componentParent.MaxSpeed;
                return;
            }

            componentParent.DesiredSpeed = 0;

            // The flag must be set on at least one update before a non-firing update sends the
            // enemy onward. As a result it waits at a waypoint until a volley starts and then
            // ends.
            if (componentParent.StillFiring)
                hasFiredFromWaypoint = true;
            else if (hasFiredFromWaypoint)
            {
                State = CurrentState.FlyingToWaypoint;
                hasFiredFromWaypoint = false;
            }
        }

        private void UpdateFlyingToWaypoint(float deltaTime)
        {
            if (CurrentWaypoint == null)
            {
                // go on a rampage!!!
                componentParent.DesiredSpeed = componentParent.MaxSpeed;
                return;
            }
            // The direction is taken before the reached check and is used only when the waypoint
            // has not yet been reached.
            var toWaypoint = DirectionToWaypoint();
            if (CheckForReachedWaypoint(deltaTime))
            {
                State = CurrentState.AtWaypoint;
                return;
            }

            UpdateVelocity(toWaypoint);
            UpdateForward(deltaTime, toWaypoint);
            // toWaypoint.Value assumes DirectionToWaypoint returns a value whenever
            // CurrentWaypoint is set.
            componentParent.SetVelocity(toWaypoint.Value.Normalize());
        }

        private void UpdateForward(float deltaTime, Vector2? toWaypoint)
        {
            var enemyTarget = componentParent.GetTargetPosition();
            if (enemyTarget == null)
                return;

            var toTarget = enemyTarget.Value - componentParent.Position;

            // Compares the time needed to turn onto the target (angle divided by turn speed) with
            // the time needed to reach the waypoint (distance divided by current speed). Example:
            // an angle of 1.5 at turn speed 3 takes 0.5, while 100 units at speed 50 takes 2. The
            // error is -1.5, so the enemy keeps turning toward the waypoint.
            var parentErrorTarget = componentParent.Forward.AngleBetween(toTarget);
            var waypointDistance = toWaypoint.Value.Magnitude();

            var parentTurnSpeed = componentParent.TurnSpeed;
            var parentTimeToRotate = parentErrorTarget / parentTurnSpeed;

            var parentTimeToTarget = waypointDistance / componentParent.Speed;
            var parentTimeError = parentTimeToRotate - parentTimeToTarget;

            if (parentTimeError > 0)
                TurnTowards(deltaTime, enemyTarget);
            else
                TurnTowards(deltaTime, CurrentWaypointPosition);
        }

        private void UpdateVelocity(Vector2? toWaypoint)
        {
            // Inside 70 units, desired speed scales with distance plus 20. Example: at 35 units
            // with max speed 100 it is 100*0.5+20 = 70. At exactly 70 units it is max speed plus
            // 20, and beyond 70 it is max speed.
            const float slowDownDistance = 70.0f;

            var distance = toWaypoint.Value.Magnitude();

            if (distance <= slowDownDistance)
            {
                var normalisedBrakingDistance = distance / slowDownDistance;
                componentParent.DesiredSpeed = (componentParent.MaxSpeed * normalisedBrakingDistance) + 20;
            }
            else
            {
                componentParent.DesiredSpeed = componentParent.MaxSpeed;
            }
        }
    }
}
