/*
 * Editing flags for one world object; it starts unconfirmed when its world model is marked
 * Updated.
 */
using WorldObject.Base;

namespace WorldEditing.Models
{
	public class WEObjectModel
	{
		public bool Confirmed;
		public bool IsSelected;

		public WEObjectModel(WorldObjectModel worldObjectModel)
		{
			Confirmed = !worldObjectModel.Updated;
		}
	}
}
