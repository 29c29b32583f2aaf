using UnityEngine;

namespace Utils
{
    /// <summary>
    /// Empty component is used for executing async tasks independent from other objects.
    /// </summary>
    public class AsyncProcessor : MonoBehaviour { }
}
