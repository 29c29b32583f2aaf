/*
 * Keeps at most one instantiated part as a child. Attaching destroys the previous copy first, and
 * passing null simply clears the slot.
 */
using UnityEngine;

namespace Character.ChangeableParts
{
	public class HasChangeableParts : MonoBehaviour
	{
		public GameObject PartAttached { get; private set; }

		public GameObject AttachPart(GameObject part)
		{
			if (PartAttached != null)
				Destroy(PartAttached);

			PartAttached = part != null ? Instantiate(part, transform) : null;
			return PartAttached;
		}
	}
}
