/*
 * An empty MonoBehaviour with no fields or methods, so attaching it adds no behaviour of its own.
 */
using UnityEngine;

namespace Lights
{
    public class DontPassThroughLight : MonoBehaviour {}
}
