/*
 * Shows the sprite that matches which of the four diagonal neighbours a decoration is chained to,
 * and keeps it up to date whenever the model reports a change in its connections. Each update runs
 * as a coroutine on the injected AsyncProcessor. The coroutine hides every sprite, waits one fixed
 * update, then walks a decision tree over the four connection flags. The tree picks one
 * ChainableAngles sprite and, for some cases, mirrors it. Mirroring shares one sprite between
 * east-facing and west-facing layouts, so the child set holds one sprite per shape, not one per
 * combination.
 */
using System.Collections;
using Database.Save;
using System;
using UnityEngine;
using Utils;
using WorldEditing.Behavior.Dragging;
using WorldObject.DecorationObject;
using Zenject;

namespace WorldObject
{
    public class ChainableView : IDisposable
    {
        private readonly AsyncProcessor asyncProcessor;
        private readonly DecorationObjectModel model;
        private readonly Transform visualTransform;

        [Inject]
        public ChainableView(AsyncProcessor asyncProcessor, DecorationObjectModel model, GameObject gameObject)
        {
            this.asyncProcessor = asyncProcessor;
            this.model = model;
            // The first child of the object is the root whose children are the per-angle sprites
            // that ShowAngle indexes.
            this.visualTransform = gameObject.transform.GetChild(0);

            // Subscribing before the first ConnectChainables call means later connection changes
            // are caught too. The initial call applies the connections the model already holds.
            model.ChainableConnectionChanged += OnChainableConnectionChanged;
            ConnectChainables();
        }

        public void Dispose()
        {
            // Detaching the handler stops the model from starting further coroutines for this view
            // after it is disposed.
            model.ChainableConnectionChanged -= OnChainableConnectionChanged;
        }

        public void ConnectChainables()
        {
            // The coroutine is started through AsyncProcessor because this class is not a
            // MonoBehaviour and cannot start coroutines itself. model.ChainableConnections is read
            // here, when the coroutine starts, and not after its wait.
            asyncProcessor.StartCoroutine(ConnectImplementation(model.ChainableConnections));
        }

        private void OnChainableConnectionChanged(object sender, EventArgs e)
        {
            ConnectChainables();
        }

        /// <summary>
        /// Hiding every sprite first keeps a stale shape from showing while the coroutine waits.
        /// The destroyed check after the wait uses Unity's overloaded bool conversion on the
        /// transform.
        /// </summary>
        private IEnumerator ConnectImplementation(ChainableConnections connections)
        {
            // False visuals by default
            foreach (Transform child in visualTransform)
                child.gameObject.SetActive(false);

            // Wait a frame for the object to register physics colliders in time
            yield return new WaitForFixedUpdate();

            if (!visualTransform) yield break; // May have been destroyed in the meantime

            if (connections.SouthEast)
            {   // ///////////////////
                // SOUTH EAST / SOUTH
                // ///////////////////
                if (connections.SouthWest)
                {
                    // ///////////////////
                    // SOUTH
                    // ///////////////////
                    if (connections.NorthEast)
                    {
                        // ///////////////////
                        // SOUTH + Everywhere else
                        // ///////////////////
                        if (connections.NorthWest)
                        {
                            // ///////////////////
                            // ALL
                            // ///////////////////
                            ShowAngle(this.visualTransform, ChainableAngles.All);
                        }
                        else
                        {
                            // ///////////////////
                            // SOUTH + Everywhere else but NORTH WEST
                            // ///////////////////
                            ShowAngle(this.visualTransform, ChainableAngles.AllButNorthWest);
                        }
                    }
                    else
                    {
                        // SouthEast and SouthWest are set but NorthEast is not. A horizontal flip
                        // swaps east and west, so AllButNorthWest mirrored stands in for "all but
                        // NorthEast".
                        if (connections.NorthWest)
                        {
                            // ///////////////////
                            // SOUTH + Everywhere else but NORTH EAST (flip sprite from WEST)
                            // ///////////////////
                            ShowAngle(this.visualTransform, ChainableAngles.AllButNorthWest, true);
                        }
                        else
                        {
                            // ///////////////////
                            // SOUTH ONLY
                            // ///////////////////
                            ShowAngle(this.visualTransform, ChainableAngles.OnlySouth);
                        }
                    }
                }
                else
                {
                    // ///////////////////
                    // NOT SOUTH
                    // ///////////////////
                    if (connections.NorthWest)
                    {
                        // ///////////////////
                        // NOT SOUTH + WEST
                        // ///////////////////
                        if (connections.NorthEast)
                        {
                            // ///////////////////
                            // NOT SOUTH + WEST + NORTH EAST
                            // ///////////////////
                            ShowAngle(this.visualTransform, ChainableAngles.AllButSouthEast, true);
                        }
                        else
                        {
                            // ///////////////////
                            // NOT SOUTH + WEST + not NORTH EAST - STRAIGHT WEST TO EAST
                            // ///////////////////
                            ShowAngle(this.visualTransform, ChainableAngles.Straight);
                        }
                    }
                    else
                    {
                        // Only SouthEast is set among the south flags, and NorthWest is not set. A
                        // lone SouthEast uses EndNorth mirrored, the mirror image of the
                        // lone-SouthWest case further down.
                        if (!connections.NorthEast)
                        {
                            // ///////////////////
                            // NOTHING BUT SOUTH EAST
                            // ///////////////////
                            ShowAngle(this.visualTransform, ChainableAngles.EndNorth, true);
                        }
                        else
                        {
                            // ///////////////////
                            // NOT SOUTH + NORTH EAST
                            // ///////////////////
                            ShowAngle(this.visualTransform, ChainableAngles.OnlyEast);
                        }
                    }
                }
            }
            else
            {
                // From here SouthEast is not set. The cases with NorthEast but not NorthWest reuse
                // the west-side sprites mirrored.
                if (connections.NorthWest)
                {
                    // ///////////////////
                    // NOT SOUTH + NORTH WEST
                    // ///////////////////
                    if (connections.NorthEast)
                    {
                        // NorthWest, NorthEast and SouthWest set: shows AllButSouthEast
                        // unmirrored. The SouthEast + NorthWest + NorthEast case above shows the
                        // same sprite mirrored, which reads as "all but SouthWest".
                        if (connections.SouthWest)
                        {
                            ShowAngle(this.visualTransform, ChainableAngles.AllButSouthEast);
                        }
                        else
                        {
                            // ///////////////////
                            // NOT SOUTH + NORTH EAST + NORTH WEST
                            // ///////////////////
                            ShowAngle(this.visualTransform, ChainableAngles.OnlyNorth);
                        }
                    }
                    else
                    {
                        // NorthWest without NorthEast: adding SouthWest gives OnlyWest, while
                        // NorthWest alone ends the chain with EndSouth.
                        if (connections.SouthWest)
                        {
                            // ///////////////////
                            // NOT SOUTH + NORTH WEST + SOUTH WEST
                            // ///////////////////
                            ShowAngle(this.visualTransform, ChainableAngles.OnlyWest);
                        }
                        else
                        {
                            // ///////////////////
                            // ONLY NORTH WEST
                            // ///////////////////
                            ShowAngle(this.visualTransform, ChainableAngles.EndSouth);
                        }
                    }
                }
                else
                {
                    // NorthEast without NorthWest is the mirror of the branch above. With
                    // SouthWest it shows Straight flipped, the mirror of SouthEast + NorthWest;
                    // alone it shows EndSouth flipped, the mirror of a lone NorthWest.
                    if (connections.NorthEast)
                    {
                        // ///////////////////
                        // NOT SOUTH + NOT NORTH WEST + NORTH EAST
                        // ///////////////////
                        if (connections.SouthWest)
                        {
                            // ///////////////////
                            // NOT SOUTH + NOT NORTH WEST + NORTH EAST + SOUTH WEST
                            // ///////////////////
                            ShowAngle(this.visualTransform, ChainableAngles.Straight, true);
                        }
                        else
                        {
                            // ///////////////////
                            // NOT SOUTH + NOT NORTH WEST + NORTH EAST
                            // ///////////////////
                            ShowAngle(this.visualTransform, ChainableAngles.EndSouth, true);
                        }
                    }
                    else
                    {
                        // No flags other than possibly SouthWest remain: with none set the None
                        // sprite shows, and a lone SouthWest shows EndNorth unmirrored.
                        if (!connections.SouthWest)
                        {
                            // ///////////////////
                            // NOTHING
                            // ///////////////////
                            ShowAngle(this.visualTransform, ChainableAngles.None);
                        }
                        else
                        {
                            // ///////////////////
                            // ONLY SOUTH WEST
                            // ///////////////////
                            ShowAngle(this.visualTransform, ChainableAngles.EndNorth);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// The child whose index equals the integer value of angle is shown and every other child
        /// is hidden, so the visual root's children must be ordered like the ChainableAngles
        /// values. A negative x scale mirrors east and west. The unflipped path writes a scale of
        /// 1, so an earlier flip does not linger on the reused child.
        /// </summary>
        private static void ShowAngle(
            Transform visualTransform, ChainableAngles angle, bool isFlipped = false)
        {
            int xFlip = 1;
            if (isFlipped) xFlip = -1;

            for (int i = 0, count = visualTransform.childCount; i < count; i++)
            {
                if (i != (int) angle)
                {
                    visualTransform.GetChild(i).gameObject.SetActive(false);
                }
                else
                {
                    visualTransform.GetChild(i).gameObject.SetActive(true);
                    visualTransform.GetChild(i).localScale = new Vector3(xFlip, 1f, 1f);
                }
            }
        }
    }
}
