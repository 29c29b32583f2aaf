/*
 * Serialized per-object orientation settings: whether the object is composite and whether it
 * supports four directions or only two. Setting IsFourDirections rebuilds the loop of available
 * orientations, which the AvailableOrientationList getter also creates lazily. GetNextOrientation
 * steps through that loop from a given orientation. Because of ExecuteInEditMode, Awake also runs
 * in the editor.
 */
using System.Collections.Generic;
using Isometric.IsoOrientation.Interfaces;
using Utils;
using Utils.ExposedProperties;
using UnityEngine;

namespace Isometric.IsoOrientation.Models
{
    [ExecuteInEditMode]
    public class IsoOrientationDef : ExposableMonobehavior, IIsoOrientationDef
    {
        [HideInInspector]
        [SerializeField]
        private IsoOrientationType currentOrientation;

        [SerializeField]
        private bool isCompositeObject;
        
        [SerializeField]
        private bool isFourDirections;

        private LoopAroundList<IsoOrientationType> availableOrientationList;

        public LoopAroundList<IsoOrientationType> AvailableOrientationList {
            get
            {
                if (availableOrientationList == null)
                {
                    IsFourDirections = isFourDirections;
                }

                return availableOrientationList;
            }
            set => availableOrientationList = value;
        }

        /// <summary>
        /// The order is SouthEast, SouthWest, then NorthWest and NorthEast when four directions are
        /// on. This order decides what clockwise and counterclockwise rotation yield.
        /// </summary>
        public bool IsFourDirections {
            get => isFourDirections;
            set
            {
                isFourDirections = value;
                
                List<IsoOrientationType> directionList = new List<IsoOrientationType>
                {
                    IsoOrientationType.SouthEast,
                    IsoOrientationType.SouthWest
                };

                if (isFourDirections)
                {
                    directionList.Add(IsoOrientationType.NorthWest);
                    directionList.Add(IsoOrientationType.NorthEast);
                }
                
                AvailableOrientationList = new LoopAroundList<IsoOrientationType>(directionList);
            }
        }

        public bool IsCompositeObject {
            get => isCompositeObject;
            set => isCompositeObject = value;
        }

        private void Awake()
        {
            // Rebuilds the list from the serialized flag before anything asks for it.
            IsFourDirections = isFourDirections;
            if(!isFourDirections)
                return;

            //Reset the children's z position if in 4-directions mode
            for (int i = 0; i < transform.childCount; i++)
            {
                Vector3 pos = transform.GetChild(i).localPosition;
                transform.GetChild(i).localPosition = new Vector3(pos.x, pos.y, 0);
            }
        }

        /// <summary>
        /// Moves the shared list cursor to the given orientation, then steps forward for clockwise
        /// or back otherwise. The cursor position stays changed for later callers.
        /// </summary>
        public IsoOrientationType GetNextOrientation(IsoOrientationType orientation, bool clockwise)
        {
            AvailableOrientationList.MoveIndexAtValue(orientation);
            
            if (!clockwise)
                return AvailableOrientationList.MoveBack();

            return AvailableOrientationList.MoveNext();
        }
    }
}
