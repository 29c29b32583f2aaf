/*
 * Scales its transform to the footprint of an IsoObject: size 3 by 2 gives scale (3, 2, 1).
 * Zenject's Factory passes the IsoObject, Construct stores it and draws at once, and Draw can be
 * called again after the size changes.
 */
using IsoTools;
using UnityEngine;
using Zenject;

namespace WorldEditing.Components
{
	public class IsoObjectBase : MonoBehaviour
	{
		public class Factory : PlaceholderFactory<IsoObject, IsoObjectBase>
		{
		}

		private IsoObject parent;

		[Inject]
		public void Construct(IsoObject parent)
		{
			this.parent = parent;
			Draw();
		}

		public void Draw()
		{
			transform.localScale = new Vector3(parent.sizeX, parent.sizeY, 1f);
		}
	}
}
