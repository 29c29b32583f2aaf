/*
 * Reuses the clone interaction, but its Construct assigns a CompositeClonesBehavior as Behavior.
 */
using WorldEditing.Behavior;
using Zenject;

namespace WorldEditing.Interactions
{
	public class EditCompositeClonesInteraction : EditClonesInteraction
	{
		[Inject]
		private void Construct(CompositeClonesBehavior cloneBehavior)
		{
			Behavior = cloneBehavior;
		}
	}
}
