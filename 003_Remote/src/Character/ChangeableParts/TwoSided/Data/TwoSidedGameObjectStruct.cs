/*
 * Serializable pair of front and back GameObjects, one of the ITwoSidedStruct variants.
 */
using System;
using Character.ChangeableParts.TwoSided.Data;

namespace Character.ChangeableParts.TwoSided.Data
{
	[Serializable]
	public struct TwoSidedGameObjectStruct : ITwoSidedStruct
	{
		public UnityEngine.GameObject FrontGameObject;
		public UnityEngine.GameObject BackGameObject;
	}
}
