/*
 * Inspector-held data: the receiver and button prefabs plus the list of NPC button receivers.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Isometric
{
    public class NpcReceiverList : MonoBehaviour
    {
        public GameObject receiverPrefab;
        public GameObject buttonPrefab;
        public List<NpcButtonReceiver> NpcReceivers = new List<NpcButtonReceiver>();
    }
}
