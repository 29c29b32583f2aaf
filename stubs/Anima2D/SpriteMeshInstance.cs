// Anima2D stand-in (replaces the Anima2D skinned-sprite plug-in): a sprite mesh component that draws nothing.
using UnityEngine;

namespace Anima2D
{
    public class SpriteMeshInstance : MonoBehaviour
    {
    }
}
