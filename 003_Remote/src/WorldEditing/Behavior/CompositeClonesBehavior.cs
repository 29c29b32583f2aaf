/*
 * A ClonesBehavior subclass that adds nothing of its own.
 */
namespace WorldEditing.Behavior
{
    public class CompositeClonesBehavior : ClonesBehavior
    {
    }
}
