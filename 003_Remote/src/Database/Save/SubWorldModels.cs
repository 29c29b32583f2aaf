/*
 * Serializable value types for sub-world saves. ChainableConnections flags which of four diagonal
 * directions connect. PassageInstance records a passage's instance ID, its position and the Guid
 * of the world it leads to.
 */
using System;
using Newtonsoft.Json;
using UnityEngine;

namespace Database.Save
{
    [Serializable]
    public struct ChainableConnections
    {
        public bool NorthWest;
        public bool NorthEast;
        public bool SouthWest;
        public bool SouthEast;

        /// <summary>
        /// Two values are equal only when all four flags match.
        /// </summary>
        public bool Equals(ChainableConnections other)
        {
            return NorthWest == other.NorthWest && NorthEast == other.NorthEast && SouthWest == other.SouthWest &&
                   SouthEast == other.SouthEast;
        }

        public ChainableConnections(bool northWest = false, bool northEast = false, bool southWest = false,
            bool southEast = false)
        {
            NorthWest = northWest;
            NorthEast = northEast;
            SouthWest = southWest;
            SouthEast = southEast;
        }
    }

    [Serializable]
    public class PassageInstance
    {
        public Guid ObjectInstanceID;
        public Vector3 Position;
        public Guid ToWorld;
    }
}
