// Animated-button stand-in (replaces Plugins.UnityAnimatedButton): a plain component; its animation does nothing.
using UnityEngine;

namespace Plugins.UnityAnimatedButton
{
    public class UnityAnimatedButton : MonoBehaviour
    {
    }
}
