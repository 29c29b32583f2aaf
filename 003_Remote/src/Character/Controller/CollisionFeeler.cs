/*
 * Small trigger probe that sits beside the player's iso box and reports whether anything overlaps
 * it. Type chooses the left or right probe and fixes the signed MovementForce it reports. Start
 * turns the object's collider into a 0.1 by 0.1 by 0.2 trigger, and the trigger callbacks keep a
 * running overlap count. ChangeOrientation moves the probe just outside the player box for the
 * given facing, reading the player's IsoObject from Zenject and the probe's own IsoObject found in
 * Start.
 */
using System;
using IsoTools;
using IsoTools.Physics;
using UnityEngine;
using Zenject;

namespace Character.Controller
{
    public class CollisionFeeler : MonoBehaviour
    {
        /// <summary>
        /// Magnitude of MovementForce: Left reports -3 and Right +3.
        /// </summary>
        private const int MOVEMENT_FORCE = 3;
        private const float FEELER_OFFSET = 0.05f;
        private int movementForce;
        private IsoObject obj;
        private IsoObject playerIsoObject;
        private FeelerType type;
        /// <summary>
        /// Incremented on each trigger enter and decremented on each exit, so FeelerCollide stays
        /// true until every overlapping collider has left.
        /// </summary>
        private int overlapCount;
        public bool FeelerCollide => overlapCount > 0;

        public float MovementForce => movementForce;

        public FeelerType Type
        {
            get => type;
            set
            {
                type = value;

                // Any value other than Left or Right throws ArgumentOutOfRangeException, after
                // type has already been stored.
                switch (type)
                {
                    case FeelerType.Left:
                        movementForce = -MOVEMENT_FORCE;
                        break;
                    case FeelerType.Right:
                        movementForce = MOVEMENT_FORCE;
                        break;
                    default:
                        throw new ArgumentOutOfRangeException();
                }
            }
        }

        [Inject]
        public void Construct(IsoObject isoObject)
        {
            playerIsoObject = isoObject;
        }

        public void Start()
        {
            obj = GetComponent<IsoObject>();
            var collider = GetComponent<IsoBoxCollider>();
            collider.isTrigger = true;
            collider.size = new Vector3(0.1f, 0.1f, 0.2f);
            // The offset is half the size on each axis.
            collider.offset = new Vector3(0.05f, 0.05f, 0.1f);
        }

        private void OnIsoTriggerEnter(IsoCollider isoCollider)
        {
            overlapCount++;
        }

        private void OnIsoTriggerExit(IsoCollider isoCollider)
        {
            overlapCount--;
        }

        public void ChangeOrientation(Isometric.IsoOrientation.IsoOrientationType orientation)
        {
            switch (orientation)
            {
                // Other orientations leave the probe where it was, and a Type other than Left or
                // Right skips every inner case.
                default:
                    break;
                // SouthEast puts both probes just past the player's low Y edge (y = positionY -
                // obj.sizeY), Left near the high X end and Right at the low X end, each pushed
                // 0.05 outward. For example, with the player at (2, 3), size 1x1 and probe size
                // 0.1: Left x = 2 + 1 - 0.1 + 0.05 = 2.95, Right x = 2 - 0.05 = 1.95, and both y =
                // 2.9.
                case Isometric.IsoOrientation.IsoOrientationType.SouthEast:
                    switch (Type)
                    {
                        case FeelerType.Left:
                            obj.position = new Vector3(playerIsoObject.positionX + playerIsoObject.sizeX - obj.sizeX + FEELER_OFFSET,
                                playerIsoObject.positionY - obj.sizeY, playerIsoObject.positionZ);
                            break;
                        case FeelerType.Right:
                            obj.position = new Vector3(playerIsoObject.positionX - FEELER_OFFSET,
                                playerIsoObject.positionY - obj.sizeY, playerIsoObject.positionZ);
                            break;
                    }

                    break;
                // SouthWest puts both probes just past the low X edge (x = positionX - obj.sizeX),
                // Left at the low Y end and Right at the high Y end.
                case Isometric.IsoOrientation.IsoOrientationType.SouthWest:
                    switch (Type)
                    {
                        case FeelerType.Left:
                            obj.position = new Vector3(playerIsoObject.positionX - obj.sizeX,
                                playerIsoObject.positionY - FEELER_OFFSET,
                                playerIsoObject.positionZ);
                            break;
                        case FeelerType.Right:
                            obj.position = new Vector3(playerIsoObject.positionX - obj.sizeX, playerIsoObject.positionY + playerIsoObject.sizeY - obj.sizeY + FEELER_OFFSET,
                                playerIsoObject.positionZ);
                            break;
                    }

                    break;
                // NorthWest places them at the high Y edge (y = positionY + sizeY), Left at the
                // low X end and Right at the high X end.
                case Isometric.IsoOrientation.IsoOrientationType.NorthWest:
                    switch (Type)
                    {
                        case FeelerType.Left:
                            obj.position = new Vector3(playerIsoObject.positionX - FEELER_OFFSET,
                                playerIsoObject.positionY + playerIsoObject.sizeY,
                                playerIsoObject.positionZ);
                            break;
                        case FeelerType.Right:
                            obj.position = new Vector3(playerIsoObject.positionX + playerIsoObject.sizeX - obj.sizeX + FEELER_OFFSET, playerIsoObject.positionY + playerIsoObject.sizeY,
                                playerIsoObject.positionZ);
                            break;
                    }

                    break;
                // NorthEast places them at the high X edge (x = positionX + sizeX), Left at the
                // high Y end and Right at the low Y end.
                case Isometric.IsoOrientation.IsoOrientationType.NorthEast:
                    switch (Type)
                    {
                        case FeelerType.Left:
                            obj.position = new Vector3(playerIsoObject.positionX + playerIsoObject.sizeX, playerIsoObject.positionY + playerIsoObject.sizeY - obj.sizeY + FEELER_OFFSET,
                                playerIsoObject.positionZ);
                            break;
                        case FeelerType.Right:
                            obj.position = new Vector3(playerIsoObject.positionX + playerIsoObject.sizeX,
                                playerIsoObject.positionY - FEELER_OFFSET,
                                playerIsoObject.positionZ);
                            break;
                    }

                    break;
            }
        }
    }
}
