/*
 * Snaps a chainable decoration against neighbouring objects that share its GameObject name on the
 * iso grid, and records which of its four faces touch one. A scan probes eight cells just outside
 * the square footprint at the model position. It fills per-face hit counts and per-corner
 * neighbour references. FindWhereObjectConnect then picks a corner neighbour and computes a
 * position that docks against a free face of it. Connection flags are refreshed in a coroutine
 * after the next fixed update, and neighbours are told to refresh too. The probe helpers share
 * obAtCorner, so each probe's match must be read before the next probe overwrites it.
 */
namespace WorldObject
{
    using System.Collections;
    using System.Collections.Generic;

    using Database.Save;

    using Isometric;
    using IsoOrientation = Isometric.IsoOrientation;
    using Isometric.Placeholder;

    using IsoTools;
    using IsoTools.Physics;

    using UnityEngine;

    using WorldEditing.Behavior.Dragging;

    using Zenject;

    public class ChainableWorldObjectBehavior : MonoBehaviour
    {
        /// <summary>
        /// Neighbour found at each footprint corner (North, West, East, South), or null. A later
        /// hit on the same corner overwrites an earlier one; CheckIfConnectionNearby refills it.
        /// </summary>
        private readonly Dictionary<IsoOrientation.CardinalOrientationType, IsoObject> cornerCardinalHitDict =
            new Dictionary<IsoOrientation.CardinalOrientationType, IsoObject>();

        /// <summary>
        /// How many of the two probe cells on each face (NE, NW, SE, SW) hold a matching object: 0,
        /// 1 or 2.
        /// </summary>
        private readonly Dictionary<IsoOrientation.IsoOrientationType, int> cornerIsoHitDict =
            new Dictionary<IsoOrientation.IsoOrientationType, int>();

        /// <summary>
        /// Neighbours touching along a full face, gathered only when CheckIfConnectionNearby runs
        /// with both flags set; ConnectPreviousOnes refreshes them.
        /// </summary>
        private readonly List<ChainableWorldObjectBehavior> previousTouchingObjectList =
            new List<ChainableWorldObjectBehavior>();

        /// <summary>
        /// Neighbours touching along a full face at the last scan run with isAddToListWhenMoved;
        /// cleared on every scan.
        /// </summary>
        private readonly List<ChainableWorldObjectBehavior> touchingObjectListWhenMoved =
            new List<ChainableWorldObjectBehavior>();

        private IsoBoxCollider isoBoxCollider;

        private IsoObject isoObject;

        private IsoWorldManager isoWorldManager;

        private IPositionValidator positionValidator;

        private DecorationObject.DecorationObjectModel model;

        /// <summary>
        /// IsoObject matched by the latest IsSameChainableAtPos call, or null after a miss; every
        /// probe overwrites it.
        /// </summary>
        private IsoObject obAtCorner;

        /// <summary>
        /// Zenject fills these dependencies through this method, and every other member reads them,
        /// so nothing else may run before injection.
        /// </summary>
        [Inject]
        private void Construct(
            IsoObject isoObject,
            IsoWorldManager isoWorldManager,
            IsoBoxCollider isoBoxCollider,
            DecorationObject.DecorationObjectModel model,
            IPositionValidator positionValidator)
        {
            this.isoWorldManager = isoWorldManager;
            this.isoObject = isoObject;
            this.isoBoxCollider = isoBoxCollider;
            this.model = model;
            this.positionValidator = positionValidator;
        }

        private void Start()
        {
        }

        /// <summary>
        /// Probes one cell just outside the footprint for the given face, using the live IsoObject
        /// position rather than the model. sizeX is rounded for the far faces. Example: sizeX 2 at
        /// (5,5) probes NW (5,7), NE (7,5), SE (5,4), SW (4,5). The match is left in obAtCorner,
        /// which ConnectImplementation reads right after each call.
        /// </summary>
        public bool CheckIfConnectionAt(IsoOrientation.IsoOrientationType isoOrientation)
        {
            var size = this.isoObject.sizeX;
            var isoObjectPosition = new Vector2(this.isoObject.position.x, this.isoObject.position.y);

            var cornerPos = new Vector2();
            if (isoOrientation == IsoOrientation.IsoOrientationType.NorthWest)
                cornerPos = new Vector2(0, Mathf.Round(size)) + isoObjectPosition;
            else if (isoOrientation == IsoOrientation.IsoOrientationType.NorthEast)
                cornerPos = new Vector2(Mathf.Round(size), 0) + isoObjectPosition;
            else if (isoOrientation == IsoOrientation.IsoOrientationType.SouthEast)
                cornerPos = new Vector2(0, -1) + isoObjectPosition;
            else if (isoOrientation == IsoOrientation.IsoOrientationType.SouthWest)
                cornerPos = new Vector2(-1, 0) + isoObjectPosition;
            return this.IsSameChainableAtPos(cornerPos);
        }

        /// <summary>
        /// Moves the model, not the IsoObject, to the docking position.
        /// </summary>
        public void PlaceAtConnection()
        {
            this.model.Position = this.FindWhereObjectConnect();
        }

        /// <summary>
        /// Coroutine: starts this object's own refresh, waits one fixed update, then refreshes the
        /// neighbours held in the stored lists. Connect itself also waits a fixed update before
        /// probing.
        /// </summary>
        public IEnumerator ConnectToAdjacent()
        {
            this.Connect();
            yield return new WaitForFixedUpdate();
            this.ConnectPreviousOnes();
        }

        public Vector3 FindWhereObjectConnect()
        {
            // Turns this collider off for the scan and schedules ReactivateCollider, which turns
            // the injected collider back on after the next fixed update. The early return below
            // still leaves it scheduled.
            this.gameObject.GetComponent<IsoBoxCollider>().enabled = false;
            this.StartCoroutine(this.ReactivateCollider());

            // A 1×1 piece keeps its current IsoObject position with no snapping.
            if (Mathf.Approximately(this.isoObject.sizeX, 1)) return this.isoObject.position;

            // Must run first: it fills both dictionaries with all four keys, and the indexers
            // below would throw on a missing key.
            this.CheckIfConnectionNearby();

            var connectionAmount = 0;

            foreach (var b in this.cornerCardinalHitDict)
                if (b.Value)
                    connectionAmount++;

            // If three or more corners are touched and the validator accepts the spot, the piece
            // already sits in a chain, so the model position stays.
            if (connectionAmount >= 3 && this.positionValidator.IsValidPosition())
                return this.model.Position;

            // Corners are tried in the order North, South, West, East. The NE and NW faces meet at
            // the North corner, and the face with more probe hits is tried first. Docking needs
            // the reference's opposite face to be free (TryToPlace). Example: NE has 2 hits and NW
            // has 1; if the reference has nothing on its SW face, the piece goes to ref + (-sizeX,
            // 0), putting the reference on its NE face.
            var refObject = this.cornerCardinalHitDict[IsoOrientation.CardinalOrientationType.North];
            if (refObject != null)
            {
                if (this.cornerIsoHitDict[IsoOrientation.IsoOrientationType.NorthEast]
                    > this.cornerIsoHitDict[IsoOrientation.IsoOrientationType.NorthWest])
                {
                    if (ChainableWorldObjectBehavior.TryToPlace(refObject, IsoOrientation.IsoOrientationType.SouthWest))
                        return this.GetPositionFromOrientation(IsoOrientation.IsoOrientationType.NorthEast, refObject);
                    if (ChainableWorldObjectBehavior.TryToPlace(refObject, IsoOrientation.IsoOrientationType.SouthEast))
                        return this.GetPositionFromOrientation(IsoOrientation.IsoOrientationType.NorthWest, refObject);
                }
                else if (this.cornerIsoHitDict[IsoOrientation.IsoOrientationType.NorthEast]
                         < this.cornerIsoHitDict[IsoOrientation.IsoOrientationType.NorthWest])
                {
                    if (ChainableWorldObjectBehavior.TryToPlace(refObject, IsoOrientation.IsoOrientationType.SouthEast))
                        return this.GetPositionFromOrientation(IsoOrientation.IsoOrientationType.NorthWest, refObject);
                    if (ChainableWorldObjectBehavior.TryToPlace(refObject, IsoOrientation.IsoOrientationType.SouthWest))
                        return this.GetPositionFromOrientation(IsoOrientation.IsoOrientationType.NorthEast, refObject);
                }
                else if (this.CheckDistance(refObject, IsoOrientation.IsoOrientationType.NorthEast)
                         > this.CheckDistance(refObject, IsoOrientation.IsoOrientationType.NorthWest))
                {
                    if (ChainableWorldObjectBehavior.TryToPlace(refObject, IsoOrientation.IsoOrientationType.SouthWest))
                        return this.GetPositionFromOrientation(IsoOrientation.IsoOrientationType.NorthEast, refObject);
                }
                else
                {
                    if (ChainableWorldObjectBehavior.TryToPlace(refObject, IsoOrientation.IsoOrientationType.SouthEast))
                        return this.GetPositionFromOrientation(IsoOrientation.IsoOrientationType.NorthWest, refObject);
                }
            }

            // Same scheme at the South corner, where the SE and SW faces meet.
            refObject = this.cornerCardinalHitDict[IsoOrientation.CardinalOrientationType.South];
            if (refObject != null)
            {
                if (this.cornerIsoHitDict[IsoOrientation.IsoOrientationType.SouthEast]
                    > this.cornerIsoHitDict[IsoOrientation.IsoOrientationType.SouthWest])
                {
                    if (ChainableWorldObjectBehavior.TryToPlace(refObject, IsoOrientation.IsoOrientationType.NorthWest))
                        return this.GetPositionFromOrientation(IsoOrientation.IsoOrientationType.SouthEast, refObject);
                    if (ChainableWorldObjectBehavior.TryToPlace(refObject, IsoOrientation.IsoOrientationType.NorthEast))
                        return this.GetPositionFromOrientation(IsoOrientation.IsoOrientationType.SouthWest, refObject);
                }
                else if (this.cornerIsoHitDict[IsoOrientation.IsoOrientationType.SouthEast]
                         < this.cornerIsoHitDict[IsoOrientation.IsoOrientationType.SouthWest])
                {
                    if (ChainableWorldObjectBehavior.TryToPlace(refObject, IsoOrientation.IsoOrientationType.NorthEast))
                        return this.GetPositionFromOrientation(IsoOrientation.IsoOrientationType.SouthWest, refObject);
                    if (ChainableWorldObjectBehavior.TryToPlace(refObject, IsoOrientation.IsoOrientationType.NorthWest))
                        return this.GetPositionFromOrientation(IsoOrientation.IsoOrientationType.SouthEast, refObject);
                }
                else if (this.CheckDistance(refObject, IsoOrientation.IsoOrientationType.SouthWest)
                         > this.CheckDistance(refObject, IsoOrientation.IsoOrientationType.SouthEast))
                {
                    if (ChainableWorldObjectBehavior.TryToPlace(refObject, IsoOrientation.IsoOrientationType.NorthEast))
                        return this.GetPositionFromOrientation(IsoOrientation.IsoOrientationType.SouthWest, refObject);
                }
                else
                {
                    if (ChainableWorldObjectBehavior.TryToPlace(refObject, IsoOrientation.IsoOrientationType.NorthWest))
                        return this.GetPositionFromOrientation(IsoOrientation.IsoOrientationType.SouthEast, refObject);
                }
            }

            // Same scheme at the West corner, where the NW and SW faces meet.
            refObject = this.cornerCardinalHitDict[IsoOrientation.CardinalOrientationType.West];
            if (refObject != null)
            {
                if (this.cornerIsoHitDict[IsoOrientation.IsoOrientationType.SouthWest]
                    > this.cornerIsoHitDict[IsoOrientation.IsoOrientationType.NorthWest])
                {
                    if (ChainableWorldObjectBehavior.TryToPlace(refObject, IsoOrientation.IsoOrientationType.NorthEast))
                        return this.GetPositionFromOrientation(IsoOrientation.IsoOrientationType.SouthWest, refObject);
                    if (ChainableWorldObjectBehavior.TryToPlace(refObject, IsoOrientation.IsoOrientationType.SouthEast))
                        return this.GetPositionFromOrientation(IsoOrientation.IsoOrientationType.NorthWest, refObject);
                }
                else if (this.cornerIsoHitDict[IsoOrientation.IsoOrientationType.SouthWest]
                         < this.cornerIsoHitDict[IsoOrientation.IsoOrientationType.NorthWest])
                {
                    if (ChainableWorldObjectBehavior.TryToPlace(refObject, IsoOrientation.IsoOrientationType.SouthEast))
                        return this.GetPositionFromOrientation(IsoOrientation.IsoOrientationType.NorthWest, refObject);
                    if (ChainableWorldObjectBehavior.TryToPlace(refObject, IsoOrientation.IsoOrientationType.NorthEast))
                        return this.GetPositionFromOrientation(IsoOrientation.IsoOrientationType.SouthWest, refObject);
                }
                else if (this.CheckDistance(refObject, IsoOrientation.IsoOrientationType.NorthWest)
                         > this.CheckDistance(refObject, IsoOrientation.IsoOrientationType.SouthWest))
                {
                    if (ChainableWorldObjectBehavior.TryToPlace(refObject, IsoOrientation.IsoOrientationType.SouthEast))
                        return this.GetPositionFromOrientation(IsoOrientation.IsoOrientationType.NorthWest, refObject);
                }
                else
                {
                    if (ChainableWorldObjectBehavior.TryToPlace(refObject, IsoOrientation.IsoOrientationType.NorthEast))
                        return this.GetPositionFromOrientation(IsoOrientation.IsoOrientationType.SouthWest, refObject);
                }
            }

            // Same scheme at the East corner, where the NE and SE faces meet.
            refObject = this.cornerCardinalHitDict[IsoOrientation.CardinalOrientationType.East];
            if (refObject != null)
            {
                if (this.cornerIsoHitDict[IsoOrientation.IsoOrientationType.SouthEast]
                    > this.cornerIsoHitDict[IsoOrientation.IsoOrientationType.NorthEast])
                {
                    if (ChainableWorldObjectBehavior.TryToPlace(refObject, IsoOrientation.IsoOrientationType.NorthWest))
                        return this.GetPositionFromOrientation(IsoOrientation.IsoOrientationType.SouthEast, refObject);
                    if (ChainableWorldObjectBehavior.TryToPlace(refObject, IsoOrientation.IsoOrientationType.SouthWest))
                        return this.GetPositionFromOrientation(IsoOrientation.IsoOrientationType.NorthEast, refObject);
                }
                else if (this.cornerIsoHitDict[IsoOrientation.IsoOrientationType.SouthEast]
                         < this.cornerIsoHitDict[IsoOrientation.IsoOrientationType.NorthEast])
                {
                    if (ChainableWorldObjectBehavior.TryToPlace(refObject, IsoOrientation.IsoOrientationType.SouthWest))
                        return this.GetPositionFromOrientation(IsoOrientation.IsoOrientationType.NorthEast, refObject);
                    if (ChainableWorldObjectBehavior.TryToPlace(refObject, IsoOrientation.IsoOrientationType.NorthWest))
                        return this.GetPositionFromOrientation(IsoOrientation.IsoOrientationType.SouthEast, refObject);
                }
                else if (this.CheckDistance(refObject, IsoOrientation.IsoOrientationType.NorthEast)
                         > this.CheckDistance(refObject, IsoOrientation.IsoOrientationType.SouthEast))
                {
                    if (ChainableWorldObjectBehavior.TryToPlace(refObject, IsoOrientation.IsoOrientationType.SouthWest))
                        return this.GetPositionFromOrientation(IsoOrientation.IsoOrientationType.NorthEast, refObject);
                }
                else
                {
                    if (ChainableWorldObjectBehavior.TryToPlace(refObject, IsoOrientation.IsoOrientationType.NorthWest))
                        return this.GetPositionFromOrientation(IsoOrientation.IsoOrientationType.SouthEast, refObject);
                }
            }

            // No corner yielded a free face, so the model position is returned unchanged.
            return this.model.Position;
        }

        /// <summary>
        /// Distance from the model position to where GetPositionFromOrientation would put the piece
        /// for this face; only x and y count. An orientation outside the four cases yields 0.
        /// </summary>
        private float CheckDistance(
            IsoObject referenceObject,
            IsoOrientation.IsoOrientationType orientationToPlace)
        {
            var objectPosV2 = new Vector2(this.model.Position.x, this.model.Position.y);
            var refPosV2 = new Vector2(referenceObject.position.x, referenceObject.position.y);
            var distPos = objectPosV2;
            switch (orientationToPlace)
            {
                case IsoOrientation.IsoOrientationType.NorthEast:
                    distPos = refPosV2 + new Vector2(-this.isoObject.sizeX, 0);
                    break;
                case IsoOrientation.IsoOrientationType.NorthWest:
                    distPos = refPosV2 + new Vector2(0, -this.isoObject.sizeX);
                    break;
                case IsoOrientation.IsoOrientationType.SouthWest:
                    distPos = refPosV2 + new Vector2(this.isoObject.sizeX, 0);
                    break;
                case IsoOrientation.IsoOrientationType.SouthEast:
                    distPos = refPosV2 + new Vector2(0, this.isoObject.sizeX);
                    break;
            }

            return Mathf.Abs(Vector2.Distance(objectPosV2, distPos));
        }

        /// <summary>
        /// Restores the collider that FindWhereObjectConnect switched off, once the next fixed
        /// update has passed.
        /// </summary>
        private IEnumerator ReactivateCollider()
        {
            yield return new WaitForFixedUpdate();
            this.isoBoxCollider.enabled = true;
        }

        /// <summary>
        /// True when the reference has no same-named object on the given face, meaning that face is
        /// free. The reference's GameObject needs a ChainableWorldObjectBehavior. The call
        /// overwrites the reference's obAtCorner, not this one's.
        /// </summary>
        private static bool TryToPlace(IsoObject referenceObject, IsoOrientation.IsoOrientationType orientationToCheck)
        {
            return !referenceObject.GetComponent<ChainableWorldObjectBehavior>()
                .CheckIfConnectionAt(orientationToCheck);
        }

        /// <summary>
        /// Position for this piece such that refIsoObject sits against the given face. Example:
        /// reference at (10,4) with sizeX 2 gives NE (8,4), NW (10,2), SW (12,4), SE (10,6). The
        /// result is a Vector2 converted to Vector3, so z is 0.
        /// </summary>
        private Vector3 GetPositionFromOrientation(
            IsoOrientation.IsoOrientationType orientation,
            IsoObject refIsoObject)
        {
            var refPosV2 = new Vector2(refIsoObject.position.x, refIsoObject.position.y);
            switch (orientation)
            {
                case IsoOrientation.IsoOrientationType.NorthEast:
                    return refPosV2 + new Vector2(-this.isoObject.sizeX, 0);
                case IsoOrientation.IsoOrientationType.NorthWest:
                    return refPosV2 + new Vector2(0, -this.isoObject.sizeX);
                case IsoOrientation.IsoOrientationType.SouthWest:
                    return refPosV2 + new Vector2(this.isoObject.sizeX, 0);
                case IsoOrientation.IsoOrientationType.SouthEast:
                    return refPosV2 + new Vector2(0, this.isoObject.sizeX);
            }

            // Any other orientation logs the exception without throwing and yields the origin.
            Debug.LogException(
                new System.ArgumentOutOfRangeException(
                    "orientation",
                    "GetPositionFromOrientation with non-existing orientation"));
            return Vector3.zero;
        }

        /// <summary>
        /// Asks each neighbour in both lists to recompute its own flags with Connect(false), so the
        /// refresh spreads no further. Entries of the previous list whose object has been destroyed
        /// are skipped by Unity's null check.
        /// </summary>
        public void ConnectPreviousOnes()
        {
            if (this.previousTouchingObjectList != this.touchingObjectListWhenMoved)
                for (var j = 0; j < this.previousTouchingObjectList.Count; j++)
                    if (this.previousTouchingObjectList[j])
                        this.previousTouchingObjectList[j].Connect(false);

            for (var j = 0; j < this.touchingObjectListWhenMoved.Count; j++)
                this.touchingObjectListWhenMoved[j].Connect(false);
        }

        /// <summary>
        /// The default true also makes each neighbour found refresh itself once.
        /// </summary>
        public void Connect(bool isChangingOthers = true)
        {
            this.StartCoroutine(this.ConnectImplementation(isChangingOthers));
        }

        /// <summary>
        /// Probes run after the next fixed update, not in the calling frame. Each
        /// CheckIfConnectionAt leaves its match in obAtCorner, so the neighbour refresh must sit
        /// directly after its probe. Passing false to the neighbour keeps it from calling back here
        /// and recursing endlessly.
        /// </summary>
        private IEnumerator ConnectImplementation(bool isChangingOthers = true)
        {
            yield return new WaitForFixedUpdate();
            var connectStruct = new ChainableConnections();

            connectStruct.SouthEast =
                this.CheckIfConnectionAt(IsoOrientation.IsoOrientationType.SouthEast);
            if (this.obAtCorner != null & isChangingOthers)
                this.obAtCorner.GetComponent<ChainableWorldObjectBehavior>().Connect(false);

            connectStruct.SouthWest =
                this.CheckIfConnectionAt(IsoOrientation.IsoOrientationType.SouthWest);
            if (this.obAtCorner != null & isChangingOthers)
                this.obAtCorner.GetComponent<ChainableWorldObjectBehavior>().Connect(false);

            connectStruct.NorthEast =
                this.CheckIfConnectionAt(IsoOrientation.IsoOrientationType.NorthEast);
            if (this.obAtCorner != null & isChangingOthers)
                this.obAtCorner.GetComponent<ChainableWorldObjectBehavior>().Connect(false);

            connectStruct.NorthWest =
                this.CheckIfConnectionAt(IsoOrientation.IsoOrientationType.NorthWest);
            if (this.obAtCorner != null & isChangingOthers)
                this.obAtCorner.GetComponent<ChainableWorldObjectBehavior>().Connect(false);

            // All four flags reach the model together in one assignment.
            this.model.ChainableConnections = connectStruct;
        }

        /// <summary>
        /// Scans eight cells around the footprint at the model position and rebuilds the per-face
        /// counts and the per-corner neighbours. With isAddToListWhenMoved set, a neighbour is
        /// listed once both probes of one face hit; isPreviousConnections also rebuilds the
        /// previous list.
        /// </summary>
        public void CheckIfConnectionNearby(bool isAddToListWhenMoved = false, bool isPreviousConnections = false)
        {
            this.cornerIsoHitDict.Clear();
            this.obAtCorner = null;
            this.cornerIsoHitDict.Clear();
            this.cornerIsoHitDict.Add(IsoOrientation.IsoOrientationType.NorthEast, 0);
            this.cornerIsoHitDict.Add(IsoOrientation.IsoOrientationType.NorthWest, 0);
            this.cornerIsoHitDict.Add(IsoOrientation.IsoOrientationType.SouthEast, 0);
            this.cornerIsoHitDict.Add(IsoOrientation.IsoOrientationType.SouthWest, 0);

            // Resets all four corners to null so every key exists for FindWhereObjectConnect's
            // indexers. Clear comes first because Add throws on an existing key.
            this.cornerCardinalHitDict.Clear();
            this.cornerCardinalHitDict.Add(IsoOrientation.CardinalOrientationType.North, null);
            this.cornerCardinalHitDict.Add(IsoOrientation.CardinalOrientationType.West, null);
            this.cornerCardinalHitDict.Add(IsoOrientation.CardinalOrientationType.East, null);
            this.cornerCardinalHitDict.Add(IsoOrientation.CardinalOrientationType.South, null);

            var isoPos = model.Position;

            var corners = this.GetBiggerTileCorners(isoPos);

            // Without isPreviousConnections the previous list survives the scan, so
            // ConnectPreviousOnes can still reach the old neighbours after a move.
            if (isPreviousConnections) this.previousTouchingObjectList.Clear();
            this.touchingObjectListWhenMoved.Clear();

            for (var i = 0; i < corners.Length; i++)
                if (this.IsSameChainableAtPos(corners[i].PosToCheck))
                {
                    this.cornerIsoHitDict[corners[i].Direction]++;
                    // Each face has exactly two probes, so a count of 2 means the whole face
                    // touches. The neighbour added is the one from this second hit.
                    if (this.cornerIsoHitDict[corners[i].Direction] >= 2)
                        if (isAddToListWhenMoved)
                        {
                            this.touchingObjectListWhenMoved.Add(this.obAtCorner
                                .GetComponent<ChainableWorldObjectBehavior>());
                            if (isPreviousConnections)
                                this.previousTouchingObjectList.Add(this.obAtCorner
                                    .GetComponent<ChainableWorldObjectBehavior>());
                        }

                    // A later hit on the same corner overwrites an earlier one.
                    this.cornerCardinalHitDict[corners[i].CornerDirection] = this.obAtCorner;
                }
        }

        /// <summary>
        /// Eight probe cells, two per face, each at one end of that face just outside the footprint
        /// and tagged with the corner it is nearest. Example: sizeX 3 at (0,0) gives NE probes
        /// (3,0) and (3,2), NW (0,3) and (2,3), SE (0,-1) and (2,-1), SW (-1,0) and (-1,2). Each
        /// corner gets the two probes beside it, one from each face meeting there.
        /// </summary>
        private ChainedCornerDetection[] GetBiggerTileCorners(Vector2 isoPos)
        {
            return new[]
                       {
                           new ChainedCornerDetection(
                               isoPos + new Vector2(0, -1),
                               IsoOrientation.IsoOrientationType.SouthEast,
                               IsoOrientation.CardinalOrientationType.South),

                           new ChainedCornerDetection(
                               isoPos + new Vector2(-1, 0),
                               IsoOrientation.IsoOrientationType.SouthWest,
                               IsoOrientation.CardinalOrientationType.South),

                           new ChainedCornerDetection(
                               isoPos + new Vector2(0, this.isoObject.sizeX),
                               IsoOrientation.IsoOrientationType.NorthWest,
                               IsoOrientation.CardinalOrientationType.West),

                           new ChainedCornerDetection(
                               isoPos + new Vector2(-1, this.isoObject.sizeX - 1),
                               IsoOrientation.IsoOrientationType.SouthWest,
                               IsoOrientation.CardinalOrientationType.West),

                           new ChainedCornerDetection(
                               isoPos + new Vector2(this.isoObject.sizeX - 1, -1),
                               IsoOrientation.IsoOrientationType.SouthEast,
                               IsoOrientation.CardinalOrientationType.East),

                           new ChainedCornerDetection(
                               isoPos + new Vector2(this.isoObject.sizeX, 0),
                               IsoOrientation.IsoOrientationType.NorthEast,
                               IsoOrientation.CardinalOrientationType.East),

                           new ChainedCornerDetection(
                               isoPos + new Vector2(this.isoObject.sizeX - 1, this.isoObject.sizeX),
                               IsoOrientation.IsoOrientationType.NorthWest,
                               IsoOrientation.CardinalOrientationType.North),

                           new ChainedCornerDetection(
                               isoPos + new Vector2(this.isoObject.sizeX, this.isoObject.sizeX - 1),
                               IsoOrientation.IsoOrientationType.NorthEast,
                               IsoOrientation.CardinalOrientationType.North)
                       };
        }

        /// <summary>
        /// A match is any live object in the walk world at pos whose GameObject name equals this
        /// one's, and the first match's IsoObject goes to obAtCorner. Returns false at once if this
        /// component has been destroyed.
        /// </summary>
        private bool IsSameChainableAtPos(Vector2 pos)
        {
            if (this == null) return false;

            // Cleared first so a miss leaves null, which ConnectImplementation relies on.
            this.obAtCorner = null;

            var objectsAtPos = IsoUtilsFunctions.GetObjectsAtPosition(pos, this.isoWorldManager.IsoWalkWorld);
            foreach (var objectAtPos in objectsAtPos)
            {
                if (!objectAtPos)
                    continue;
                if (!this.gameObject)
                    continue;
                if (objectAtPos.Equals(null))
                    continue;
                if (objectAtPos.name == this.gameObject.name)
                {
                    this.obAtCorner = objectAtPos.GetComponent<IsoObject>();
                    return true;
                }
            }

            return false;
        }
    }
}
