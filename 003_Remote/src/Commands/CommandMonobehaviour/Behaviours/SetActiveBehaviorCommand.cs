/*
 * Command component that, when executed, sets the object assigned in the inspector to the
 * `IsActive` state.
 */
namespace Commands.CommandMonobehaviour.Behaviours
{
    public class SetActiveBehaviorCommand : BaseMonobehaviourCommand
    {
        public UnityEngine.GameObject ObjectToSetActive;
        public bool IsActive;

        public override void Execute()
        {
            ObjectToSetActive.SetActive(IsActive);
        }
    }
}
