/*
 * Serializable pair of a HasChangeableParts reference and a part GameObject, editable in the
 * Inspector.
 */
using System;
using UnityEngine;

namespace Character.ChangeableParts
{
	[Serializable]
	public struct ChangeablePartStruct
	{
		[SerializeField]
		public HasChangeableParts HasChangeableParts;
		[SerializeField]
		public GameObject Part;
	}
}
