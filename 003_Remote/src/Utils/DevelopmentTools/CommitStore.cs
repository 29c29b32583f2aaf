/*
 * An empty ScriptableObject type with no fields or behaviour of its own.
 */
using UnityEngine;

namespace Utils.DevelopmentTools
{
    public class CommitStore : ScriptableObject
    {
    }
}
