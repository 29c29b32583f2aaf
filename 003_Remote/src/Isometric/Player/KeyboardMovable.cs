/*
 * Moves the player with the arrow keys on each fixed tick unless a pathfinding route is running.
 * GetVelocity turns held keys into a velocity, sets the facing and reorients the two collision
 * feelers. When exactly one feeler touches something, a sideways slide force replaces the key
 * velocity. FixedTick applies the result to the iso rigidbody, halves diagonals, drives the walk
 * animation and clears the agent's route index, while a pause or blocked interaction zeroes the
 * velocity instead.
 */
using System;
using Animation;
using Character.Controller;
using Isometric.Pathfinding.Agents;
using IsoTools;
using IsoTools.Physics;
using UnityEngine;
using WorldObject.Player;
using PlayMode;
using Zenject;

namespace Isometric.Player
{
    public class KeyboardMovable : IFixedTickable
    {
        private const float SPEED_FACTOR = 430f;
        private const float POSITION_TOLERANCE = 0.01f;
        readonly CharacterAnimator characterAnimator;
        readonly IsoAgent isoAgent;
        readonly IsoTools.IsoObject isoObject;
        readonly IsoRigidbody isoRigidbody;
        readonly CollisionFeeler leftFeeler;
        readonly PlayerCharacterModel model;
        readonly CollisionFeeler rightFeeler;
        readonly PlayModeStateModel stateModel;

        /// <summary>
        /// Remembers whether the previous tick moved, so the walk animation is stopped only once,
        /// on the tick where movement ends.
        /// </summary>
        private bool movedLastTurn;

        [Inject]
        public KeyboardMovable(CharacterAnimator characterAnimator, IsoRigidbody isoRigidbody, IsoAgent isoAgent, IsoTools.IsoObject isoObject,
            PlayModeStateModel stateModel, PlayerCharacterModel model,
            GameObject gameObject, [Inject(Id = "rightFeeler")] CollisionFeeler rightFeeler, [Inject(Id = "leftFeeler")] CollisionFeeler leftFeeler)
        {
            this.characterAnimator = characterAnimator;
            this.isoAgent = isoAgent;
            this.isoRigidbody = isoRigidbody;
            this.stateModel = stateModel;
            this.model = model;
            this.isoObject = isoObject;
            this.rightFeeler = rightFeeler;
            this.leftFeeler = leftFeeler;

            // Each feeler is told its side and parented to the player so that it moves with the
            // character.
            this.rightFeeler.Type = FeelerType.Right;
            this.leftFeeler.Type = FeelerType.Left;

            this.rightFeeler.transform.SetParent(gameObject.transform);
            this.leftFeeler.transform.SetParent(gameObject.transform);
        }

        /// <summary>
        /// Every write also copies the iso object's position into the player model. That keeps
        /// model.Position, which the Z check reads, current on each tick that sets a velocity.
        /// </summary>
        private Vector3 Velocity
        {
            get => isoRigidbody.velocity;
            set
            {
                isoRigidbody.velocity = value;
                model.Position = isoObject.position;
            }
        }

        public void FixedTick()
        {
            // While the agent follows a mouse route, keyboard input is ignored so it can't
            // overwrite the route's motion.
            if (isoAgent.State == AStar_2D.AgentState.InMovement)
            {
                return;
            }

            // Forces the Z-axis position back to zero.
            if (Math.Abs(model.Position.z) > POSITION_TOLERANCE)
            {
                isoObject.positionZ = 0;
            }

            if (stateModel.Paused)
            {
                // The animation is stopped only if the character was walking last tick.
                // movedLastTurn is then cleared, so resuming starts from rest.
                if (movedLastTurn)
                {
                    characterAnimator.Move(false);
                }

                movedLastTurn = false;
                Velocity = Vector3.zero;
                return;
            }

            // Unlike the pause branch, this one leaves movedLastTurn and the animation as they
            // were.
            if (!stateModel.CanInteractWithObjects)
            {
                Velocity = Vector3.zero;
                return;
            }

            var moved = false;
            // Velocity is read back after the assignment, so the check sees the rigidbody's stored
            // value.
            Velocity = GetVelocity();
            if (Velocity != Vector3.zero)
            {
                moved = true;
                isoAgent.IsMoving = true;
            }

            // Normalize diagonal movements. this should be slower than axial movement
            if (!Mathf.Approximately(Velocity.x, 0) && !Mathf.Approximately(Velocity.y, 0) )
            {
                // Example: GetVelocity has already clamped (8.6, 8.6) to about (6.08, 6.08), and
                // halving gives about (3.04, 3.04).
                var adjustedVelocity = Velocity;
                adjustedVelocity.x = Velocity.x / 2;
                adjustedVelocity.y = Velocity.y / 2;
                Velocity = adjustedVelocity;
            }

            if (moved)
            {
                characterAnimator.Move(true);
                // Clearing the current index detaches the agent from any stored route node once
                // the keyboard takes over.
                isoAgent.CurrentIndex = null;
            }

            // Runs on the first tick without key input after movement, so Move(false) fires once
            // rather than on every idle tick.
            if (!moved && movedLastTurn)
            {
                characterAnimator.Move(false);
                Velocity = Vector3.zero;
            }

            movedLastTurn = moved;
        }

        private Vector3 GetVelocity()
        {
            // Time.deltaTime inside a fixed step returns the fixed timestep, so at 0.02 s this
            // gives 430 * 0.02 = 8.6.
            var finalSpeed = SPEED_FACTOR * Time.deltaTime;
            var kbVelocity = Vector3.zero;
            var feelerVelocity = Vector3.zero;

            // Keys are checked in the order Left, Right, Up, Down, and a later key overwrites the
            // same axis and the facing. Holding Left and Right together therefore gives +x and
            // faces NorthEast.
            if (Input.GetKey(KeyCode.LeftArrow))
            {
                // The feelers are reoriented only when the facing actually changes.
                if (model.Orientation != IsoOrientation.IsoOrientationType.SouthWest)
                {
                    model.Orientation = IsoOrientation.IsoOrientationType.SouthWest;
                    leftFeeler.ChangeOrientation(model.Orientation);
                    rightFeeler.ChangeOrientation(model.Orientation);
                }

                kbVelocity.x = -finalSpeed;

                // If exactly one feeler touches, the opposite feeler's MovementForce becomes a
                // slide along the other axis. If both or neither touch, nothing is added.
                if (rightFeeler.FeelerCollide && !leftFeeler.FeelerCollide)
                    feelerVelocity.y += leftFeeler.MovementForce;
                if (!rightFeeler.FeelerCollide && leftFeeler.FeelerCollide)
                    feelerVelocity.y += rightFeeler.MovementForce;
            }

            if (Input.GetKey(KeyCode.RightArrow))
            {
                if (model.Orientation != IsoOrientation.IsoOrientationType.NorthEast)
                {
                    model.Orientation = IsoOrientation.IsoOrientationType.NorthEast;
                    leftFeeler.ChangeOrientation(model.Orientation);
                    rightFeeler.ChangeOrientation(model.Orientation);
                }

                kbVelocity.x = finalSpeed;
                
                // Moving right mirrors the left case but subtracts the force, so the slide
                // direction flips with the direction of travel.
                if (rightFeeler.FeelerCollide  && !leftFeeler.FeelerCollide)
                    feelerVelocity.y -= leftFeeler.MovementForce;
                if (!rightFeeler.FeelerCollide  && leftFeeler.FeelerCollide)
                    feelerVelocity.y -= rightFeeler.MovementForce;

            }

            if (Input.GetKey(KeyCode.UpArrow))
            {
                if (model.Orientation != IsoOrientation.IsoOrientationType.NorthWest)
                {
                    model.Orientation = IsoOrientation.IsoOrientationType.NorthWest;
                    leftFeeler.ChangeOrientation(model.Orientation);
                    rightFeeler.ChangeOrientation(model.Orientation);
                }
                
                kbVelocity.y = finalSpeed;

                // The vertical keys slide along x instead, with Up adding the force and Down
                // subtracting it.
                if (rightFeeler.FeelerCollide && !leftFeeler.FeelerCollide)
                    feelerVelocity.x += leftFeeler.MovementForce;
                if (!rightFeeler.FeelerCollide && leftFeeler.FeelerCollide)
                    feelerVelocity.x += rightFeeler.MovementForce;
            }

            if (Input.GetKey(KeyCode.DownArrow))
            {
                if (model.Orientation != IsoOrientation.IsoOrientationType.SouthEast)
                {
                    model.Orientation = IsoOrientation.IsoOrientationType.SouthEast;
                    leftFeeler.ChangeOrientation(model.Orientation);
                    rightFeeler.ChangeOrientation(model.Orientation);
                }
                
                kbVelocity.y = -finalSpeed;
                
                if (rightFeeler.FeelerCollide && !leftFeeler.FeelerCollide)
                    feelerVelocity.x -= leftFeeler.MovementForce;
                if (!rightFeeler.FeelerCollide && leftFeeler.FeelerCollide)
                    feelerVelocity.x -= rightFeeler.MovementForce;
            }

            // Any nonzero slide force replaces the key velocity entirely. Otherwise the key vector
            // is clamped to finalSpeed: with Up and Right held, (8.6, 8.6) has length about 12.16
            // and becomes about (6.08, 6.08).
            return feelerVelocity != Vector3.zero ? feelerVelocity : Vector3.ClampMagnitude(kbVelocity, finalSpeed);
        }
    }
}
