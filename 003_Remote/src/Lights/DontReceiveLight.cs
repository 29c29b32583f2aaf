/*
 * An empty MonoBehaviour with no members, so on its own it adds nothing to the GameObject it sits
 * on.
 */
using UnityEngine;

namespace Lights
{
    public class DontReceiveLight : MonoBehaviour {}
}
