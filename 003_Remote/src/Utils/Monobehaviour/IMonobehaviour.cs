/*
 * An interface that exposes the GameObject its implementer belongs to.
 */
using UnityEngine;

namespace Utils.Monobehaviour
{
    public interface IMonobehaviour
    {
        GameObject GameObject { get; }
    }
}
