/*
 * Abstract component base that lets scene objects act as `ICommand` through `Execute`.
 */
using UnityEngine;

namespace Commands.CommandMonobehaviour.Behaviours
{
    public abstract class BaseMonobehaviourCommand : MonoBehaviour, ICommand
    {
        public abstract void Execute();
    }
}
