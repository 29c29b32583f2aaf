/*
 * Shows an object's editing state by colouring the clones made by ClonesBehavior. They use the
 * selection colour when the object is placeable, the wrong colour when it is unplaceable or being
 * bulldozed, and amber when it can receive an NPC object. The placeable flag keeps the last mark,
 * so Select and Rotate redraw clones in the matching colour. Deselect and BulldozeStop remove the
 * clones.
 */
using Constants;
using WorldEditing.Behavior;
using Zenject;

namespace WorldEditing.Interactions
{
	public class EditClonesInteraction : BaseWorldEditInteraction, IReceiveNpcObject
	{
		/// <summary>
		/// Protected so that a subclass can assign a different clone behaviour in its own
		/// Construct.
		/// </summary>
		protected ClonesBehavior Behavior;
		private bool placeable = true;

		[Inject]
		private void Construct(ClonesBehavior behavior)
		{
			Behavior = behavior;
		}

		public override void Select()
		{
			if (placeable)
			{
				MarkPlaceable();
			}
			else
			{
				MarkUnplaceable();
			}
		}

		public override void Deselect()
		{
			Behavior.KillClones();
		}

		public override void BulldozeStart()
		{
			// The colour is applied only after the promise from CreateClones resolves, once the
			// clones exist.
			Behavior.CreateClones().Then(() => { Behavior.ColorizeClones(ColorPalette.WORLDEDIT_WRONG); });
		}

		public override void BulldozeStop()
		{
			Behavior.KillClones();
		}

		public override void MarkPlaceable()
		{
			placeable = true;

			Behavior.CreateClones().Then(() => { Behavior.ColorizeClones(ColorPalette.WORLDEDIT_SELECTION); });
		}

		public override void MarkUnplaceable()
		{
			placeable = false;

			Behavior.CreateClones().Then(() => { Behavior.ColorizeClones(ColorPalette.WORLDEDIT_WRONG); });
		}

		public void HighlightWhenCanReceive()
		{
			// Recolours the existing clones without creating new ones.
			Behavior.ColorizeClones(ColorPalette.AMBER);
		}

		public override void Rotate()
		{
			// Old clones are removed first. Select then rebuilds them in the colour of the stored
			// placeable state.
			Behavior.KillClones();
			Select();
		}
	}
}
