/*
 * Abstract base whose subclasses decide how to face front or back.
 */
using UnityEngine;

namespace Character.ChangeableParts.TwoSided
{
	public abstract class BaseTwoSidedObject : MonoBehaviour
	{
		public abstract void FaceFront();

		public abstract void FaceBack();
	}
}
