/*
 * Holds an icon GameObject, assignable in the Unity inspector through the public field.
 */
namespace WorldObject
{
    using UnityEngine;

    public class DefineObjectIcon : MonoBehaviour
    {
        public GameObject Icon;
    }
}
