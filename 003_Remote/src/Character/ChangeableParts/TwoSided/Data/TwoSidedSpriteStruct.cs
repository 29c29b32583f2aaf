/*
 * Serializable pair of front and back sprites implementing ITwoSidedStruct.
 */
using System;
using Character.ChangeableParts.TwoSided.Data;
using UnityEngine;

namespace Character.ChangeableParts.TwoSided.Data
{
	[Serializable]
	public struct TwoSidedSpriteStruct : ITwoSidedStruct
	{
		public Sprite FrontSprite;
		public Sprite BackSprite;
	}
}
